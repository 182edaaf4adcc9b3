/*
 * Saves a text payload to a file under the local application data folder and reads it back. The
 * file is named from an API name, so a read returns what the last write with the same name stored.
 * Both methods write any exception to the console and swallow it, and a read failure returns an
 * empty string.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace RenvoVio.X.Base.UI
{
    public class ClsCSVOfflineData
    {
        public static void WriteFileOfflineData(string strAPIName, string strJsonData)
        {
            try
            {
                // An empty payload returns before the file is created, so any earlier file is left
                // as it was.
                if (string.IsNullOrEmpty(strJsonData) == true)
                    return;

                if (string.IsNullOrEmpty(strAPIName) == true)
                {
                    // A null name is treated as empty, so both give "offlinedata.csv"; the name
                    // "Orders" gives "offlinedataOrders.csv".
                    strAPIName = "";
                }

                var path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "offlinedata" + strAPIName + ".csv");

                // CreateText overwrites an existing file, so each write replaces the whole
                // previous payload.
                using (var sw = File.CreateText(path))
                {
                    sw.Write(strJsonData);
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine("WELVETRA Xamarin Exception() - WriteFileOfflineData : " + e.Message + e.StackTrace);
            }
        }


        public static string ReadFileOfflineData(string strAPIName)
        {
            try
            {
                if (string.IsNullOrEmpty(strAPIName) == true)
                {
                    strAPIName = "";
                }
                var path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "offlinedata" + strAPIName + ".csv");
                var response = "";

                if (File.Exists(path) == false)
                {
                    return "";
                }

                using (FileStream fileStream = File.OpenRead(path))
                {
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        fileStream.CopyTo(memoryStream);
                        // CopyTo leaves the position at the end, so without this reset ReadToEnd
                        // would return nothing.
                        memoryStream.Position = 0;
                        using (var sr = new StreamReader(memoryStream))
                        {
                            response = sr.ReadToEnd();
                        }
                    }
                }
                if (string.IsNullOrEmpty(response) == true)
                    return "";

                return response;
            }
            catch (Exception e)
            {
                System.Console.WriteLine("WELVETRA Xamarin Exception() - ReadFileOfflineData : " + e.Message + e.StackTrace);
                return "";
            }
        }
    }
}
