// Stand-in for SKPaintSurfaceEventArgs of the SkiaSharp.Views.Forms package: the surface that
// SKCanvasView.PaintSurface hands to its handlers, and that surface's image info.
using System;

namespace SkiaSharp.Views.Forms
{
    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; }

        public SKImageInfo Info { get; }
    }
}
