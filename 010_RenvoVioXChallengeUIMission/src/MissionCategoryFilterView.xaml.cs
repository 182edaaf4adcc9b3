/*
 * Builds, in code, a horizontal strip of rounded filter pills, one per entry in a fixed list of
 * five category keys, and keeps one MissionCategoryModel per pill in m_MissionCategoryModel. Each
 * pill is a Grid whose binding context is its model: a disabled button draws the fill and border
 * from the model's colors, a label shows the converted display name, and a transparent button on
 * top takes the tap. A tap runs SetChangeCategory, which recolors every model so only the matching
 * pill looks selected, and then raises evtChancedCategory with the tapped category key. The first
 * key in the list is selected when the view is built.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using System.Globalization;
using RenvoVio.X.Base.UI.Shared;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Mission
{
    public partial class MissionCategoryFilterView : Xamarin.Forms.ScrollView
    {
        /// <summary>
        /// Carries the raw category key from the tapped button's ClassId, not its display name;
        /// SetChangeCategory has already run when it fires.
        /// </summary>
        public event EventHandler<string> evtChancedCategory;
        /// <summary>
        /// Cleared and refilled by InitControl in the same order as the pills in stackLayoutParent.
        /// </summary>
        public ObservableCollection<MissionCategoryModel> m_MissionCategoryModel;
        private List<string> m_listCategory;

        public MissionCategoryFilterView()
        {
            InitializeComponent();

            InitControl();
        }

        private void InitControl()
        {
            this.Orientation = ScrollOrientation.Horizontal;
            this.BackgroundColor = Color.White;

            string strCategory = string.Empty;

            double dblWidth = 0.0;

            // Filter 데이터 생성 
            stackLayoutParent.Children.Clear();
            stackLayoutParent.BackgroundColor = Color.White;
            stackLayoutParent.HeightRequest = 40.0;
            stackLayoutParent.Spacing = 8.0;
            stackLayoutParent.Orientation = StackOrientation.Horizontal;
            stackLayoutParent.Padding = new Thickness(16, 0, 16, 0);

            // Turns each category key into the text shown on its pill.
            MissionCategoryNameConverter missionCategoryNameConverter = new MissionCategoryNameConverter();

            List<string> listCategory= new List<string>();

             // The first entry is the category selected at startup by the call at the end of this
             // method.
             listCategory.Add("");
             listCategory.Add("NUTRITION");
             listCategory.Add("EXERCISE");
             listCategory.Add("LIFE");
             listCategory.Add("CHECK");

            m_listCategory = listCategory;

            if(m_MissionCategoryModel == null)
            {
                m_MissionCategoryModel = new ObservableCollection<MissionCategoryModel>();
            }

            m_MissionCategoryModel.Clear();

            foreach (string strMissionCategory in listCategory)
            {
                strCategory = (string)missionCategoryNameConverter.Convert(strMissionCategory, typeof(string), null, CultureInfo.CurrentCulture);
                                
                // Every pill starts with the gray border; SetChangeCategory sets the final colors
                // once all pills exist.
                MissionCategoryModel missionCategoryModel = new MissionCategoryModel
                {
                    MissionCategory = strMissionCategory,
                    MissionCategoryName = strCategory,
                    MissionCategoryBorderColor = Color.FromHex("#9E9E9E"),
                    
                };

                m_MissionCategoryModel.Add(missionCategoryModel);

                // Pill width is the measured text width at the label's font size 14 plus 32 for
                // side padding; a name measuring 50 gives 82, used for the column, both buttons
                // and the label so they line up.
                dblWidth = TextUtils.GetTextSize(strCategory, 40000, 14.0) + 32.0;

                Grid gridCategoryContainer = new Grid();
                gridCategoryContainer.ColumnDefinitions.Add(new ColumnDefinition { Width = dblWidth });
                gridCategoryContainer.BackgroundColor = Color.White;
                gridCategoryContainer.Margin = new Thickness(0, 0, 0, 0);

                gridCategoryContainer.BindingContext = missionCategoryModel;

                // Disabled so it takes no taps; it only draws the pill, with its fill and border
                // bound to the model's colors.
                Button btnBackground = new Xamarin.Forms.Button();
                btnBackground.HorizontalOptions = LayoutOptions.Center;
                btnBackground.VerticalOptions = Xamarin.Forms.LayoutOptions.Center;
                btnBackground.BackgroundColor = Color.Transparent;
                btnBackground.BorderWidth = 0.5;
                btnBackground.HeightRequest = 28.0;
                btnBackground.WidthRequest = dblWidth;
                
                // A radius of 14 is half the 28 height, so the pill ends are fully round.
                btnBackground.CornerRadius = 14;
                btnBackground.IsEnabled = false;
                btnBackground.ClassId = strMissionCategory;
                btnBackground.SetBinding(VisualElement.BackgroundColorProperty, new Binding("MissionCategoryColor", BindingMode.TwoWay));
                btnBackground.SetBinding(Button.BorderColorProperty, new Binding("MissionCategoryBorderColor", BindingMode.TwoWay));

                Label lblTitle = new Label();
                lblTitle.HeightRequest = btnBackground.HeightRequest;
                lblTitle.WidthRequest = btnBackground.WidthRequest;
                lblTitle.VerticalOptions = LayoutOptions.Center;
                lblTitle.VerticalTextAlignment = TextAlignment.Center;
                lblTitle.HorizontalTextAlignment = TextAlignment.Center;
                lblTitle.TextColor = Color.Black;
                lblTitle.FontAttributes = FontAttributes.Bold;
                lblTitle.FontSize = 14.0;                
                lblTitle.Margin = new Thickness(0, 0, 0, 0);
                lblTitle.Text = strCategory;
                // The binding replaces the black set above with the model's text color.
                lblTitle.SetBinding(Label.TextColorProperty, new Binding("MissionCategoryTextColor", BindingMode.TwoWay));

                // Enabled and transparent, it covers the pill and receives the tap; its ClassId
                // carries the category key to the click handler.
                Button btnTransparent = new Xamarin.Forms.Button();
                btnTransparent.HorizontalOptions = LayoutOptions.Center;
                btnTransparent.VerticalOptions = Xamarin.Forms.LayoutOptions.Center;
                btnTransparent.BackgroundColor = Color.Transparent;
                btnTransparent.HeightRequest = 28.0;
                btnTransparent.WidthRequest = dblWidth;
                btnTransparent.CornerRadius = 14;
                btnTransparent.IsEnabled = true;
                btnTransparent.ClassId = strMissionCategory;
                btnTransparent.Clicked += BorderLabelCategory_Clicked;

                // Grid children added later draw on top, so the transparent button comes last to
                // catch taps above the label.
                gridCategoryContainer.Children.Add(btnBackground);
                gridCategoryContainer.Children.Add(lblTitle);
                gridCategoryContainer.Children.Add(btnTransparent);

                stackLayoutParent.Children.Add(gridCategoryContainer);
            }

            SetChangeCategory(listCategory[0]);
        }

        /// <summary>
        /// Relies on every child of stackLayoutParent having a MissionCategoryModel as binding
        /// context, which InitControl ensures by clearing the stack before adding pills. Keys are
        /// compared with a case-sensitive Equals; an unknown key leaves every pill deselected, and
        /// duplicate keys would all be selected.
        /// </summary>
        private void SetChangeCategory(string strClassId)
        {
            string strColor = string.Empty;
            MissionCategoryColorConverter missionCategoryColorConverter = new MissionCategoryColorConverter();

            for (int i = 0; i < stackLayoutParent.Children.Count; i++)
            {
                MissionCategoryModel missionCategoryModel = (MissionCategoryModel)stackLayoutParent.Children[i].BindingContext;

                if (missionCategoryModel.MissionCategory.Equals(strClassId))
                {
                    // The color converter yields a hex string for the key, used for both the fill
                    // and the border of the selected pill.
                    strColor = (string)missionCategoryColorConverter.Convert(missionCategoryModel.MissionCategory, typeof(string), null, CultureInfo.CurrentCulture);
                    missionCategoryModel.MissionCategoryBorderColor = Color.FromHex(strColor);
                    missionCategoryModel.MissionCategoryColor = Color.FromHex(strColor);
                    missionCategoryModel.MissionCategoryTextColor = Color.White;
                    // Set after the colors, so the notification IsSelected raises makes the
                    // bindings read the new colors.
                    missionCategoryModel.IsSelected = true;
                }
                else
                {
                    missionCategoryModel.MissionCategoryBorderColor = Color.FromHex("#9E9E9E");
                    missionCategoryModel.MissionCategoryColor = Color.Transparent;
                    missionCategoryModel.MissionCategoryTextColor = Color.Black;
                    missionCategoryModel.IsSelected = false;
                }
            }
        }

        void BorderLabelCategory_Clicked(object sender, EventArgs e)
        {
            // The sender is the transparent button, the only control wired to this handler.
            SetChangeCategory((sender as Button).ClassId);
            evtChancedCategory(sender, (sender as Button).ClassId);
        }
    }

    /// <summary>
    /// Only IsSelected raises PropertyChanged; the other setters change values without notifying.
    /// </summary>
    public class MissionCategoryModel : INotifyPropertyChanged
    {
        private string m_missionCategory;

        private bool m_bIsSelected;
        public string MissionCategory
        {
            get { return m_missionCategory; }
            set
            {
                if (value != m_missionCategory)
                {
                    m_missionCategory = value;
                }
            }
        }
        public string MissionCategoryName { get; set; }
        public Color MissionCategoryColor { get; set; }
        public Color MissionCategoryBorderColor { get; set; }
        public Color MissionCategoryTextColor { get; set; }
        
        /// <summary>
        /// Notifies on every set, even when the value is unchanged, passing an empty name, which by
        /// the INotifyPropertyChanged convention marks every property as changed so the color
        /// bindings refresh too.
        /// </summary>
        public bool IsSelected
        {
            get { return m_bIsSelected; }
            set
            {
                if (value != m_bIsSelected)
                {
                    m_bIsSelected = value;
                }
                NotifyPropertyChanged("");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
