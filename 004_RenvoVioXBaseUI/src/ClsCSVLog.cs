/*
 * Keeps one diagnostic record on disk and uploads it later. WriteCSVLog collects app, device and
 * page details from ClsInterfaceSettings along with the given state, data and error text, and
 * writes them as "Key|value^" pairs closed by a backslash into crashlog.csv under local
 * application data. ReadCSVLogAndSendserver reads that file back, rebuilds a ServerWriteLogModel
 * from each backslash-delimited record, passes it to ServerLog.ServerWriteLog under "appdebug",
 * and deletes the file. The two methods share only the file name and the text format, so any
 * change to the keys or separators must be made in both.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xamarin.Forms;

namespace RenvoVio.X.Base.UI
{
    public static class ClsCSVLog
    {
        public static void WriteCSVLog(string strState, string strData, string strErrorMsg)
        {
            // Any failure is caught and printed to the console, so a caller never sees an
            // exception from logging.
            try
            {
                //FileName
                string filePathLocalString = System.IO.Path.Combine(
System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "crashlog.csv");

                string strOS = "";
                // Any platform other than Android is recorded as IOS.
                if (Device.RuntimePlatform == "Android")
                {
                    strOS = "Android";
                }
                else
                {
                    strOS = "IOS";
                }
                // A null or empty data argument is replaced by the phone model, so the Data field
                // carries that instead.
                if (string.IsNullOrEmpty(strData))
                {
                    strData = ClsInterfaceSettings.getInstance().PhoneModel;
                }

                // The time uses "HH", a 24-hour clock, so 14:05 and 02:05 stay apart.
                var users = new List<ServerWriteLogModel>
                {
                    new ServerWriteLogModel{UID =ClsInterfaceSettings.getInstance().UID, AppName="WelveTra_X", AppVersion=  ClsInterfaceSettings.getInstance().AppVersion, OSType= strOS,OSVersion=  ClsInterfaceSettings.getInstance().OSVersion
                , OSDatetimes = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), NowView = ClsInterfaceSettings.getInstance().CurrentPage,
                State = strState, Url = ClsInterfaceSettings.getInstance().XamarinVersion, Data = strData,
                ErrorMsg = strErrorMsg,  AppType = ClsInterfaceSettings.getInstance().AppType,
                PhoneModel = ClsInterfaceSettings.getInstance().PhoneModel},
                };

                // CreateText truncates any existing file, so each call replaces the earlier record
                // instead of adding to it, and the file holds a single record.
                using (StreamWriter sw = System.IO.File.CreateText(filePathLocalString))
                {
                    foreach (ServerWriteLogModel user in users)
                    {
                        // Each field is written as "Key|value^"; the keys must match the case
                        // labels in ReadCSVLogAndSendserver, which reads them back by exact name.
                        sw.Write("UID|" + user.UID + "^");
                        sw.Write("AppName|" + user.AppName + "^");
                        sw.Write("AppVersion|" + user.AppVersion + "^");
                        sw.Write("OSType|" + user.OSType + "^");
                        sw.Write("OSVersion|" + user.OSVersion + "^");
                        sw.Write("OSDatetimes|" + user.OSDatetimes + "^");
                        sw.Write("NowView|" + user.NowView + "^");
                        sw.Write("State|" + user.State + "^");
                        sw.Write("Url|" + user.Url + "^");
                        sw.Write("Data|" + user.Data + "^");
                        sw.Write("ErrorMsg|" + user.ErrorMsg + "^");
                        sw.Write("AppType|" + user.AppType + "^");
                        sw.Write("PhoneModel|" + user.PhoneModel + "^");
                    }
                    // The backslash closes the record and is the reader's split point, so a file
                    // reading "UID|…^PhoneModel|…^\" splits into that record and an empty tail.
                    sw.Write("\\");
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("WELVETRA Xamarin Exception(CSV) : " + e.Message + e.StackTrace);
            }
        }

        public static void ReadCSVLogAndSendserver()
        {
            //FileName
            string filePathLocalString = System.IO.Path.Combine(
System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "crashlog.csv");

            string strContent = "";
            if (System.IO.File.Exists(filePathLocalString))
            {
                // The whole file is copied into memory and then read as text, and StreamReader's
                // default UTF-8 decoding matches the encoding that CreateText writes.
                using (var fs = File.OpenRead(filePathLocalString))
                using (var streamReader = new MemoryStream())
                {
                    fs.CopyTo(streamReader);
                    streamReader.Position = 0;
                    using (var reader = new StreamReader(streamReader))
                    {
                        strContent = reader.ReadToEnd();
                    }
                }
                // An empty file returns here, before the delete at the end, so it stays on disk.
                if (string.IsNullOrEmpty(strContent))
                {
                    return;
                }
                var strData = strContent.Split('\\');
                if (strData != null)
                {
                    if (strData.Length > 0)
                    {
                        foreach (var d in strData)
                        {
                            // Chunks that are blank once line breaks and spaces are removed, such
                            // as the empty tail after the final backslash, are skipped.
                            if (!string.IsNullOrEmpty(d.Replace("\r", "").Replace("\n", "").Replace(" ", "")))
                            {
                                var strOne = d.Split('^');
                                if (strOne.Length >= 1)
                                {
                                    ServerWriteLogModel ssm = new ServerWriteLogModel();
                                    bool isSend = false;
                                    foreach (string s in strOne)
                                    {
                                        // Segments without a '|', such as the empty one after the
                                        // last '^', are skipped; for "ErrorMsg|a|b" only "a" is
                                        // kept, because only the text between the first and second
                                        // '|' is read.
                                        var strAttr = s.Split('|');
                                        if (strAttr.Length >= 2)
                                        {
                                            isSend = true;
                                            // Unknown keys are ignored by the switch but still
                                            // mark the record as sendable.
                                            switch (strAttr[0])
                                            {
                                                case "UID":
                                                    ssm.UID = strAttr[1];
                                                    break;
                                                case "AppName":
                                                    ssm.AppName = strAttr[1];
                                                    break;
                                                case "AppVersion":
                                                    ssm.AppVersion = strAttr[1];
                                                    break;
                                                case "OSType":
                                                    ssm.OSType = strAttr[1];
                                                    break;
                                                case "OSVersion":
                                                    ssm.OSVersion = strAttr[1];
                                                    break;
                                                case "OSDatetimes":
                                                    ssm.OSDatetimes = strAttr[1];
                                                    break;
                                                case "NowView":
                                                    ssm.NowView = strAttr[1];
                                                    break;
                                                case "State":
                                                    ssm.State = strAttr[1];
                                                    break;
                                                case "Url":
                                                    ssm.Url = strAttr[1];
                                                    break;
                                                case "Data":
                                                    ssm.Data = strAttr[1];
                                                    break;
                                                case "ErrorMsg":
                                                    ssm.ErrorMsg = strAttr[1];
                                                    break;
                                                case "AppType":
                                                    ssm.AppType = strAttr[1];
                                                    break;
                                                case "PhoneModel":
                                                    ssm.PhoneModel = strAttr[1];
                                                    break;

                                            }
                                        }
                                    }
                                    // A record is sent only when at least one segment had both a
                                    // key and a value.
                                    if (isSend == true)
                                    {
                                        ServerLog.ServerWriteLog(ssm, "appdebug");
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Once the loop finishes, the file is deleted, so a later call does not send the same
            // records again.
            if (System.IO.File.Exists(filePathLocalString))
            {
                File.Delete(filePathLocalString);
            }
        }
    }
}
