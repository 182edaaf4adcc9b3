/*
 * Builds a Xamarin.Forms view that shows a titled bar graph for one measure chosen by
 * WelveTraItem, with a start value, an optional recent value and an optional goal value. Each
 * constructor first calls InitializeComponent, then calls setData to pick the title, unit and a
 * twelve-step scale and to fill the start and goal labels. It then hides the labels for values it
 * was not given and adds a BaseBarGraph, built from the graph values and that scale, to
 * layoutGraph. setData returns the unit so the three-value constructor can format the recent value
 * the same way as start and goal.
 */
using System;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.WelveTra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BarGraphProjection : ContentView
    {
        /// <summary>
        /// Selects the title, unit and scale in setData; a value outside these cases falls to the
        /// default branch, which matches WT.
        /// </summary>
        public enum WelveTraItem
        {
            WT,SMM, BFM,BMI,PBF
        }

        /// <summary>
        /// The text values only fill labels, while the separate graph values are the only ones
        /// passed to BaseBarGraph, so the two sets need not agree.
        /// </summary>
        public BarGraphProjection(float startValue, float recentValue, float goalValue,
            float startGraphValue, float recentGraphValue, float goalGraphValue, WelveTraItem welvetraItem, bool useText, string gender = "M")
        {
            InitializeComponent();
            // setData assigns range in every switch branch, including default, so it is set before
            // any BaseBarGraph is built.
            float[] range = null;

            // The unit returned by setData decides how the recent value is formatted, so it
            // matches start and goal: kg units go through ConvertKgToFloat, and others use one
            // decimal, e.g. 23.46 becomes "23.5".
            if(setData(startValue, goalValue, welvetraItem, ref range,gender).Equals(ClsInterfaceSettings.getInstance().UnitKg))
            {
                lblValueRecent.Text = new CommonUtils().ConvertKgToFloat(recentValue);                
            }
            else
            {
                lblValueRecent.Text = recentValue.ToString("0.0");
            }
            BaseBarGraph graph = new BaseBarGraph(startGraphValue, recentGraphValue, goalGraphValue, range);
            graph.UseText = useText;
            graph.VerticalOptions = LayoutOptions.FillAndExpand;
            layoutGraph.Children.Add(graph);

        }


        /// <summary>
        /// Omits the recent value, so the recent value, text, image and unit are hidden and the
        /// start-and-goal BaseBarGraph overload is used.
        /// </summary>
        public BarGraphProjection(float startValue,  float goalValue,
            float startGraphValue,  float goalGraphValue, WelveTraItem welvetraItem, bool useText, string gender = "M")
        {
            InitializeComponent();
            float[] range = null;

            setData(startValue, goalValue, welvetraItem, ref range,gender);
            lblValueRecent.IsVisible = false;
            lblRecentText.IsVisible = false;
            imgChageRecent.IsVisible = false;
            lblUnitRecent.IsVisible = false;
            BaseBarGraph graph = new BaseBarGraph(startGraphValue, goalGraphValue, range);
            graph.UseText = useText;
            graph.VerticalOptions = LayoutOptions.FillAndExpand;
            layoutGraph.Children.Add(graph);

        }

        /// <summary>
        /// Start-only form: the goal label still gets text from the 0 passed to setData, but it and
        /// all other goal and recent controls, plus the start caption, are hidden.
        /// </summary>
        public BarGraphProjection( float startValue, float startGraphValue, WelveTraItem welvetraItem, bool useText, string gender = "M")
        {
            InitializeComponent();
            float[] range = null;

            setData(startValue, 0, welvetraItem, ref range,gender);
            lblValueRecent.IsVisible = false;
            lblRecentText.IsVisible = false;
            imgChageRecent.IsVisible = false;
            lblUnitRecent.IsVisible = false;

            lblStartText.IsVisible = false;

            
            imgChageGoal.IsVisible = false;
            lblGoalText.IsVisible = false;
            lblValueGoal.IsVisible = false;
            lblUnitGoal.IsVisible = false;
            
            BaseBarGraph graph = new BaseBarGraph(startGraphValue, range);
            // The negative top margin moves the graph 20 units up.
            graph.Margin = new Thickness(0, -20, 0, 0);
            graph.UseText = useText;
            graph.VerticalOptions = LayoutOptions.FillAndExpand;
            layoutGraph.Children.Add(graph);
        }



        /// <summary>
        /// Fills the title, the start and goal value labels and all three unit labels for the
        /// chosen item, writes a fresh twelve-value ascending scale into range and returns the unit
        /// string.
        /// </summary>
        string setData(float startValue, float goalValue, WelveTraItem welvetraItem, ref float[] range,string gender = "M")
        {
            string title = "";
            string unit = "";
            
            switch (welvetraItem)
            {
                case WelveTraItem.WT:
                    title = AppResources.challenge_main_entrychallengepage_22; //체중
                    unit = ClsInterfaceSettings.getInstance().UnitKg;
                    range = new float[] { 55, 70, 85, 100, 115, 130, 145, 160, 175, 190, 205, 220 };
                    break;

                case WelveTraItem.SMM:
                    // Country code "1" changes only the title resource; unit and scale stay the
                    // same.
                    if(Settings.GeneralSettingsCountryCode.Equals("1"))
                    {
                        title = AppResources.challenge_main_entrychallengepage_53_US; //골격근량
                    }
                    else
                    {
                         title = AppResources.challenge_main_entrychallengepage_23; //골격근량
                    }
                    
                    unit = ClsInterfaceSettings.getInstance().UnitKg;
                    range = new float[] { 70, 80, 90, 100, 110, 120, 130, 140, 150, 160, 170, 180 };
                    break;

                case WelveTraItem.BFM:
                    if (Settings.GeneralSettingsCountryCode.Equals("1"))
                    {
                        title = AppResources.challenge_main_entrychallengepage_54_US;
                    }
                    else
                    {
                        title = AppResources.challenge_main_entrychallengepage_24; //체지방량
                    }
                    
                    unit = ClsInterfaceSettings.getInstance().UnitKg;
                    range = new float[] { 40, 60, 80, 100, 160, 220, 280, 340, 400, 460, 520, 580 };
                    break;

                case WelveTraItem.BMI:
                    title = AppResources.challenge_main_entrychallengepage_31;
                    unit = ClsUnit.BMI;
                    // A new array is built on each call, so changing index 3 below affects only
                    // this view.
                    range = new float[] { 10, 15, 18.5f, 22, 25, 30, 35, 40, 45, 50, 55, 60 };

                    // Gender here comes from ClsInterfaceSettings, not from the gender parameter,
                    // so the argument has no effect on the BMI scale. For "F", the 22 at index 3
                    // becomes 21.0 when the country code is "81", otherwise 21.5.
                    if (ClsInterfaceSettings.getInstance().Gender == "F")
                    {
                        if (ClsInterfaceSettings.getInstance().CountryCode == "81")
                        {
                            range[3] = 21.0f;
                        }
                        else
                        {
                            range[3] = 21.5f;
                        }
                    }

                    break;

                case WelveTraItem.PBF:
                    if (Settings.GeneralSettingsCountryCode.Equals("1"))
                    {
                        title = AppResources.challenge_main_entrychallengepage_40;//체지방률
                    }
                    else
                    {
                        title = AppResources.challenge_main_entrychallengepage_32;//체지방률
                    }
                    
                    unit = ClsUnit.PERCENT;
                    range = new float[12];

                    // The offset calc - 15 is 0 by default and 8 for "F", giving 0, 5, … 55 or 8,
                    // 13, … 63. The comparison is exact, so "f" keeps the default.
                    int calc = 15;

                    if(gender == "F")
                    {
                        calc = 23;
                    }

                    for(int i = 0; i < 12; i++)
                    {   
                        range[i] = (calc - 15) + i * 5;
                    }
                    break;

                default:
                    title = AppResources.challenge_main_entrychallengepage_22; //체중
                    unit = ClsInterfaceSettings.getInstance().UnitKg;
                    range = new float[] { 55, 70, 85, 100, 115, 130, 145, 160, 175, 190, 205, 220 };
                    break;
            }

            lblTitle.Text = title;


            // WT, SMM, BFM and the default branch use UnitKg and go through ConvertKgToFloat; BMI
            // and PBF take the one-decimal path.
            if(unit.Equals(ClsInterfaceSettings.getInstance().UnitKg))
            {
                lblValueStart.Text = new CommonUtils().ConvertKgToFloat(startValue);
                lblValueGoal.Text = new CommonUtils().ConvertKgToFloat(goalValue);
            }
            else
            {
                lblValueStart.Text = startValue.ToString("0.0");
                lblValueGoal.Text = goalValue.ToString("0.0");
            }
            // All three unit labels are set even when a constructor later hides some of them.
            lblUnitRecent.Text = unit;
            lblUnitStart.Text = unit;
            lblUnitGoal.Text = unit;
            
            return unit;
        }



        /// <summary>
        /// Passes StacklayoutMainView to CommonUtils.RemoveSubview; nothing else here releases the
        /// graph.
        /// </summary>
        public void Dispose()
        {
            CommonUtils.RemoveSubview(StacklayoutMainView);
        }
    }
}
