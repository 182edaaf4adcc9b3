/*
 * Shares image bytes through the Android share sheet. Show writes the bytes to a PNG file in the
 * app's external Pictures folder. If that file exists, it sends the file with a title and message
 * through an ACTION_SEND chooser. Errors while writing are only logged to the console; if no file
 * was written, nothing is shown.
 */
using System;
using System.IO;
using RenvoVio.X.Base.UI.Shared;
using Android.Content;
using Android.OS;
using Android.Net;
using Android.Provider;
using Android.Widget;
using Android.Content.PM;

namespace RenvoVio.X.Main.Droid.Shared
{
    public class Share : IShare
    {
        private readonly Context _context;

        public Share()
        {
            _context = Android.App.Application.Context;
        }

        public void Show(string title, string message, byte[] bytes)
        {
            string filePath = "";
            string fileName = "";

            try
            {
                Console.WriteLine("byte length : " + bytes.Length);

                // The name is the local time as 14 digits, from year to second.
                fileName = DateTime.Now.ToString("yyyyMMddHHmmss").Replace("/", "-").Replace(":", "-");

                // Resolves an app-specific Pictures folder on external storage rather than the
                // shared public one.
                var _dirpath = _context.GetExternalFilesDir(Android.OS.Environment.DirectoryPictures);

                Console.WriteLine("dirpath : " + _dirpath.AbsolutePath);

                // Creating the folder when absent keeps the file write below from failing on first
                // use.
                if (!Directory.Exists(_dirpath.AbsolutePath)) //Directory (폴더존재유무)
                {
                    Directory.CreateDirectory(_dirpath.AbsolutePath);

                    Console.WriteLine("CreateDirectory : " + _dirpath);
                }

                filePath = System.IO.Path.Combine(_dirpath.AbsolutePath, "Scrrenshot" + fileName + ".png");

                // OpenOrCreate plus the seek to the end appends to any existing file with the same
                // name instead of replacing it.
                using (var fileStream = File.Open(filePath, FileMode.OpenOrCreate))
                {
                    fileStream.Seek(0, SeekOrigin.End);
                    fileStream.Write(bytes, 0, bytes.Length);
                    fileStream.Dispose();
                }

                Console.WriteLine("filePath : " + filePath);
                
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }

            // If bytes was null, reading its Length threw before filePath was set. filePath is
            // then still empty, File.Exists returns false and no share sheet opens.
            if (File.Exists(filePath))
            {
                string extension = filePath.Substring(filePath.LastIndexOf(".") + 1).ToLower();
                string MimeType = string.Empty;
                switch (extension)
                {
                    case "pdf":
                        MimeType = "application/pdf";
                        break;
                    case "png":
                        MimeType = "image/png";
                        break;
                    default:
                        MimeType = "application/octetstream";
                        break;
                }

                MimeType = "image/png";
                var intent = new Intent(Intent.ActionSend);
                intent.SetType(MimeType);
                // The file travels as a file URI built from its absolute path, with the message as
                // text and the title as subject. A null title or message becomes an empty string.
                intent.PutExtra(Intent.ExtraStream, Android.Net.Uri.Parse("file://" + filePath));
                Console.WriteLine(" : "+Android.Net.Uri.Parse("file://" + filePath));
                intent.PutExtra(Intent.ExtraText, message ?? string.Empty);
                intent.PutExtra(Intent.ExtraSubject, title ?? string.Empty);
                var chooserIntent = Intent.CreateChooser(intent, title ?? string.Empty);
                chooserIntent.AddFlags(ActivityFlags.GrantReadUriPermission);
                chooserIntent.SetFlags(ActivityFlags.ClearTop);
                chooserIntent.SetFlags(ActivityFlags.NewTask);
                // The chooser is launched from the application context as a new task.
                _context.StartActivity(chooserIntent);
            }
        }

        public void Show(string title, string message)
        {

        }

        public string Save(byte[] bytes)
        {
            string fileName = "";

            return fileName;
        }
    }
}
