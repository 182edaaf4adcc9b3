/*
 * Holds the display state of one mission card and reports changes to data bindings through
 * INotifyPropertyChanged. Most members are plain auto-properties that the caller fills. A few
 * setters also derive other values when they store theirs. MissionName builds MissionTitle from a
 * template, the two URL setters build the matching ImageSource, the fail-reason setter recomputes
 * the layout heights, and the date-string setter parses into MissionImageDateTime. Derived values
 * that are plain auto-properties raise no event of their own, so their notifications come from
 * these setters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.UI.Models;
using RenvoVio.X.Base.UI.Shared;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Base
{
    public class BehaviorMissionCard : INotifyPropertyChanged
    {
        /// <summary>
        /// This is null until something subscribes. Every notifying setter checks it first, so
        /// setting properties before a binding attaches raises nothing and does not throw.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = null;

        public string MissionType { get; set; }
        public string MissionCode { get; set; }

        public int ChallengeID { get; set; }
        public int CUID { get; set; }

        public string CardType { get; set; }

        public int CertificateMissionCode { get; set; }
        public string CertificateMissionText { get; set; }

        public string CertificateMissionDate { get; set; }

        public float CertificateMissionPoint { get; set; }
        public string CertificateMissionPointText { get; set; }
        public Thickness CertificateMissionPointMargin { get; set; }

        /// <summary>
        /// MissionName uses this as a template and writes the result back into it. Set a custom
        /// template before MissionName, or the default resource text is used.
        /// </summary>
        public string MissionTitle { get; set; }
        string missionName = null;
        /// <summary>
        /// An empty MissionTitle is first filled from the challenge_mission_detaillist_24 resource.
        /// Then every #TITLE# in it is replaced by the new name, and a null name replaces the
        /// placeholder with an empty string. The result is written back into MissionTitle. So once
        /// a placeholder has been filled, a later name finds no #TITLE# and the title keeps the
        /// earlier name.
        /// </summary>
        public string MissionName
        {
            get => missionName;
            set
            {
                if (missionName != value)
                {
                    missionName = value;

                    try
                    {
                        if (string.IsNullOrEmpty(MissionTitle))
                        {
                            MissionTitle = RenvoVio.X.Base.Resource.Resx.AppResources.challenge_mission_detaillist_24;
                        }

                        MissionTitle = MissionTitle.Replace("#TITLE#", missionName);
                    }
                    catch (Exception ex)
                    {
                    }

                    // MissionTitle is an auto-property, so it is announced here or bindings would
                    // keep showing the old title.
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("MissionName"));
                    }

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("MissionTitle"));
                    }
                }
            }
        }
        public string RendingCode { get; set; }
        public string RendingData { get; set; }

        public int ImageViewCode { get; set; }
        public string ImageRendingCode { get; set; }
        public string ImageRendingData { get; set; }

        public string ImageOutLinkURL { get; set; }

        public string ImageWebViewUrl { get; set; }
        public string ImageWebViewData { get; set; }

        public string CustomWatermark { get; set; }

        public List<WaterMarkModel> WaterMarkList { get; set; }

        /// <summary>
        /// A valid absolute URL also sets MissionImageThumbNail; the notification names
        /// MissionImageThumbNail so bindings refresh the image.
        /// </summary>
        string missionImageThumbNailUrl = null;
        public string MissionImageThumbNailUrl
        {
            get => missionImageThumbNailUrl;
            set
            {
                // A null or relative string makes the Uri constructor throw. The exception is
                // dropped and MissionImageThumbNail keeps its earlier image, but the notification
                // below still fires.
                if (missionImageThumbNailUrl != value)
                {
                    missionImageThumbNailUrl = value;

                    try
                    {
                        MissionImageThumbNail = new UriImageSource
                        {
                            Uri = new Uri(missionImageThumbNailUrl)
                        };
                    }
                    catch (Exception ex)
                    {
                    }

                    // With a valid URL, the thumbnail setter has already raised this name, so
                    // subscribers see it twice.
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("MissionImageThumbNail"));
                    }
                }
            }
        }

        ImageSource missionImageThumbNail = null;
        /// <summary>
        /// The comparison is by reference, so a new UriImageSource for the same address still
        /// counts as a change and notifies.
        /// </summary>
        public ImageSource MissionImageThumbNail
        {
            get => missionImageThumbNail;
            set
            {
                if (missionImageThumbNail != value)
                {
                    missionImageThumbNail = value;

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("MissionImageThumbNail"));
                    }
                }
            }
        }

        string missionImageUrl = null;
        /// <summary>
        /// This works like MissionImageThumbNailUrl, but for MissionImage. A valid absolute URL
        /// becomes a UriImageSource, a null or relative one leaves the image as it was, and the
        /// event names MissionImage rather than the URL.
        /// </summary>
        public string MissionImageUrl
        {
            get => missionImageUrl;
            set
            {
                if (missionImageUrl != value)
                {
                    missionImageUrl = value;

                    try
                    {
                        MissionImage = new UriImageSource
                        {
                            Uri = new Uri(missionImageUrl)
                        };
                    }
                    catch (Exception ex)
                    {
                    }

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("MissionImage"));
                    }
                }
            }
        }

        ImageSource missionImage = null;
        public ImageSource MissionImage
        {
            get => missionImage;
            set
            {
                if (missionImage != value)
                {
                    missionImage = value;

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("MissionImage"));
                    }
                }
            }
        }

        bool isChecked = false;
        /// <summary>
        /// Unlike the image and name setters, this raises IsChecked on every set, even when the
        /// value is unchanged.
        /// </summary>
        public bool IsChecked
        {
            get => isChecked;
            set
            {
                isChecked = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsChecked"));
                }
            }
        }

        bool isMissionImage = false;
        /// <summary>
        /// Like IsChecked, this notifies on each set without comparing values.
        /// </summary>
        public bool IsMissionImage
        {
            get => isMissionImage;
            set
            {
                isMissionImage = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsMissionImage"));
                }
            }
        }

        public bool IsPast { get; set; }

        string certificateMissionFailReason = null;
        /// <summary>
        /// A non-empty reason is measured as text of size 14 wrapped to the display width minus 72.
        /// CommentHeight becomes that height plus 8, and ContentLayerHeight becomes the fixed 80
        /// plus CommentHeight. For example, a 360-wide display gives a 288 wrap width; a measured
        /// height of 40 makes CommentHeight 48 and ContentLayerHeight 128.
        /// </summary>
        public string CertificateMissionFailReason
        {
            get => certificateMissionFailReason;
            set
            {
                if (certificateMissionFailReason != value)
                {
                    certificateMissionFailReason = value;

                    var height = 0.0;
                    // A null or empty reason leaves CommentHeight untouched, so ContentLayerHeight
                    // is 80 plus whatever comment height was set before.
                    if (!string.IsNullOrEmpty(certificateMissionFailReason))
                    {
                        var screenWidth = ClsInterfaceSettings.getInstance().DisplayWidth;
                        height = TextUtils.GetTextSizeHeight(certificateMissionFailReason, screenWidth - 72, 14);
                        CommentHeight = 8 + height;
                    }
                    ContentLayerHeight = ContentHeight + CommentHeight;
                }

                // These three are raised on every set, changed or not. CommentHeight and
                // ContentLayerHeight are auto-properties with no notification of their own.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CertificateMissionFailReason"));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CommentHeight"));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ContentLayerHeight"));
            }
        }

        public string MissionDate { get; set; }

        string missionIconImageURL = null;
        /// <summary>
        /// This only stores the value. No event is raised, so bound views do not see later changes.
        /// </summary>
        public string MissionIconImageURL
        {
            get => missionIconImageURL;
            set
            {
                missionIconImageURL = value;
            }
        }

        public double ContentLayerHeight { get; set; }
        /// <summary>
        /// This is the fixed height of 80 that the fail-reason setter adds CommentHeight to.
        /// </summary>
        public double ContentHeight { get => 80; }
        public double CommentHeight { get; set; }

        public string MissionCategoryFullName { get; set; }

        public string ChallengeMissionCertificateTitle { get; set; }

        public List<ChallengeMissionCertificateCheckbox> ChallengeMissionCertificateCheckboxList { get; set; }

        public bool IsUseComment { get; set; }
        public bool IsUseQuestionToExpert { get; set; }

        public string Comment { get; set; }
        public string QuestionToExpert { get; set; }

        public string CommentBGText { get; set; }
        public string QuestionToExpertBGText { get; set; }

        public string CheckListString { get; set; }
        public int ChallengeMissionCheckIDX { get; set; }

        public bool IsDetailView { get; set; } = false;

        public bool IsDisbled { get; set; }

        public int ContentColorGubun { get; set; }

        public bool IsAutoCertificate { get; set; }

        public DateTime MissionImageDateTime { get; set; }

        string missionImageDateTimeString = null;
        /// <summary>
        /// Null or empty input is ignored: the stored string, MissionImageDateTime and the events
        /// all stay as they were. Other input is parsed with the current culture. If parsing fails,
        /// the string is still stored and both events fire, but MissionImageDateTime keeps its old
        /// value.
        /// </summary>
        public string MissionImageDateTimeString
        {
            get => missionImageDateTimeString;
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    try
                    {
                        DateTime _selectDate = DateTime.Now;
                        if (DateTime.TryParse(value, out _selectDate))
                        {
                            MissionImageDateTime = _selectDate;
                        }
                    }
                    catch { }

                    missionImageDateTimeString = value;

                    // MissionImageDateTime is an auto-property, so it is announced here together
                    // with the string.
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MissionImageDateTimeString"));
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MissionImageDateTime"));
                }
            }
        }

    }
}
