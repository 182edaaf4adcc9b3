/*
 * Carries the bindable state of one mission card and raises PropertyChanged for the members a view
 * must redraw. Most values are plain auto-properties set by the caller. A few setters compute
 * other values as they store: MissionName fills the title from a template, the two URL setters
 * create ImageSources, the fail-reason setter works out comment and layer heights, and two
 * date-string setters parse into a local and a UTC DateTime. Since those targets are
 * auto-properties, their notifications are raised by the setter that filled them. It also holds
 * per-cell loading and update flags and two icon images that notify bindings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.UI.Models;
using RenvoVio.X.Base.UI.Shared;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Base
{
    public class ChargedMissionCard : INotifyPropertyChanged
    {
        /// <summary>
        /// This stays null with no subscriber. Each notifying setter tests it before raising, so
        /// values can be assigned before any view binds.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = null;

        public string MissionType { get; set; }
        public string MissionCode { get; set; }

        public int ChallengeID { get; set; }
        public int CUID { get; set; }

        public string CardType { get; set; }

        public int CertificateMissionCode { get; set; }
        public string CertificateMissionText { get; set; }

        /// <summary>
        /// MissionName treats this as a template and overwrites it. Assign any custom template
        /// before MissionName, or the resource default is used.
        /// </summary>
        public string MissionTitle { get; set; }
        string missionName = null;
        /// <summary>
        /// If MissionTitle is empty, it is first set to the challenge_mission_detaillist_24
        /// resource text. Each #TITLE# is then replaced with the new name, and null counts as an
        /// empty string. Because the result replaces MissionTitle, a second different name finds no
        /// placeholder and leaves the title as it is.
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

                    // Both names are raised because MissionTitle has no notification of its own.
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

        public string ImageRendingCode { get; set; }
        public string ImageRendingData { get; set; }

        public string CustomWatermark { get; set; }

        public List<WaterMarkModel> WaterMarkList { get; set; }

        /// <summary>
        /// A valid absolute URL also sets MissionImageThumbNail. The notification names
        /// MissionImageThumbNail, so bindings re-read the thumbnail image rather than the URL.
        /// </summary>
        string missionImageThumbNailUrl = null;
        public string MissionImageThumbNailUrl
        {
            get => missionImageThumbNailUrl;
            set
            {
                // An unchanged URL does nothing. A null or relative URL makes the Uri constructor
                // throw; that is caught and ignored, so the previous thumbnail stays, yet
                // MissionImageThumbNail is still announced.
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

                    // After a valid URL, the thumbnail setter has already raised this same name
                    // once.
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("MissionImageThumbNail"));
                    }
                }
            }
        }

        ImageSource missionImageThumbNail = null;
        /// <summary>
        /// The check is by reference, so any newly built ImageSource counts as a change, even for
        /// an identical address.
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
        /// This mirrors the thumbnail URL setter for MissionImage. A valid absolute address
        /// replaces the image, an invalid or null one keeps the old image, and subscribers are told
        /// about MissionImage.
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
        /// This notifies on every assignment, including one that repeats the current value.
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

        bool isCellLoading = false;
        /// <summary>
        /// This notifies only when the value flips, so setting the same state twice raises one
        /// event.
        /// </summary>
        public bool IsCellLoading
        {
            get => isCellLoading;
            set
            {
                if (isCellLoading != value)
                {
                    isCellLoading = value;

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("IsCellLoading"));
                    }
                }
            }
        }

        bool isUpdateCell = false;
        /// <summary>
        /// Like IsCellLoading, this raises IsUpdateCell only on a real change.
        /// </summary>
        public bool IsUpdateCell
        {
            get => isUpdateCell;
            set
            {
                if (isUpdateCell != value)
                {
                    isUpdateCell = value;

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("IsUpdateCell"));
                    }
                }
            }
        }

        bool isMissionImage = false;
        /// <summary>
        /// This raises IsMissionImage on each set without comparing.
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

        string missionIconImage = null;
        /// <summary>
        /// This stores the value and raises MissionIconImage each time, even when the value is the
        /// same.
        /// </summary>
        public string MissionIconImage
        {
            get => missionIconImage;
            set
            {
                missionIconImage = value;

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MissionIconImage"));
            }
        }

        object missionIconDisableImage = null;
        /// <summary>
        /// Typed as object, so any value can be bound. The inequality check compares references,
        /// and the event is raised only when a different reference is stored.
        /// </summary>
        public object MissionIconDisableImage
        {
            get => missionIconDisableImage;
            set
            {
                if (missionIconDisableImage != value)
                {
                    missionIconDisableImage = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MissionIconDisableImage"));
                }
            }
        }

        public float CertificateMissionPoint { get; set; }
        public string CertificateMissionPointText { get; set; }
        public Thickness CertificateMissionPointMargin { get; set; }

        string certificateMissionFailReason = null;
        /// <summary>
        /// For a non-empty reason, the text is measured at size 14 within the display width minus
        /// 72. CommentHeight becomes that height plus 8, and ContentLayerHeight becomes 80 plus
        /// CommentHeight. For example, a 400-wide display wraps at 328; a measured height of 20
        /// gives CommentHeight 28 and ContentLayerHeight 108.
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
                    // A null or empty reason keeps any earlier CommentHeight, so the recomputed
                    // ContentLayerHeight still includes it.
                    if (!string.IsNullOrEmpty(certificateMissionFailReason))
                    {
                        var screenWidth = ClsInterfaceSettings.getInstance().DisplayWidth;
                        height = TextUtils.GetTextSizeHeight(certificateMissionFailReason, screenWidth - 72, 14);
                        CommentHeight = 8 + height;
                    }
                    ContentLayerHeight = ContentHeight + CommentHeight;
                }

                // These fire on every set, even with an unchanged reason, because the two height
                // properties cannot notify by themselves.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CertificateMissionFailReason"));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CommentHeight"));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ContentLayerHeight"));
            }
        }

        public double ContentLayerHeight { get; set; }
        /// <summary>
        /// This constant 80 is the base that ContentLayerHeight is built on.
        /// </summary>
        public double ContentHeight { get => 80; }
        public double CommentHeight { get; set; }

        public string CertificateMissionDate { get; set; }
        public string MissionDate { get; set; }

        string missionIconImageURL = null;
        /// <summary>
        /// This plain store raises no event, so bindings only pick up the value present when they
        /// first read it.
        /// </summary>
        public string MissionIconImageURL
        {
            get => missionIconImageURL;
            set
            {
                missionIconImageURL = value;
            }
        }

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

        public DateTime MissionImageDateTime { get; set; }

        string missionImageDateTimeString = null;
        /// <summary>
        /// Null or empty strings are dropped entirely, with no store and no event. Any other string
        /// is kept. MissionImageDateTime changes only when the string parses under the current
        /// culture, and both names are announced either way.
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

                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MissionImageDateTimeString"));
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MissionImageDateTime"));
                }
            }
        }

        /// <summary>
        /// This is filled only by the MissionImageDateTimeUTCString setter; it keeps its default
        /// until a parsable string arrives.
        /// </summary>
        public DateTime MissionImageDateTimeUTC { get; set; }

        /// <summary>
        /// This works the same way as MissionImageDateTimeString, but fills
        /// MissionImageDateTimeUTC. A string without a zone is read as UTC, and one with a zone
        /// designator or offset is adjusted to UTC.
        /// </summary>
        string missionImageDateTimeUTCString = null;
        public string MissionImageDateTimeUTCString
        {
            get => missionImageDateTimeUTCString;
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    try
                    {
                        DateTime _selectDate = DateTime.Now;
                        // AssumeUniversal reads a zone-less value as UTC, and AdjustToUniversal
                        // converts the result to UTC. For example, a value with a +09:00 offset at
                        // 18:00 becomes 09:00 UTC.
                        if (DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out _selectDate))
                        {
                            MissionImageDateTimeUTC = _selectDate;
                        }
                    }
                    catch { }

                    // Empty input never gets here, but unparsable text is still stored and
                    // announced, leaving MissionImageDateTimeUTC unchanged.
                    missionImageDateTimeUTCString = value;

                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MissionImageDateTimeUTCString"));
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MissionImageDateTimeUTC"));
                }
            }
        }
    }
}
