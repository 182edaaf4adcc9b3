/*
 * A StackLayout cell that caches its own Y and height as the layout changes them, and builds its
 * view from a timeline item whenever a non-null binding context arrives. Callers can also set the
 * cached values directly through the public properties.
 */
using System.Runtime.CompilerServices;

using RenvoVio.X.Base.Resource.Style;
using RenvoVio.X.Challenge.UI.Base;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RenvoVio.X.Base.Resource;


namespace RenvoVio.X.Challenge.UI.Main { 
    public partial class InChallengeTimeListViewCell : StackLayout {
        public event System.EventHandler evtContentButton_Clicked;
        public event System.EventHandler evtRightButton_Clicked;

        public event System.EventHandler evtExternAddButton_Clicked;
        public event System.EventHandler evtExternCloseButton_Clicked;

        private ChallengeDashboardV2_Timeline m_TimeLineData = null;
        private double m_dThisHeight = 0.0f;
        private double m_dThisY = 0.0f;

        private string m_strGroupCode = null;

        /// <summary>
        /// A value set here lasts only until the next positive Height change, which
        /// OnPropertyChanged copies over it.
        /// </summary>
        public double ThisHeight {
            set {
                this.m_dThisHeight = value;
            }
            get {
                return this.m_dThisHeight;
            }
        }


        public double ThisY {
            set {
                this.m_dThisY = value;
            }
            get {
                return this.m_dThisY;
            }
        }

        public string GroupCode {
            set {
                this.m_strGroupCode = value;
            }

            get {
                return this.m_strGroupCode;
            }
        }

        public InChallengeTimeListViewCell() {
            InitializeComponent();
        }

        /// <summary>
        /// Y is copied on every change, but height only when positive, so a zero or negative layout
        /// height keeps the last real height.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null) {
            base.OnPropertyChanged(propertyName);
            if(propertyName.Equals(nameof(this.Y)) == true) {
                this.m_dThisY = this.Y;
            }

            if (propertyName.Equals(nameof(this.Height)) == true && this.Height > 0) {
                this.m_dThisHeight = this.Height;
            }

        }

        protected override void OnBindingContextChanged() {
            base.OnBindingContextChanged();
            if (this.BindingContext != null) {
                // Any non-null binding context of another type throws InvalidCastException on this
                // cast.
                SetView((ChallengeDashboardV2_Timeline)this.BindingContext);
            }
        }
    }
}
