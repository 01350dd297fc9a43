using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

/// <summary>
/// Class for custom drawing methods.
/// </summary>
public sealed class RegionFactory
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RegionFactory"/> class.
    /// </summary>
    public RegionFactory()
    { }

    /// <summary>
    /// Creates a rounded rectangle region using the specified bounding rectangle and corner radius.
    /// </summary>
    /// <param name="bounds">Bounding rectangle</param>
    /// <param name="radius">Corner radius.</param>
    /// <returns>Rounded rectangle region.</returns>
    public Region CreateRoundedRegion(RectangleF bounds, int radius)
    {
        // Zero or negative radius gives a plain rectangle; a radius of at least half the shorter
        // side gives a capsule, e.g. bounds 100 by 30 with radius 15.
        if (radius <= 0) return new Region(bounds);
        else if (radius >= Math.Min(bounds.Width, bounds.Height) / 2d)
            return CreateCapsuleRegion(bounds);

        // Each corner arc fits a square twice the radius wide, e.g. radius 6 gives a 12 by 12
        // square.
        float diameter = radius + radius;
        RectangleF corner = new RectangleF(bounds.Location, new SizeF(diameter, diameter));

        var path = new GraphicsPath();
        // Arcs run clockwise from the top-left corner, so each arc joins the next with a straight
        // edge.
        path.AddArc(corner, 180, 90);
        corner.X = bounds.Right - diameter;
        path.AddArc(corner, 270, 90);
        corner.Y = bounds.Bottom - diameter;
        path.AddArc(corner, 0, 90);
        corner.X = bounds.Left;
        path.AddArc(corner, 90, 90);
        path.CloseFigure();

        var region = new Region(path);
        path.Dispose();
        return region;
    }

    /// <summary>
    /// Creates a rounded rectangle region using the specified bounding rectangle and maximum corners radius.
    /// </summary>
    /// <param name="bounds">Bounding rectangle.</param>
    /// <returns>Rounded rectangle region.</returns>
    public Region CreateCapsuleRegion(RectangleF bounds)
    {
        float size;
        RectangleF arcBounds;
        GraphicsPath path = new GraphicsPath();
        try
        {
            // The two half-circle ends sit on the shorter axis; the diameter equals the shorter
            // side.
            if (bounds.Width > bounds.Height)
            {
                size = bounds.Height;
                arcBounds = new RectangleF(bounds.Location, new SizeF(size, size));
                path.AddArc(arcBounds, 90, 180);
                arcBounds.X = bounds.Right - size;
                path.AddArc(arcBounds, 270, 180);
            }
            else if (bounds.Height > bounds.Width)
            {
                size = bounds.Width;
                arcBounds = new RectangleF(bounds.Location, new SizeF(size, size));
                path.AddArc(arcBounds, 180, 180);
                arcBounds.Y = bounds.Bottom - size;
                path.AddArc(arcBounds, 0, 180);
            }
            else path.AddEllipse(bounds);
        }
        catch (Exception)
        {
            // Any failure in building the arcs falls back to an ellipse filling the bounds.
            path.AddEllipse(bounds);
        }
        finally { path.CloseFigure(); }
        Region region = new Region(path);
        path.Dispose();
        return region;
    }
}
