/*
 * Checks that both localisation classes, set to German, return the stored text for a known key and
 * wrap an unknown key in exclamation marks.
 */
using Xunit;

public class LocalisationTests
{
    [Fact]
    public void BothLocalisationsGiveTheGermanTextAndMarkAMissingKey()
    {
        WelnoVik.Localisation.UpdateLanguage("de-DE", "de");
        Assert.Equal("mbar", WelnoVik.Localisation.GetString("Einheit_mbar"));
        Assert.Equal("!KeinSchluessel!", WelnoVik.Localisation.GetString("KeinSchluessel"));

        PelviLor.Localisation.UpdateLanguage("de-DE", "de");
        Assert.Equal("Abbrechen", PelviLor.Localisation.GetString("Abbrechen"));
        Assert.Equal("!KeinSchluessel!", PelviLor.Localisation.GetString("KeinSchluessel"));
    }
}
