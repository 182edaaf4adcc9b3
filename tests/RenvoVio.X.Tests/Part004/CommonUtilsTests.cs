/*
 * Checks two static helpers of the app: the weight text conversion, driven by the shared unit
 * setting, and the offline answer store, which keeps one CSV file per API name in the local
 * application data folder.
 */
using System;
using System.Globalization;
using System.IO;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.UI;
using Xunit;

namespace RenvoVio.X.Tests.Part004
{
    public class CommonUtilsTests
    {
        [Theory]
        [InlineData("0", "70", "0.0", "154.3")]     // "0" shows pounds
        [InlineData("1", "70", "0.0", "70.0")]      // anything else keeps kilograms
        [InlineData("1", "-1.5", "##0.#", "-1.5")]
        [InlineData("0", "abc", "0.0", "0.0")]      // unparsable input counts as 0
        public void ConvertKgToString_follows_the_unit_setting(string kgUnit, string kg, string format, string expected)
        {
            // Fixed so the expected strings use a dot as decimal separator on any machine; 70 kg
            // in pounds is 70 × 2.2046 ≈ 154.3 with format 0.0.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Settings.GeneralSettingsIsKgUnit = kgUnit;
            Assert.Equal(expected, new CommonUtils().ConvertKgToString(kg, format));
        }

        [Fact]
        public void OfflineData_keeps_the_latest_non_empty_answer_per_api_name()
        {
            // A fresh name per run keeps this test's file apart from any other store file.
            var name = "Part004_" + Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
            try
            {
                Assert.Equal("", ClsCSVOfflineData.ReadFileOfflineData(name));
                ClsCSVOfflineData.WriteFileOfflineData(name, "{\"a\":1}");
                // An empty answer does not replace the stored one, so the read below still gives
                // the earlier text.
                ClsCSVOfflineData.WriteFileOfflineData(name, "");
                Assert.Equal("{\"a\":1}", ClsCSVOfflineData.ReadFileOfflineData(name));
                ClsCSVOfflineData.WriteFileOfflineData(name, "{\"b\":2}");
                Assert.Equal("{\"b\":2}", ClsCSVOfflineData.ReadFileOfflineData(name));
                Assert.Equal("", ClsCSVOfflineData.ReadFileOfflineData(name + "x"));
            }
            finally
            {
                File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "offlinedata" + name + ".csv"));
            }
        }
    }
}
