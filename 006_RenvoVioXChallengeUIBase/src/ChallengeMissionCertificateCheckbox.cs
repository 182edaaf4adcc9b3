/*
 * Backs one checkable row and keeps its look in step with its state. Setting IsCheck picks the
 * color, text color and icon for on or off, then raises change events for all four properties.
 * Setting ViewCode decides whether a hyperlink shows. Both write the backing fields directly and
 * then notify, so the individual setters' change checks are skipped on these paths.
 */
using System.ComponentModel;
using Xamarin.Forms;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.UI.Resizer;
using Syncfusion.SfGauge.XForms;

namespace RenvoVio.X.Challenge.UI.Base
{
    public class ChallengeMissionCertificateCheckbox : INotifyPropertyChanged
    {
        #region Interface
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Properties
        public int ChallengeMissionCertificateCheckboxIDX { get; set; }
        public string ChallengeMissionCertificateCheckboxText { get; set; }
        public byte MissionCategoryCode { get; set; }

        int viewCode;
        public int ViewCode
        {
            set
            {
                // There is no equality check, so assigning the same code still raises both events.
                viewCode = value;
                // Codes 1, 2 and 3 turn the hyperlink on; 0, negatives and anything above 3 turn
                // it off. The field is written instead of IsViewHyperlink, so only the pair of
                // events below is raised.
                switch(viewCode)
                {
                    case 1:
                        isViewHyperlink = true;
                        break;
                    case 2:
                        isViewHyperlink = true;
                        break;
                    case 3:
                        isViewHyperlink = true;
                        break;
                    default:
                        isViewHyperlink = false;
                        break;
                }
                if(PropertyChanged!=null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("ViewCode"));
                    PropertyChanged(this, new PropertyChangedEventArgs("IsViewHyperlink"));
                }
            }
            get
            {
                return viewCode;
            }
        }
        public string WebViewUrl { get; set; }
        public string OutLinkURL { get; set; }
        public string RendingCode { get; set; }
        public string RendingData { get; set; }

        bool isCheck;
        public bool IsCheck
        {
            set
            {
                // Like ViewCode, IsCheck notifies even when the value does not change.
                isCheck = value;
                try
                {
                    // true gives "#5AC9E2" with white text and the On image; false gives "#F5F5F5"
                    // with "#9E9E9E" text and the Off image.
                    if (isCheck)
                    {
                        checkColor = Color.FromHex("#5AC9E2");
                        checkTextColor = Color.FromHex("#FFFFFF");
                        checkIconImage = ImageResources.ImageResourceSource("imgCameraViewCheckOn.png");
                    }
                    else
                    {
                        checkColor = Color.FromHex("#F5F5F5");
                        checkTextColor = Color.FromHex("#9E9E9E");
                        checkIconImage = ImageResources.ImageResourceSource("imgCameraViewCheckOff.png");
                    }
                }
                catch { }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsCheck"));
                    PropertyChanged(this, new PropertyChangedEventArgs("CheckColor"));
                    PropertyChanged(this, new PropertyChangedEventArgs("CheckTextColor"));
                    PropertyChanged(this, new PropertyChangedEventArgs("CheckIconImage"));
                }
            }
            get
            {
                return isCheck;
            }
        }

        object checkIconImage;
        public object CheckIconImage { set {
                // The object != compares references, so a freshly boxed Color or a new image
                // instance counts as a change even when it equals the current value.
                if(checkIconImage!=value)
                {
                    checkIconImage = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("CheckIconImage"));
                    }
                }
            }
          get
            {
                return checkIconImage;
            }
              }
        object checkColor;

        public object CheckColor
        {
            set
            {
                if(checkColor!=value)
                {
                    checkColor = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("CheckColor"));
                    }
                }
            }
            get
            {
                return checkColor;
            }
        }
        object checkTextColor;
        public object CheckTextColor { set {
                if (checkTextColor != value)
                {
                    checkTextColor = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("CheckTextColor"));
                    }
                }
            }
            get
            {
                return checkTextColor;
            }

              }

        bool isViewHyperlink;
        public bool IsViewHyperlink
        {
            set
            {
                // A value set here by hand is overwritten the next time ViewCode is set.
                isViewHyperlink = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsViewHyperlink"));
                }
            }
            get
            {
                return isViewHyperlink;
            }

        }

        #endregion

    }
}
