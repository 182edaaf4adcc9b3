// Stand-in for SKCanvasView of the SkiaSharp.Views.Forms package, which no registry here serves.
// A Xamarin.Forms View that paints through SkiaSharp (the real SkiaSharp package): each time it is
// invalidated, and each time layout gives it a size, it makes a raster SKSurface of the view's size
// (Width/Height, else WidthRequest/HeightRequest; one pixel per unit) and raises PaintSurface with it.
using System;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public class SKCanvasView : View
    {
        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        // Paints now into a new surface of the view's size; a view without a size paints nothing.
        public void InvalidateSurface()
        {
            double width = Width > 0 ? Width : WidthRequest;
            double height = Height > 0 ? Height : HeightRequest;
            int pixelWidth = (int)Math.Round(width);
            int pixelHeight = (int)Math.Round(height);
            if (pixelWidth <= 0 || pixelHeight <= 0)
                return;

            var info = new SKImageInfo(pixelWidth, pixelHeight, SKImageInfo.PlatformColorType, SKAlphaType.Premul);
            using (var surface = SKSurface.Create(info))
            {
                if (surface == null)
                    return;
                OnPaintSurface(new SKPaintSurfaceEventArgs(surface, info));
                surface.Canvas.Flush();
            }
        }

        protected virtual void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            PaintSurface?.Invoke(this, e);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            InvalidateSurface();
        }
    }
}
