/*
 * Three plain property bags with no logic or change notification. One holds a mission code, its
 * category and an image URL; one holds ChallengeID, CUID, flags and an image value; one holds a
 * web view flag, URL and data.
 */
using System.Runtime.CompilerServices;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Syncfusion.SfChart.XForms;
using Syncfusion.SfGauge.XForms;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Base
{
    public class MissionDetailLandingData
    {
        public int MissionCode { get; set; }

        public ChargedMissionCategoryCode MissionCategoryCode { get; set; }

        public string CertificateMissionImageURL { get; set; }
    }

    public class ChallengeGuideLandingData
    {
        public int ChallengeID { get; set; }

        public int CUID { get; set; }

        public bool IsFirst { get; set; }

        public bool IsNew { get; set; }

        public bool HasWelvetraGoal { get; set; }

        /// <summary>
        /// Typed as object, so it can carry a string or any other image value.
        /// </summary>
        public object ImageUrl { get; set; }
    }

    public class ChallengeWebViewInfo
    {
        public bool IsWebview { get; set; }
        public string WebviewUrl { get; set; }
        public string WebviewData { get; set; }
    }
}
