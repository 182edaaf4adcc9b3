/*
 * Bindable list item for a badge: a code, image, count text, title and selection state. Setting
 * Image, BadgeCount, ImageTitle, IsSelected or IsVisible raises PropertyChanged with that
 * property's name so bound views refresh; Code raises nothing. Setting BadgeCount also sets
 * IsVisible, true for a non-null, non-empty count and false otherwise.
 */
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using System.ComponentModel;

namespace RenvoVio.X.Challenge.UI.Base
{
    public class ClsListBadage : INotifyPropertyChanged
    {

        #region Fields

        Xamarin.Forms.ImageSource image;
        string code;
        string unread;

        string imageTitle;
        bool isSelected;

        bool isVisible;

        #endregion

        public ClsListBadage()
        {

        }

        /// <summary>
        /// Assigning BadgeCount here also sets IsVisible, so an item built with the default empty
        /// count starts hidden.
        /// </summary>
        public ClsListBadage(string strCode, ImageSource imageSource, string strBadgeCount = "", string strTitle = "", bool bIsSelected = false)
        {
            Code = strCode;
            Image = imageSource;
            BadgeCount = strBadgeCount;
            ImageTitle = strTitle;
            IsSelected = bIsSelected;
        }

        #region Properties
        public string Code
        {
            get { return code; }


            set
            {
                code = value;


            }
        }

        public Xamarin.Forms.ImageSource Image
        {
            get { return image; }


            set
            {
                image = value;


                OnPropertyChanged("Image");
            }
        }

        public string BadgeCount
        {
            get { return unread; }


            set
            {
                unread = value;
                OnPropertyChanged("BadgeCount");

                // Examples: "3" makes the item visible; "" or null hides it. Each call raises
                // IsVisible after BadgeCount, even when the value is unchanged.
                if (unread != null && unread.Length > 0)
                {
                    IsVisible = true;
                }
                else
                {
                    IsVisible = false;
                }
            }
        }

        public string ImageTitle
        {
            get { return imageTitle; }


            set
            {
                imageTitle = value;


                OnPropertyChanged("ImageTitle");
            }
        }

        public bool IsSelected
        {
            get { return isSelected; }


            set
            {
                isSelected = value;


                OnPropertyChanged("IsSelected");
            }
        }

        public bool IsVisible
        {
            get { return isVisible; }


            set
            {
                isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }



        #endregion

        #region Property changed implementation

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises only when a handler is attached; the event argument carries the property name
        /// given by the caller.
        /// </summary>
        public void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion
    }
}
