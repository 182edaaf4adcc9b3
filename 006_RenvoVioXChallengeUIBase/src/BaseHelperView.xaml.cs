/*
 * A XAML content view for a titled help panel: HelperTitle and HelperMent are copied into lblTitle
 * and lblContent from their change callbacks, and IsCloseButtonOpen toggles the close image and
 * the close button. Pressing the close button hides the whole view and raises evtClose. Dispose
 * runs its cleanup once, clearing the resource dictionary and passing gridMainView to
 * CommonUtils.RemoveSubview.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RenvoVio.X.Base.Resource;


namespace RenvoVio.X.Challenge.UI.Base
{
    public partial class BaseHelperView : ContentView, IDisposable
    {
        #region 1. Logic
        private bool disposedValue;
        #endregion


        #region 2. Event
        /// <summary>
        /// Raised after the view hides itself, with this view as the sender and null event args, so
        /// handlers must not read the args.
        /// </summary>
        public event EventHandler evtClose;

        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            // Hiding comes before the event, so a handler that shows the view again has the last
            // word.
            this.IsVisible = false;
            this.evtClose?.Invoke(this, null);
        }

        #endregion

        #region 3 Bind

        public static readonly BindableProperty HelperTitleProperty = BindableProperty.Create("HelperTitle", typeof(string), typeof(BaseHelperView), null, BindingMode.OneWay, null,
        (bindable, oldValue, newValue) => {

            ((BaseHelperView)bindable).lblTitle.Text = (string)newValue;

            return;
        },
            null,
            null,
            null
        );
        public string HelperTitle
        {
            get { return (string)GetValue(HelperTitleProperty); }
            set { SetValue(HelperTitleProperty, value); }
        }


        public static readonly BindableProperty HelperMentProperty = BindableProperty.Create("HelperMent", typeof(string), typeof(BaseHelperView), null, BindingMode.OneWay, null,
        (bindable, oldValue, newValue) => {

            ((BaseHelperView)bindable).lblContent.Text = (string)newValue;

            return;
        },
            null,
            null,
            null
        );
        public string HelperMent
        {
            get { return (string)GetValue(HelperMentProperty); }
            set { SetValue(HelperMentProperty, value); }
        }


        /// <summary>
        /// Visibility is applied inside coerceValue rather than in a change callback. The value is
        /// returned unchanged, and the image and the button always follow it together.
        /// </summary>
        public static readonly BindableProperty IsCloseButtonOpenProperty = BindableProperty.Create("IsCloseButtonOpen", typeof(bool), typeof(BaseHelperView), false, BindingMode.OneWay, null,
        null, null, 
        coerceValue:
            (bindable, value) => {
                ((BaseHelperView)bindable).imgCloseButton.IsVisible = (bool)value;
                ((BaseHelperView)bindable).btnCloseButton.IsVisible = (bool)value;

                return value;
            },
        null
        );
        public bool IsCloseButtonOpen
        {
            get { return (bool)GetValue(IsCloseButtonOpenProperty); }
            set { SetValue(IsCloseButtonOpenProperty, value); }
        }



        /// <summary>
        /// Its coercion returns the value as given, and nothing in this view reads it.
        /// </summary>
        public static readonly BindableProperty HiddenSettingsNameProperty = BindableProperty.Create("HiddenSettingsName", typeof(string), typeof(BaseHelperView), null, BindingMode.OneWay, null,
        null, null,
        coerceValue:
            (bindable, value) => {

                return value;
            },
        null
        );
        public string HiddenSettingsName
        {
            get { return (string)GetValue(HiddenSettingsNameProperty); }
            set { SetValue(HiddenSettingsNameProperty, value); }
        }


        #endregion

        #region 4. Constructor

        public BaseHelperView()
        {
            InitializeComponent();
        }

        protected virtual void Dispose(bool disposing)
        {
            // disposedValue is set before the cleanup, so a repeated call returns at once; the
            // disposing argument is not consulted.
            if (!disposedValue)
            {
                disposedValue = true;

                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }
                resourceDictionary = null;

                #region 2. 영역별 객체 화면영역에서 제거
                RenvoVio.X.Base.UI.CommonUtils.RemoveSubview(this.gridMainView, null);
                #endregion
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
        }
        #endregion

    }
}
