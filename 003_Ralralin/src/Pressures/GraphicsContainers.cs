namespace Ralralin.Document_Forms.Pressures
{
    using System.Drawing;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// Graphics.BeginContainer(dstrect, srcrect, unit) of GDI+ maps srcrect onto dstrect; libgdiplus (Mono) ignores
    /// both rectangles. This begins a container and sets that mapping itself (pixel units, as the callers use).
    /// </summary>
    internal static class GraphicsContainers
    {
        internal static GraphicsContainer Begin(Graphics graph, Rectangle dstrect, Rectangle srcrect)
        {
            GraphicsContainer state = graph.BeginContainer();
            graph.TranslateTransform(dstrect.X, dstrect.Y);
            graph.ScaleTransform((float)dstrect.Width / srcrect.Width, (float)dstrect.Height / srcrect.Height);
            graph.TranslateTransform(-srcrect.X, -srcrect.Y);
            return state;
        }
    }
}
