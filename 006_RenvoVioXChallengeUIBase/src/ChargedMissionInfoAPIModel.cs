/*
 * Describes a challenge's certification data: a dashboard of counts and ratios, the method and
 * caution shown to the user, and the feed of certification posts, with a separate WelveTra feed.
 * Most types are plain values. CertificateMission alone raises change events, and only for its
 * profile image, which it loads on the UI thread whenever ProfileImageString changes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Forms;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using Syncfusion.SfGauge.XForms;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.UI.Resizer;
namespace RenvoVio.X.Challenge.UI.Base
{
    public class ChargedMissionInfoAPIModel
    {
        public int ChallengeID { get; set; }
        public int CUID { get; set; }
        public bool IsMyFeed { get; set; }
        public int CertificateType { get; set; }
        public CertificateDashBoard CertificateDashBoard { get; set; }
        public CertificateInfo CertificateInfo { get; set; }
        public List<CertificateMission> MissionFeed { get; set; }
        /// <summary>
        /// WelveTra missions arrive in their own feed list, apart from MissionFeed.
        /// </summary>
        public List<CertificateMissionWelveTra> MissionFeedWelveTra { get; set; }
        //----------------------------------------------
        //Certificate ModelView For Client Application
        //----------------------------------------------
        public string MissionCategoryText { get; set; }
        public string MissionCategoryTextTitle { get; set; }
        public string CertificateMissionImageURL { get; set; }
    }
    public class CertificateInfo
    {
        public CertificateMethod Method { get; set; }
        public string Caution { get; set; }
        public string LinkUrl { get; set; }
    }
    public class CertificateDashBoard
    {
        public float TotalCount { get; set; }
        public float SuccessCount { get; set; }
        /// <summary>
        /// Ratios sit beside the raw counts and are not computed from them here; SuccessCountText
        /// and AverageText are likewise carried, not derived.
        /// </summary>
        public float SuccessRatio { get; set; }
        public float AverageCount { get; set; }
        public float AverageRatio { get; set; }
        public string SuccessCountText { get; set; }
        public string AverageText { get; set; }
    }
    public class CertificateMethod
    { 
        public string Period { get; set; }
        /// <summary>
        /// Period, MaxCount and Time are strings, not numbers, so no parsing or range check happens
        /// here.
        /// </summary>
        public string MaxCount { get; set; }
        public string Time { get; set; }
        public string OpenString { get; set; }
        public ChargedMissionCategoryCode MissionCategoryCode { get; set; }
    }

    public class CertificateMission : INotifyPropertyChanged
    {
        #region Interface
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Properties

        public int CertificateMissionCode { get; set; }
        public string CertificateMissionText { get; set; }
        public string CertificateMissionFailReason { get; set; }
        public string CertificateMissionFailReasonDetail { get; set; }
        public string CertificateMissionThumbNail { get; set; }
        /// <summary>
        /// Typed object with no event; assigning it does not refresh bindings.
        /// </summary>
        public object CertificateMissionImageSource { get; set; }
        public string CertificateMissionImage { get; set; }
        public string CertificateMissionDateTimeString { get; set; }
        public int CUID { get; set; }
        public string NickName { get; set; }
        public string BadgeThumbNail { get; set; }
        /// <summary>
        /// Filled by the ProfileImageString setter; assigning it directly raises no event.
        /// </summary>
        public object ProfileImage { get; set; }
        string profileImageString;

        public string ProfileImageString
        {
            get
            {
                return profileImageString;
            }
            set
            {
                // Only a changed string schedules a reload, so the same URL set twice loads once.
                if (profileImageString != value)
                {
                    profileImageString = value;

                    // The work is posted to the main thread, so ProfileImage still holds the old
                    // value when the setter returns. The lambda reads the field when it runs, not
                    // the value passed in, so two quick sets both load the latest string.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Null or empty falls back to the bundled default image. Both paths size
                        // the result to 24 by 24.
                        if (string.IsNullOrEmpty(profileImageString))
                        {
                            ProfileImage = ImageResize.ResizeImageOfStreamImageSource((Xamarin.Forms.StreamImageSource)ImageResources.ImageResourceSource("imgProfileDefaultImage.png"), 24f, 24f);

                        }
                        else
                        {
                            // A new CommonUtils is created for each load.
                            ProfileImage = (new CommonUtils()).GetImageByURLResize(profileImageString, 24f, 24f);
                        }


                        if (PropertyChanged != null)
                        {
                            // Only ProfileImage is announced; ProfileImageString itself raises no
                            // change event.
                            PropertyChanged(this, new PropertyChangedEventArgs("ProfileImage"));
                        }
                    });
                }
            }
        }
        public float FeedWidth { get; set; }
        public float FeedHeight { get; set; }
        public float FeedWidthLarge { get; set; }
        public float FeedHeightLarge { get; set; }
        public string Comment { get; set; }

        public float CertificateMissionPoint { get; set; }
        public string CertificateMissionPointText { get; set; }
        #endregion
    }
}
