/*
 * Draws a horizontal progress bar on an SKCanvasView: a grey background across the whole surface,
 * then a filled rectangle in the active colour whose width is the value's share of the maximum.
 * The width and height given to the constructor only set a design scale that is converted to the
 * surface's real pixel size when painting.
 */
using System;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using RenvoVio.X.Base.UI;
using Syncfusion.SfGauge.XForms;

namespace RenvoVio.X.Challenge.UI.Base
{
    public class ClsLineGauge : ContentView , IDisposable
    {
        /*----------------------
        * Gauge 그리기
        -----------------------*/
        SKCanvasView canvasView;
        private float m_nWidthSize;
        private float m_nHeightSize;
        private float m_fMaxValue;
        private float m_fValue;


        private const float ORIGINAL_MARGIN_24 = 24.0f;
        private const float ORIGINAL_MARGIN_39 = 39.0f;
        private readonly Color COLOR_GRAPH_1 = Color.FromRgb(0xcc, 0xcc, 0xcc);
        private readonly Color COLOR_GRAPH_2 = Color.FromRgb(0x00, 0x00, 0x00);
        private Color m_ActiveColor = Color.FromRgb(0x00, 0x00, 0x00);

        /// <summary>
        /// Creates no canvas view, so an instance built this way shows nothing.
        /// </summary>
        public ClsLineGauge()
        {

        }
        
        /// <summary>
        /// The canvas view is wired to PaintSurface, so the bar is redrawn at the current surface
        /// size whenever the view paints.
        /// </summary>
        public ClsLineGauge(float fMaxValue, float fValue, Color activeColor, int nWidthSize = 720, int nHeightSize = 10)
        {
            m_nWidthSize = nWidthSize;
            m_nHeightSize = nHeightSize;
            m_fMaxValue = fMaxValue;
            m_fValue = fValue;
            m_ActiveColor = activeColor;

            canvasView = new SKCanvasView();
            canvasView.PaintSurface += OnCanvasViewPaintSurface;
            Content = canvasView;
        }

        void OnCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            DrawGauge(sender, args);
        }

        private void DrawGauge(object sender, SKPaintSurfaceEventArgs args)
        {
            /*--------------
            *Layout 그림
            ----------------*/
            float nNWidth = 0;
            float nHeight = 0;
            SKImageInfo info = args.Info;
            SKCanvas canvas = args.Surface.Canvas;

            nNWidth = info.Width;
            nHeight = info.Height;
            // Pixels per design unit; multiplying back by m_nWidthSize gives the full surface
            // width.
            float nOriginalWidth = (float)nNWidth / m_nWidthSize;
            float nOriginalHeight = (float)nHeight / m_nHeightSize;

            canvas.Clear();
            canvas.DrawColor(SKColors.White, SKBlendMode.Src);

            // Fill width in pixels. Example: max 100 and value 25 on a 1080-pixel surface give
            // 0.25 * 1080 = 270.
            float fValue = m_fValue / m_fMaxValue * m_nWidthSize * nOriginalWidth;

            float fCurrentX = 0.0f;
            float fCurrentY = 0.0f;
            Color strColor = Color.FromRgb(0xcc, 0xcc, 0xcc);

            SKPaint paint_Graph = new SKPaint();
            paint_Graph.Style = SKPaintStyle.Fill;
            paint_Graph.StrokeWidth = m_nWidthSize;
            paint_Graph.Color = strColor.ToSKColor();
            paint_Graph.IsAntialias = true;

            //Graph 배경색
            SKPaint paint_smallRect = new SKPaint
            {
                IsAntialias = true,
                Color = strColor.ToSKColor()
            };
            canvas.DrawRect(new SKRect(fCurrentX, fCurrentY, fCurrentX + m_nWidthSize * nOriginalWidth, fCurrentY + m_nHeightSize * nOriginalHeight), paint_smallRect);


            paint_smallRect.Color = m_ActiveColor.ToSKColor();
            // The active fill is drawn after the grey background so it covers the left part of the
            // bar.
            canvas.DrawRect(new SKRect(fCurrentX, fCurrentY, fCurrentX + fValue, fCurrentY + m_nHeightSize * nOriginalHeight), paint_smallRect);

            paint_smallRect.Dispose();
            paint_smallRect = null;
        }

        bool disposedValue = false;

        /// <summary>
        /// Only records that disposal happened; a second call does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }

}
