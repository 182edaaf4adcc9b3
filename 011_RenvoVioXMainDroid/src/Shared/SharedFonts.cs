/*
 * Turns a font file bundled in the app's assets into a SkiaSharp typeface. Shared drawing code
 * receives it as a plain object.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using RenvoVio.X.Base.UI.Shared;
using SkiaSharp;
using Xamarin.Forms;

namespace RenvoVio.X.Main.Droid.Shared {


    public class SharedFonts : IShareFonts
    {
        private readonly Context _context;
        public SharedFonts()
        {
            _context = Android.App.Application.Context;

        }

        /// <summary>
        /// Asset에서 폰트파일 추출
        /// 추출실패시 null로 리턴
        /// </summary>
        /// <returns></returns>
        public object GetSKTypeface(string folder)
        {
            try
            {
                SKTypeface typeface;

                var fontFile = "BMEULJIRO.otf";
                try
                {
                    // The asset stream is copied into memory and rewound to position 0 so
                    // FromStream reads the font from its first byte. The asset stream itself
                    // closes when the using block ends.
                    using (var input = _context.Assets.Open(fontFile))
                    {
                        var memoryStream = new System.IO.MemoryStream();
                        input.CopyTo(memoryStream);
                        memoryStream.Flush();
                        memoryStream.Position = 0;

                        typeface = SKTypeface.FromStream(memoryStream);
                    }

                    // FromStream yields null for data it cannot parse. That case falls through to
                    // the final null return, as do exceptions caught by either catch.
                    if (typeface != null)
                        return typeface;
                }
                catch(Exception)
                {

                }
            }
            catch (Exception)
            {

            }

            return null;
        }
    }

}
