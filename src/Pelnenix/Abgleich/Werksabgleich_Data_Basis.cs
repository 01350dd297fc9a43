namespace Pelnenix.Abgleich
{
    /// <summary>
    /// Gemeinsame Basis der Werksabgleich-Daten eines Transmitters.
    /// </summary>
    public class Werksabgleich_Data_Basis
    {
        /// <summary>
        /// True, wenn die Daten vollständig vom Transmitter gelesen wurden.
        /// </summary>
        public bool DataValid { get; protected set; }
    }
}
