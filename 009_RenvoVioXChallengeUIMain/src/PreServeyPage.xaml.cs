/*
 * Builds a survey page whose question widgets are generated in code from the view model's question
 * groups, and keeps the view model's string-keyed answer dictionary DicSurveyValue in step with
 * taps and stepper presses. The view model is created on the main thread after construction. Its
 * QuestionList and QuestionGoal property changes make the page rebuild the whole question area,
 * after SetQuestionGoalView has copied goal limits and saved answers into question "5".
 * Single-choice taps, multi-choice taps and a 0.5-step stepper write answers into the dictionary.
 * Questions "4" and "5" and the stepper also ask the view model for a new goal through
 * CallGetGoalSurvey while an overlay covers the page. After each change the same scan of the
 * dictionary enables or disables the complete button, whose handler packs the goal and every
 * answer into one JSON body for SetGuideSurvey.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.UI.Shared;
using RenvoVio.X.Challenge.UI.Base;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.Main {
    public partial class PreServeyPage : ContentPage, IDisposable {
        /// <summary>
        /// Fixed width of the second column of every item row grid built for a choice question;
        /// only PICKER questions put anything in that column (the value label and the stepper).
        /// </summary>
        private const double PICKER_WIDTH = 170;

        /// <summary>
        /// Raised by both the back and the previous button handlers with the tapped control as
        /// sender; the page does not pop itself, so whoever subscribes must close it.
        /// </summary>
        public event EventHandler evtClose;
        /// <summary>
        /// Forwarded from the view model's own evtComplete, with the view model as sender, just
        /// before the overlay is hidden.
        /// </summary>
        public event EventHandler evtComplete;
        public event EventHandler<GuideSurveyDataModel[]> evtSetSurveyHistory;

        /// <summary>
        /// Created in InitData, not in the constructors, so it stays null until the deferred
        /// InitData call has run on the main thread; every handler below reads it without a null
        /// check and so relies on InitData having run first.
        /// </summary>
        private PreServeyPageViewModel m_PreServeyPageViewModel;
        /// <summary>
        /// Goal passed in by the two-argument constructor; it stays null when the one-argument
        /// constructor is used.
        /// </summary>
        private ChallengeGoalModel m_challengeGoalModel;

        /// <summary>
        /// Set by both constructors; InitData uses it to decide whether the previous button is
        /// shown, and it is also handed to the view model.
        /// </summary>
        private bool IsFirstWrite { get; set; }

        /// <summary>
        /// Goal shared by the stepper handlers, the single-choice tap handler and the complete
        /// handler. SetQuestionListView assigns it from each PICKER question it builds, so the last
        /// PICKER question built wins. The tap handler for questions "4" and "5" creates an empty
        /// one if it is still null. btnComplete_Clicked returns at once while it is null.
        /// </summary>
        private QuestionGoalModel m_QuestionGoal;

        /// <summary>
        /// Debounce flag for the stepper: true while a one-second timer is pending. While it is
        /// set, further presses only change the value and schedule no second request. It is cleared
        /// when the timer fires and whenever the question list is rebuilt.
        /// </summary>
        private bool m_bIsStepperChanged;

        /// <summary>
        /// Set to true the first time Dispose(bool) runs.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// Sets the header title here; InitData is queued rather than run inline. Unlike the other
        /// constructor, this one leaves the overlay in whatever state the XAML gives it.
        /// </summary>
        public PreServeyPage (bool isFirstWrite) {
            IsFirstWrite = isFirstWrite;

            InitializeComponent ();

            lblHeaderTitle.Text = AppResources.challenge_main_NutritionExerciseGuide_5;

            // InitData is queued on the main thread instead of being called directly, so the view
            // model is created and wired only after this constructor has returned; until then
            // m_PreServeyPageViewModel is null.
            Device.BeginInvokeOnMainThread (() => {
                InitData (isFirstWrite);
            });
        }

        /// <summary>
        /// Stores the supplied goal and shows the overlay at once, so the page stays covered until
        /// SetQuestionListView finishes, or until the view model raises evtCancel or evtComplete.
        /// This constructor does not set the header title text.
        /// </summary>
        public PreServeyPage (bool isFirstWrite, ChallengeGoalModel challengeGoalModel) {
            IsFirstWrite = isFirstWrite;
            m_challengeGoalModel = challengeGoalModel;

            InitializeComponent ();

            // Turned on before InitData runs; it is hidden again at the end of
            // SetQuestionListView, which is reached only after the view model reports a
            // QuestionList or QuestionGoal change.
            overlay.IsVisible = true;

            Device.BeginInvokeOnMainThread (() => {
                InitData (isFirstWrite);
            });
        }

        protected override void OnAppearing () {
            base.OnAppearing ();
        }

        /// <summary>
        /// Creates the view model, subscribes to its three events before making it the
        /// BindingContext, and hides the bottom button bar until the first list build. For a page
        /// that is not a first write, it also rearranges the bottom buttons.
        /// </summary>
        private void InitData (bool isFirstWrite) {

            // Runs only on Android, and only while DisplayWidth is zero or negative. The result of
            // GetTextSize is discarded, so the call is made only for its side effects.
            // DisplayWidth is read later to size the goal table's column in SetQuestionListView.
            if (Device.RuntimePlatform == "Android" && ClsInterfaceSettings.getInstance ().DisplayWidth <= 0) {
                TextUtils.GetTextSize ("", 0, 0);
            }

            // The view model receives this page, the first-write flag and the page's
            // DefaultResource dictionary.
            m_PreServeyPageViewModel = new PreServeyPageViewModel (this, IsFirstWrite, DefaultResource);
            m_PreServeyPageViewModel.PropertyChanged += M_PreQuestionnairePageViewModel_PropertyChanged;
            m_PreServeyPageViewModel.evtComplete += M_PreQuestionnairePageViewModel_EvtComplete;
            m_PreServeyPageViewModel.evtCancel += M_PreQuestionnairePageViewModel_EvtCancel;
            BindingContext = m_PreServeyPageViewModel;

            // Hidden here and shown only at the end of SetQuestionListView, so the complete and
            // previous buttons do not appear over an empty question area.
            gridBottom.IsVisible = false;

            // Without the previous button, the three complete controls (button, label and cover)
            // are moved together to column 0 with a span of 2 so they fill the row. Moving only
            // some of them would leave the label or the cover out of line with the button.
            if (!IsFirstWrite) {
                btnPrev.IsVisible = false;
                lblPrev.IsVisible = false;

                Grid.SetColumn (btnComplete, 0);
                Grid.SetColumn (lblComplet, 0);
                Grid.SetColumn (btnCompleteCover, 0);

                Grid.SetColumnSpan (btnComplete, 2);
                Grid.SetColumnSpan (lblComplet, 2);
                Grid.SetColumnSpan (btnCompleteCover, 2);
            }
        }

        /// <summary>
        /// A cancel from the view model only removes the busy overlay; the page and its answers
        /// stay as they are.
        /// </summary>
        private void M_PreQuestionnairePageViewModel_EvtCancel (object sender, EventArgs e) {
            overlay.IsVisible = false;
        }

        /// <summary>
        /// Subscribers receive the view model as sender; the overlay shown by btnComplete_Clicked
        /// or a goal request is removed afterwards.
        /// </summary>
        private void M_PreQuestionnairePageViewModel_EvtComplete (object sender, EventArgs e) {
            evtComplete?.Invoke (sender, e);
            overlay.IsVisible = false;
        }

        /// <summary>
        /// Only the "QuestionList" and "QuestionGoal" property names are handled. Both branches run
        /// on the main thread and clear the stepper flag first, so a stepper press after a reload
        /// can schedule a new request. For QuestionList, a view model that already holds a goal
        /// takes the goal path. That path rebuilds the list only if question "5" or "5-1" exists;
        /// otherwise nothing is rebuilt and the overlay stays up.
        /// </summary>
        private void M_PreQuestionnairePageViewModel_PropertyChanged (object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName.Equals ("QuestionList")) {
                Device.BeginInvokeOnMainThread (() => {
                    m_bIsStepperChanged = false;
                    if (m_PreServeyPageViewModel.QuestionGoal != null) {
                        SetQuestionGoalView ();
                    } else {
                        SetQuestionListView ();
                    }
                });
            } else if (e.PropertyName.Equals ("QuestionGoal")) {
                Device.BeginInvokeOnMainThread (() => {
                    m_bIsStepperChanged = false;
                    SetQuestionGoalView ();
                });
            }
        }

        /// <summary>
        /// Copies the view model's goal into the question "5" items and attaches it to question
        /// "5-1", then rebuilds the list. Its maximums become the stepper ceilings and the saved
        /// answers restore the selection and stepper value. Any exception is logged and swallowed,
        /// in which case the list is not rebuilt.
        /// </summary>
        private void SetQuestionGoalView () {
            try {
                // With no goal there is nothing to copy, and the list is left untouched.
                if (m_PreServeyPageViewModel.QuestionGoal == null) {
                    return;
                }

                // Both lookups search the group numbered "5"; either result may be null when that
                // group or question does not exist.
                var question5 = FindQuestions ("5", "5");
                var questin5_1 = FindQuestions ("5", "5-1");

                // The rebuild at the end runs only when at least one of the two questions was
                // found.
                if (question5 != null || questin5_1 != null) {
                    if (question5 != null) {
                        foreach (var item in question5.QuestionItems) {
                            if (item.ItemValue.Equals ("SMM")) {
                                // A maximum is stored back on the goal as its absolute value and
                                // becomes the item's ItemExtMaxValue, the ceiling
                                // BtnStepperPlus_Clicked checks. For example, an SMM_MAX of -3.5
                                // becomes 3.5. If SMM_MAX has no value, the item keeps its current
                                // maximum.
                                if (m_PreServeyPageViewModel.QuestionGoal.SMM_MAX.HasValue) {
                                    m_PreServeyPageViewModel.QuestionGoal.SMM_MAX = Math.Abs (m_PreServeyPageViewModel.QuestionGoal.SMM_MAX.Value);
                                    item.ItemExtMaxValue = m_PreServeyPageViewModel.QuestionGoal.SMM_MAX.Value;
                                }

                                // The SMM item is selected only when the saved answer for "5" is
                                // exactly "SMM". In that case a non-empty saved "5-1" answer is
                                // parsed and its absolute value becomes the stepper value. For
                                // example, "-2.0" gives 2.0, while text that does not parse leaves
                                // ItemExtValue unchanged.
                                if ((m_PreServeyPageViewModel.DicSurveyValue != null && m_PreServeyPageViewModel.DicSurveyValue.ContainsKey ("5")) && m_PreServeyPageViewModel.DicSurveyValue["5"].Equals ("SMM")) {
                                    item.IsSelected = true;

                                    if ((m_PreServeyPageViewModel.DicSurveyValue != null && m_PreServeyPageViewModel.DicSurveyValue.ContainsKey ("5-1")) && !string.IsNullOrEmpty (m_PreServeyPageViewModel.DicSurveyValue["5-1"])) {
                                        float value = 0;
                                        if (float.TryParse (m_PreServeyPageViewModel.DicSurveyValue["5-1"], out value)) {
                                            item.ItemExtValue = Math.Abs (value);
                                        }
                                    }
                                } else {
                                    // Any item not matching the saved answer is deselected, so at
                                    // most the saved choice stays marked.
                                    item.IsSelected = false;
                                }
                            } else if (item.ItemValue.Equals ("BFM")) {
                                // The BFM item follows the same steps as SMM, using BFM_MAX for
                                // its ceiling.
                                if (m_PreServeyPageViewModel.QuestionGoal.BFM_MAX.HasValue) {
                                    m_PreServeyPageViewModel.QuestionGoal.BFM_MAX = Math.Abs (m_PreServeyPageViewModel.QuestionGoal.BFM_MAX.Value);
                                    item.ItemExtMaxValue = m_PreServeyPageViewModel.QuestionGoal.BFM_MAX.Value;
                                }

                                // btnComplete_Clicked sends a positive BFM "5-1" answer with a
                                // leading minus. Math.Abs below turns such a saved answer back
                                // into the positive stepper value; for example, "-1.5" gives 1.5.
                                if ((m_PreServeyPageViewModel.DicSurveyValue != null && m_PreServeyPageViewModel.DicSurveyValue.ContainsKey ("5")) && m_PreServeyPageViewModel.DicSurveyValue["5"].Equals ("BFM")) {
                                    item.IsSelected = true;

                                    if ((m_PreServeyPageViewModel.DicSurveyValue != null && m_PreServeyPageViewModel.DicSurveyValue.ContainsKey ("5-1")) && !string.IsNullOrEmpty (m_PreServeyPageViewModel.DicSurveyValue["5-1"])) {
                                        float value = 0;
                                        if (float.TryParse (m_PreServeyPageViewModel.DicSurveyValue["5-1"], out value)) {
                                            item.ItemExtValue = Math.Abs (value);
                                        }
                                    }
                                } else {
                                    item.IsSelected = false;
                                }
                            }
                        }
                    }

                    // The goal is attached to question "5-1" and flagged as changed.
                    // SetQuestionListView then copies "5-1"'s goal onto question "5", so the goal
                    // table drawn under it binds to this same object.
                    if (questin5_1 != null) {
                        questin5_1.QuestionGoal = m_PreServeyPageViewModel.QuestionGoal;
                        questin5_1.QuestionGoal.IsChangedGoal = true;
                    }

                    SetQuestionListView ();
                }
            } catch (Exception ex) {
                ServerLog.ServerWriteLog ("Exception", "", ex.ToString (), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Throws away and recreates every question control from PreQuestionListView. Each call
        /// creates new controls and attaches fresh tap and click handlers; the old controls leave
        /// the tree through Children.Clear. It ends by recomputing the complete button state,
        /// writing the "5-1" answer from the goal and removing the overlay.
        /// </summary>
        private void SetQuestionListView () {
            Question.Children.Clear ();
            // The container is bound to the list itself; each group and question layout below gets
            // its own, narrower BindingContext.
            Question.BindingContext = m_PreServeyPageViewModel.PreQuestionListView;

            lblTitle.Text = Survey.survey_title_1;
            lblTitleExplain.Text = Survey.survey_title_2;

            // One header layout per question group, bound to the group model, so the title and
            // comment labels below resolve their bindings against that group.
            foreach (var curPreQuestionnaireModel in m_PreServeyPageViewModel.PreQuestionListView) {
                var headerLayout = new StackLayout {
                    Spacing = 0
                };

                headerLayout.BindingContext = curPreQuestionnaireModel;

                var lblPreQuestionTitle = new Label {
                    TextColor = Color.Black,
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 20,
                    Margin = new Thickness (0, 40, 0, 0)
                };
                lblPreQuestionTitle.SetBinding (Label.TextProperty, "PreQuestionnaireTitle");

                var lblPreQuestionComment = new Label {
                    TextColor = (Color) DefaultResource["COLOR_TEXT_GRAY6"],
                    FontAttributes = FontAttributes.None,
                    FontSize = 14,
                    Margin = new Thickness (0, 8, 0, 0)
                };
                // The comment's text, colour and visibility all come from the group model, so the
                // group can hide or recolour its comment without a rebuild.
                lblPreQuestionComment.SetBinding (Label.TextProperty, "PreQuestionnaireComment");
                lblPreQuestionComment.SetBinding (Label.TextColorProperty, "PreQuestionCommentColor");
                lblPreQuestionComment.SetBinding (VisualElement.IsVisibleProperty, "IsVisiblePreQuestionnaireComment");

                var grpQuestions = new StackLayout {
                    Spacing = 0,
                };

                // A group whose SubQuestions is null shows only its header and an empty questions
                // layout.
                if (curPreQuestionnaireModel.SubQuestions != null) {
                    foreach (var question in curPreQuestionnaireModel.SubQuestions) {
                        // Question "5-1" never gets widgets of its own; its value is edited
                        // through the stepper on the question "5" rows and kept in the dictionary
                        // under "5-1".
                        if (question.QuestionNumber.Equals ("5-1")) {
                            continue;
                        }

                        // Question "5" takes the goal of its sibling "<group>-1" (in group "5"
                        // that is "5-1"), which SetQuestionGoalView has just filled. If no such
                        // sibling exists, the question keeps its own goal.
                        if (question.QuestionNumber.Equals ("5")) {
                            var sub2_1 = FindQuestions (curPreQuestionnaireModel.PreQuestionnaireLargeNumber, curPreQuestionnaireModel.PreQuestionnaireLargeNumber + "-1");
                            if (sub2_1 != null) {
                                question.QuestionGoal = sub2_1.QuestionGoal;
                            }
                        }

                        // Both this layout and grdQuestionlayout bind IsEnabled to
                        // IsQuestionEnabled. Disabling a question, as the "1-1" handling does for
                        // "1-2" and "1-3", therefore greys out its text and blocks taps on its
                        // items.
                        var grpContent = new StackLayout {
                            Spacing = 0,
                        };
                        grpContent.BindingContext = question;
                        grpContent.SetBinding (VisualElement.IsEnabledProperty, "IsQuestionEnabled");

                        var lblQuestionTitle = new Label {
                            TextColor = Color.Black,
                            FontAttributes = FontAttributes.None,
                            FontSize = 20,
                            Margin = new Thickness (0, 40, 0, 0)
                        };
                        lblQuestionTitle.SetBinding (Label.TextProperty, "QuestionTitle");
                        // Visibility of the title is derived from the title text by
                        // PreQuestionnaireIsVisibleConverter.
                        lblQuestionTitle.SetBinding (VisualElement.IsVisibleProperty, new Binding ("QuestionTitle") { Converter = new PreQuestionnaireIsVisibleConverter () });
                        lblQuestionTitle.SetBinding (Label.TextColorProperty, "QuestionTitleColor");

                        var lblQuestionComment = new Label {
                            TextColor = (Color) DefaultResource["COLOR_TEXT_GRAY6"],
                            FontAttributes = FontAttributes.None,
                            FontSize = 14,
                            Margin = new Thickness (0, 8, 0, 0)
                        };
                        lblQuestionComment.SetBinding (Label.TextProperty, "QuestionComment");
                        lblQuestionComment.SetBinding (Label.TextColorProperty, "QuestionCommentColor");
                        lblQuestionComment.SetBinding (VisualElement.IsVisibleProperty, "IsVisibleQuestionComment");

                        // Holds the item rows (and, for PICKER, the goal table) of one question;
                        // it is added under the title only if something was put in it.
                        var grdQuestionlayout = new StackLayout {
                            Spacing = 16,
                            Margin = new Thickness (0, 27, 0, 0)
                        };
                        grdQuestionlayout.BindingContext = question;
                        grdQuestionlayout.SetBinding (VisualElement.IsEnabledProperty, "IsQuestionEnabled");

                        // A "WEEK" question builds no item controls here, so its grdQuestionlayout
                        // stays empty and is never added.
                        if (question.QuestionType.Equals ("WEEK")) {
                        } else if (question.QuestionType.Equals ("MULTIPLE") || question.QuestionType.Equals ("SINGLE") || question.QuestionType.Equals ("PICKER")) {
                            // One row per item for MULTIPLE, SINGLE and PICKER questions; other
                            // types are left with an empty item layout.
                            foreach (var item in question.QuestionItems) {
                                // Two-column row: the item text takes the remaining width and the
                                // value and stepper get PICKER_WIDTH. Only PICKER questions use
                                // this grid; the other types add itemLayout directly.
                                var itemGrid = new Grid {
                                    ColumnSpacing = 0,
                                    ColumnDefinitions = new ColumnDefinitionCollection () {
                                        new ColumnDefinition () {
                                            Width = new GridLength (1, GridUnitType.Star)
                                        },
                                        new ColumnDefinition () {
                                            Width = PICKER_WIDTH
                                        }
                                    }
                                };

                                // The row grid is bound to the question, while itemLayout and
                                // pickerLayout are bound to the item. The tap and stepper handlers
                                // read the item from their own BindingContext.
                                itemGrid.BindingContext = question;

                                // Item Layout To Select
                                var itemLayout = new StackLayout {
                                    Spacing = 12,
                                    Orientation = StackOrientation.Horizontal,
                                    VerticalOptions = LayoutOptions.Center,
                                    BindingContext = item,
                                    BackgroundColor = Color.Transparent
                                };
                                // The tap handler casts the sender to StackLayout and reads the
                                // item from its BindingContext. MULTIPLE questions toggle the
                                // item; SINGLE and PICKER questions use single selection.
                                var tapGestureRecognizer = new TapGestureRecognizer ();
                                itemLayout.GestureRecognizers.Add (tapGestureRecognizer);

                                if (question.QuestionType.Equals ("MULTIPLE")) {
                                    tapGestureRecognizer.Tapped += TapGestureRecognizerSubQuestionMultipleItems_Tapped;
                                } else {
                                    tapGestureRecognizer.Tapped += TapGestureRecognizerSubQuestionSingleItems_Tapped;
                                }

                                // A single 24 x 24 cell in which both state images are stacked,
                                // the later one on top.
                                var radioOn_graphicsView = new Grid {
                                    VerticalOptions = LayoutOptions.Center,
                                    ColumnDefinitions = new ColumnDefinitionCollection {
                                    new ColumnDefinition () {
                                        Width = 24
                                    }
                                    },
                                    RowDefinitions = new RowDefinitionCollection {
                                    new RowDefinition () {
                                        Height = 24
                                    }
                                    }
                                };

                                var imgOn = new Image {
                                    Margin = new Thickness (0, 0, 0, 0),
                                    WidthRequest = 24,
                                    HeightRequest = 24
                                };

                                // imgOff is added after imgOn and is visible only while the item
                                // IsSelected. For each question type, imgOff is given the "On"
                                // picture and imgOn the "Off" picture, so a selected item shows
                                // the "On" picture covering the "Off" one.
                                var imgOff = new Image {
                                    Margin = new Thickness (0, 0, 0, 0),
                                    WidthRequest = 24,
                                    HeightRequest = 24
                                };
                                imgOff.SetBinding (VisualElement.IsVisibleProperty, "IsSelected");

                                // MULTIPLE items use checkbox pictures; SINGLE and PICKER items
                                // use radio-button pictures.
                                if (question.QuestionType.Equals ("MULTIPLE")) {
                                    imgOn.Source = ImageResources.ImageResourceSource ("iccheckbox2Off.png");
                                    imgOff.Source = ImageResources.ImageResourceSource ("iccheckbox2On.png");
                                } else {
                                    imgOn.Source = ImageResources.ImageResourceSource ("icradiobuttonOff.png");
                                    imgOff.Source = ImageResources.ImageResourceSource ("icradiobuttonOn.png");
                                }

                                radioOn_graphicsView.Children.Add (imgOn);
                                radioOn_graphicsView.Children.Add (imgOff);

                                var labelLayout = new StackLayout () {
                                    Padding = 0,
                                    Spacing = 0
                                };
                                // Item caption and explanation colours are bound, so the "1-1"
                                // handling can grey them out by changing the item model.
                                var lblTitle = new Label {
                                    FontAttributes = FontAttributes.None,
                                    FontSize = 16,
                                    Margin = new Thickness (0, 2, 0, 0),
                                    VerticalOptions = LayoutOptions.Center,
                                    HorizontalTextAlignment = TextAlignment.Start,
                                    VerticalTextAlignment = TextAlignment.Start,
                                };
                                lblTitle.SetBinding (Label.TextProperty, "ItemTitle");
                                lblTitle.SetBinding (Label.TextColorProperty, "ItemTitleColor");

                                var lblExplain = new Label {
                                    FontAttributes = FontAttributes.None,
                                    FontSize = 14,
                                    Margin = new Thickness (0, 4, 0, 0),
                                    VerticalOptions = LayoutOptions.Center,
                                    HorizontalTextAlignment = TextAlignment.Start,
                                    VerticalTextAlignment = TextAlignment.Start
                                };
                                lblExplain.SetBinding (Label.TextProperty, "ItemExplain");
                                lblExplain.SetBinding (Label.TextColorProperty, "ItemExplainColor");

                                // Right-aligned strip holding the numeric value and the stepper;
                                // it is bound to the item, so the stepper buttons inherit the item
                                // as their BindingContext.
                                var pickerLayout = new StackLayout () {
                                    Padding = 0,
                                    HeightRequest = 28,
                                    Spacing = 8,
                                    Orientation = StackOrientation.Horizontal,
                                    HorizontalOptions = LayoutOptions.End,
                                    BindingContext = item,
                                    BackgroundColor = Color.Transparent
                                };

                                var pickerValue = new Label {
                                    FontAttributes = FontAttributes.None,
                                    FontSize = 16,
                                    WidthRequest = 100,
                                    Margin = new Thickness (0, 0, 0, 0),
                                    HorizontalTextAlignment = TextAlignment.End,
                                    VerticalTextAlignment = TextAlignment.Center,
                                };
                                // The value text comes from ItemExtValueText, and its colour
                                // follows ItemTitleColor, so a greyed-out item also greys its
                                // number.
                                pickerValue.SetBinding (Label.TextProperty, "ItemExtValueText");
                                pickerValue.SetBinding (Label.TextColorProperty, "ItemTitleColor");

                                // Two equal columns, minus on the left and plus on the right.
                                // IsEnabled is bound to IsSelected, so only the selected item's
                                // stepper reacts.
                                var stepperLayout = new Grid {
                                    Margin = new Thickness (0, 0, 0, 0),
                                    WidthRequest = 160,
                                    HeightRequest = 28,
                                    ColumnSpacing = 0,
                                    RowSpacing = 0,
                                    ColumnDefinitions = new ColumnDefinitionCollection () {
                                        new ColumnDefinition () {
                                        Width = new GridLength (1, GridUnitType.Star)
                                    },
                                        new ColumnDefinition () {
                                        Width = new GridLength (1, GridUnitType.Star)
                                    },

                                    }
                                };
                                // Binding to IsSelected is what stops presses on an unselected
                                // goal item from changing its value.
                                stepperLayout.SetBinding (VisualElement.IsEnabledProperty, "IsSelected");

                                var stepperMinus = new Image {
                                    Margin = new Thickness (0, 0, 0, 0),
                                    WidthRequest = 80,
                                    HeightRequest = 28,
                                    Aspect = Aspect.AspectFit,
                                    Source = ImageResources.ImageResourceSource ("btn_stepper_minus.png"),
                                };

                                var stepperPlus = new Image {
                                    Margin = new Thickness (0, 0, 0, 0),
                                    WidthRequest = 80,
                                    HeightRequest = 28,
                                    Aspect = Aspect.AspectFit,
                                    Source = ImageResources.ImageResourceSource ("btn_stepper_plus.png"),
                                };

                                // The minus and plus buttons are transparent and carry no content;
                                // they sit over the images in the same column and receive the
                                // presses. Their handlers cast BindingContext to
                                // QuestionItemModel, which works because the buttons inherit it
                                // from pickerLayout.
                                var stepperMinusClickButton = new Button {
                                    HorizontalOptions = LayoutOptions.Fill,
                                    VerticalOptions = LayoutOptions.Fill,
                                    BackgroundColor = Color.Transparent,
                                    IsEnabled = true,
                                };
                                stepperMinusClickButton.Clicked += BtnStepperMinus_Clicked;

                                var stepperPlusClickButton = new Button {
                                    HorizontalOptions = LayoutOptions.Fill,
                                    VerticalOptions = LayoutOptions.Fill,
                                    BackgroundColor = Color.Transparent,
                                    IsEnabled = true,
                                };
                                stepperPlusClickButton.Clicked += BtnStepperPlus_Clicked;

                                // Each image and its click button share a column, so the image
                                // shows through the transparent button laid over it.
                                Grid.SetColumn (stepperMinus, 0);
                                Grid.SetColumn (stepperPlus, 1);

                                Grid.SetColumn (stepperMinusClickButton, 0);
                                Grid.SetColumn (stepperPlusClickButton, 1);

                                // The images are added before the buttons so the buttons are later
                                // in the child order and lie on top.
                                stepperLayout.Children.Add (stepperMinus);
                                stepperLayout.Children.Add (stepperPlus);

                                stepperLayout.Children.Add (stepperMinusClickButton);
                                stepperLayout.Children.Add (stepperPlusClickButton);

                                labelLayout.Children.Add (lblTitle);
                                labelLayout.Children.Add (lblExplain);

                                itemLayout.Children.Add (radioOn_graphicsView);
                                itemLayout.Children.Add (labelLayout);

                                // Only PICKER rows get the stepper strip. The item text moves to
                                // column 0 and the strip to column 1 of a 28-high row, with title
                                // and explanation margins zeroed to fit. For other types the
                                // stepper controls built above are never added.
                                if (question.QuestionType.Equals ("PICKER")) {
                                    itemGrid.HeightRequest = 28;

                                    labelLayout.VerticalOptions = LayoutOptions.Center;
                                    lblTitle.BackgroundColor = Color.Transparent;
                                    lblTitle.Margin = new Thickness (0, 0, 0, 0);
                                    lblExplain.Margin = new Thickness (0, 0, 0, 0);

                                    pickerLayout.Children.Add (pickerValue);
                                    pickerLayout.Children.Add (stepperLayout);

                                    itemGrid.Children.Add (itemLayout);
                                    itemGrid.Children.Add (pickerLayout);

                                    Grid.SetColumn (itemLayout, 0);
                                    Grid.SetColumn (pickerLayout, 1);

                                    grdQuestionlayout.Children.Add (itemGrid);
                                } else {
                                    grdQuestionlayout.Children.Add (itemLayout);
                                }
                            }

                            // 추가 질문 항목
                            if (question.QuestionType.Equals ("PICKER")) {
                                // Despite its name, this value sets the width of the first column
                                // in each table row, the column that holds the row caption.
                                var pickerInfoHIeight = 100;
                                var pickerInfoMargin = 12;

                                // Goal table under a PICKER question: five rows, each 28 high, in
                                // a single column. Row 0 holds the headers, then the weight, SMM,
                                // BFM and PBF rows follow. Each row is its own three-column grid,
                                // so the values line up.
                                var grdPickerInfo = new Grid {
                                    Padding = new Thickness (0, 12, 0, 12),
                                    Margin = new Thickness (0, 0, 0, 0),
                                    ColumnSpacing = 0,
                                    RowSpacing = 0,
                                    BackgroundColor = Color.Transparent,
                                };
                                // The shared goal field is replaced by this question's goal and
                                // the table is bound to it. From here on, the stepper and complete
                                // handlers work on this object, and the labels show its
                                // Recent*Text and Goal*Text values.
                                m_QuestionGoal = question.QuestionGoal;
                                grdPickerInfo.BindingContext = m_QuestionGoal;

                                var ItemInfoHeight = 28;
                                grdPickerInfo.ColumnDefinitions = new ColumnDefinitionCollection () {
                                    new ColumnDefinition () {
                                        // Column width is the display width less 32; for example,
                                        // a DisplayWidth of 375 gives a 343-wide table.
                                        Width = ClsInterfaceSettings.getInstance ().DisplayWidth - 32
                                    }
                                };

                                grdPickerInfo.RowDefinitions = new RowDefinitionCollection () {
                                    new RowDefinition () {
                                        Height = ItemInfoHeight
                                    },
                                    new RowDefinition () {
                                        Height = ItemInfoHeight
                                    },
                                    new RowDefinition () {
                                        Height = ItemInfoHeight
                                    },
                                    new RowDefinition () {
                                        Height = ItemInfoHeight
                                    },
                                    new RowDefinition () {
                                        Height = ItemInfoHeight
                                    }
                                };

                                #region Painting Fill
                                // A disabled Button is used as the rounded background (corner
                                // radius 8). Its -12 top and bottom margins cancel the grid's 12
                                // padding so the colour reaches the table's edges. It is added
                                // first so later children draw above it.
                                var fillView = new Button {
                                    Margin = new Thickness (0, -12, 0, -12),
                                    HorizontalOptions = LayoutOptions.Fill,
                                    VerticalOptions = LayoutOptions.Fill,
                                    BackgroundColor = (Color) DefaultResource["COLOR_BACKGROUND_DEFAULT2"],
                                    IsEnabled = false,
                                    CornerRadius = 8
                                };
                                Grid.SetRow (fillView, 0);
                                // Spans every row defined above (five), so the background covers
                                // the whole table.
                                Grid.SetRowSpan (fillView, grdPickerInfo.RowDefinitions.Count);
                                grdPickerInfo.Children.Add (fillView);

                                #endregion

                                #region Painting Header

                                // Header row: the first column (100 wide) is left empty above the
                                // row captions, and the two star columns hold the two column
                                // headings.
                                var grdHeader = new Grid {
                                    Margin = new Thickness (0, 0, 0, 0),
                                    ColumnSpacing = 0,
                                    RowSpacing = 0
                                };

                                grdHeader.ColumnDefinitions = new ColumnDefinitionCollection () {
                                    new ColumnDefinition () {
                                        Width = pickerInfoHIeight
                                    },
                                    new ColumnDefinition () {
                                        Width = new GridLength (1, GridUnitType.Star)
                                    },
                                    new ColumnDefinition () {
                                        Width = new GridLength (1, GridUnitType.Star)
                                    },
                                };

                                grdHeader.RowDefinitions = new RowDefinitionCollection () {
                                     new RowDefinition () {
                                        // Every inner row grid is 22 high (28 - 6), slightly
                                        // shorter than the outer row it sits in.
                                        Height = ItemInfoHeight - 6
                                    },
                                };

                                var labelHeader = new Label {
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 16,
                                    Margin = new Thickness (0, 0, 0, 0),
                                    HorizontalTextAlignment = TextAlignment.Center,
                                    VerticalTextAlignment = TextAlignment.Center,
                                    TextColor = (Color) DefaultResource["COLOR_TEXT_BLACK2"],
                                    Text = AppResources.challenge_main_challengeinbody_19
                                };

                                // The second heading uses the red colour that the goal values
                                // below it also use.
                                var labelHeader2 = new Label {
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = 16,
                                    Margin = new Thickness (0, 0, 0, 0),
                                    HorizontalTextAlignment = TextAlignment.Center,
                                    VerticalTextAlignment = TextAlignment.Center,
                                    TextColor = (Color) DefaultResource["COLOR_TEXT_RED"],
                                    Text = AppResources.challenge_main_challengeinbody_11
                                };

                                Grid.SetColumn (labelHeader, 1);
                                Grid.SetColumn (labelHeader2, 2);

                                grdHeader.Children.Add (labelHeader);
                                grdHeader.Children.Add (labelHeader2);

                                Grid.SetRow (grdHeader, 0);
                                grdPickerInfo.Children.Add (grdHeader);

                                #endregion

                                #region Painting Weight

                                // Weight row: caption in column 0, recent value in column 1, goal
                                // value in column 2. The arrow image also sits in column 2,
                                // start-aligned with a -8 left margin, so it appears just left of
                                // the goal number.
                                var grdInfoWeight = new Grid {
                                    Margin = new Thickness (0, 0, 0, 0),
                                    ColumnSpacing = 0,
                                    RowSpacing = 0
                                };

                                grdInfoWeight.ColumnDefinitions = new ColumnDefinitionCollection () {
                                    new ColumnDefinition () {
                                        Width = pickerInfoHIeight
                                    },
                                    new ColumnDefinition () {
                                        Width = new GridLength (1, GridUnitType.Star)
                                    },
                                    new ColumnDefinition () {
                                        Width = new GridLength (1, GridUnitType.Star)
                                    }
                                };

                                grdInfoWeight.RowDefinitions = new RowDefinitionCollection () {
                                     new RowDefinition () {
                                        Height = ItemInfoHeight - 6
                                    },
                                };

                                var labelWT = new Label {
                                    FontAttributes = FontAttributes.None,
                                    FontSize = 16,
                                    Margin = new Thickness (pickerInfoMargin, 0, 0, 0),
                                    HorizontalTextAlignment = TextAlignment.Center,
                                    VerticalTextAlignment = TextAlignment.Center,
                                    TextColor = (Color) DefaultResource["COLOR_TEXT_BLACK2"],
                                    Text = AppResources.challenge_main_entrychallengepage_22
                                };

                                var lblWTRecent = new Label {
                                    FontAttributes = FontAttributes.None,
                                    FontSize = 16,
                                    Margin = new Thickness (0, 0, 0, 0),
                                    HorizontalTextAlignment = TextAlignment.Center,
                                    VerticalTextAlignment = TextAlignment.Center,
                                    TextColor = (Color) DefaultResource["COLOR_TEXT_BLACK2"],
                                };
                                lblWTRecent.SetBinding (Label.TextProperty, "RecentWTText");

                                var lblWTGoal = new Label {
                                    FontAttributes = FontAttributes.None,
                                    FontSize = 16,
                                    Margin = new Thickness (0, 0, 0, 0),
                                    HorizontalTextAlignment = TextAlignment.Center,
                                    VerticalTextAlignment = TextAlignment.Center,
                                    TextColor = (Color) DefaultResource["COLOR_TEXT_RED"],
                                };
                                // The goal value is bound to GoalWTText on the goal the table is
                                // bound to, so it updates when that goal object changes.
                                lblWTGoal.SetBinding (Label.TextProperty, "GoalWTText");

                                var imgWtArrow = new Image {
                                    Margin = new Thickness (-8, 0, 0, 0),
                                    WidthRequest = 16,
                                    HeightRequest = 16,
                                    VerticalOptions = LayoutOptions.Center,
                                    HorizontalOptions = LayoutOptions.Start,
                                    Source = ImageResources.ImageResourceSource ("icChangeArrow.png")
                                };


                                Grid.SetColumn (labelWT, 0);
                                Grid.SetColumn (lblWTRecent, 1);
                                Grid.SetColumn (lblWTGoal, 2);
                                Grid.SetColumn (imgWtArrow, 2);

                                grdInfoWeight.Children.Add (labelWT);
                                grdInfoWeight.Children.Add (lblWTRecent);
                                grdInfoWeight.Children.Add (lblWTGoal);
                                grdInfoWeight.Children.Add (imgWtArrow);

                                Grid.SetRow (grdInfoWeight, 1);
                                grdPickerInfo.Children.Add (grdInfoWeight);

                                #endregion

                                #region Painting SMM

                                // SMM row, built like the weight row and placed in outer row 2; it
                                // shows RecentSMMText and GoalSMMText.
                                var grdSmm = new Grid {
                                    Margin = new Thickness (0, 0, 0, 0),
                                    ColumnSpacing = 0,
                                    RowSpacing = 0
                                };

                                grdSmm.ColumnDefinitions = new ColumnDefinitionCollection () {
                                    new ColumnDefinition () {
                                        Width = pickerInfoHIeight
                                    },
                                    new ColumnDefinition () {
                                        Width = new GridLength (1, GridUnitType.Star)
                                    },
                                    new ColumnDefinition () {
                                        Width = new GridLength (1, GridUnitType.Star)
                                    },
                                };

                                grdSmm.RowDefinitions = new RowDefinitionCollection () {
                                     new RowDefinition () {
                                        Height = ItemInfoHeight - 6
                                    },
                                };

                                var labelSmm = new Label {
                                    FontAttributes = FontAttributes.None,
                                    FontSize = 16,
                                    Margin = new Thickness (pickerInfoMargin, 0, 0, 0),
                                    HorizontalTextAlignment = TextAlignment.Center,
                                    VerticalTextAlignment = TextAlignment.Center,
                                    TextColor = (Color) DefaultResource["COLOR_TEXT_BLACK2"],
                                    Text = AppResources.challenge_main_entrychallengepage_23,
                                };

                                var lblSmmRecen = new Label {
                                    FontAttributes = FontAttributes.None,
                                    FontSize = 16,
                                    Margin = new Thickness (0, 0, 0, 0),
                                    HorizontalTextAlignment = TextAlignment.Center,
                                    VerticalTextAlignment = TextAlignment.Center,
                                    TextColor = (Color) DefaultResource["COLOR_TEXT_BLACK2"]
                                };
                                lblSmmRecen.SetBinding (Label.TextProperty, "RecentSMMText");

                                var lblSmmGoal = new Label {
                                    FontAttributes = FontAttributes.None,
                                    FontSize = 16,
                                    Margin = new Thickness (0, 0, 0, 0),
                                    HorizontalTextAlignment = TextAlignment.Center,
                                    VerticalTextAlignment = TextAlignment.Center,
                                    TextColor = (Color) DefaultResource["COLOR_TEXT_RED"]
                                };
                                lblSmmGoal.SetBinding (Label.TextProperty, "GoalSMMText");


                                var imgSmmArrow = new Image {
                                    Margin = new Thickness (-8, 0, 0, 0),
                                    WidthRequest = 16,
                                    HeightRequest = 16,
                                    VerticalOptions = LayoutOptions.Center,
                                    HorizontalOptions = LayoutOptions.Start,
                                    Source = ImageResources.ImageResourceSource ("icChangeArrow.png")
                                };

                                Grid.SetColumn (labelSmm, 0);
                                Grid.SetColumn (lblSmmRecen, 1);
                                Grid.SetColumn (lblSmmGoal, 2);
                                Grid.SetColumn (imgSmmArrow, 2);

                                grdSmm.Children.Add (labelSmm);
                                grdSmm.Children.Add (lblSmmRecen);
                                grdSmm.Children.Add (lblSmmGoal);
                                grdSmm.Children.Add (imgSmmArrow);

                                Grid.SetRow (grdSmm, 2);
                                grdPickerInfo.Children.Add (grdSmm);

                                #endregion

                                #region Painting BFM

                                // BFM row, built like the weight row and placed in outer row 3; it
                                // shows RecentBFMText and GoalBFMText.
                                var grdBfm = new Grid {
                                    Margin = new Thickness (0, 0, 0, 0),
                                    ColumnSpacing = 0,
                                    RowSpacing = 0
                                };

                                grdBfm.ColumnDefinitions = new ColumnDefinitionCollection () {
                                    new ColumnDefinition () {
                                        Width = pickerInfoHIeight
                                    },
                                    new ColumnDefinition () {
                                        Width = new GridLength (1, GridUnitType.Star)
                                    },
                                    new ColumnDefinition () {
                                        Width = new GridLength (1, GridUnitType.Star)
                                    },
                                };

                                grdBfm.RowDefinitions = new RowDefinitionCollection () {
                                     new RowDefinition () {
                                        Height = ItemInfoHeight - 6
                                    },
                                };

                                var labelBfm = new Label {
                                    FontAttributes = FontAttributes.None,
                                    FontSize = 16,
                                    Margin = new Thickness (pickerInfoMargin, 0, 0, 0),
                                    HorizontalTextAlignment = TextAlignment.Center,
                                    VerticalTextAlignment = TextAlignment.Center,
                                    TextColor = (Color) DefaultResource["COLOR_TEXT_BLACK2"],
                                    Text = AppResources.challenge_main_entrychallengepage_24
                                };

                                var lblBfmRecent = new Label {
                                    FontAttributes = FontAttributes.None,
                                    FontSize = 16,
                                    Margin = new Thickness (0, 0, 0, 0),
                                    HorizontalTextAlignment = TextAlignment.Center,
                                    VerticalTextAlignment = TextAlignment.Center,
                                    TextColor = (Color) DefaultResource["COLOR_TEXT_BLACK2"],
                                };
                                lblBfmRecent.SetBinding (Label.TextProperty, "RecentBFMText");

                                var lblBfmGoal = new Label {
                                    FontAttributes = FontAttributes.None,
                                    FontSize = 16,
                                    Margin = new Thickness (0, 0, 0, 0),
                                    HorizontalTextAlignment = TextAlignment.Center,
                                    VerticalTextAlignment = TextAlignment.Center,
                                    TextColor = (Color) DefaultResource["COLOR_TEXT_RED"],
                                };
                                lblBfmGoal.SetBinding (Label.TextProperty, "GoalBFMText");

                                var imgBfmArrow = new Image {
                                    Margin = new Thickness (-8, 0, 0, 0),
                                    WidthRequest = 16,
                                    HeightRequest = 16,
                                    VerticalOptions = LayoutOptions.Center,
                                    HorizontalOptions = LayoutOptions.Start,
                                    Source = ImageResources.ImageResourceSource ("icChangeArrow.png")
                                };

                                Grid.SetColumn (labelBfm, 0);
                                Grid.SetColumn (lblBfmRecent, 1);
                                Grid.SetColumn (lblBfmGoal, 2);
                                Grid.SetColumn (imgBfmArrow, 2);

                                grdBfm.Children.Add (labelBfm);
                                grdBfm.Children.Add (lblBfmRecent);
                                grdBfm.Children.Add (lblBfmGoal);
                                grdBfm.Children.Add (imgBfmArrow);

                                Grid.SetRow (grdBfm, 3);
                                grdPickerInfo.Children.Add (grdBfm);

                                #endregion

                                #region Painting PBF

                                // PBF row, built like the weight row and placed in outer row 4; it
                                // shows RecentPBFText and GoalPBFText.
                                var grdPbf = new Grid {
                                    Margin = new Thickness (0, 0, 0, 0),
                                    ColumnSpacing = 0,
                                    RowSpacing = 0
                                };

                                grdPbf.ColumnDefinitions = new ColumnDefinitionCollection () {
                                    new ColumnDefinition () {
                                        Width = pickerInfoHIeight
                                    },
                                    new ColumnDefinition () {
                                        Width = new GridLength (1, GridUnitType.Star)
                                    },
                                    new ColumnDefinition () {
                                        Width = new GridLength (1, GridUnitType.Star)
                                    },
                                };

                                grdPbf.RowDefinitions = new RowDefinitionCollection () {
                                     new RowDefinition () {
                                        Height = ItemInfoHeight - 6
                                    },
                                };

                                var labelPbf = new Label {
                                    FontAttributes = FontAttributes.None,
                                    FontSize = 16,
                                    Margin = new Thickness (pickerInfoMargin, 0, 0, 0),
                                    HorizontalTextAlignment = TextAlignment.Center,
                                    VerticalTextAlignment = TextAlignment.Center,
                                    TextColor = (Color) DefaultResource["COLOR_TEXT_BLACK2"],
                                    Text = AppResources.challenge_main_entrychallengepage_32
                                };

                                var lblPbfRecent = new Label {
                                    FontAttributes = FontAttributes.None,
                                    FontSize = 16,
                                    Margin = new Thickness (0, 0, 0, 0),
                                    HorizontalTextAlignment = TextAlignment.Center,
                                    VerticalTextAlignment = TextAlignment.Center,
                                    TextColor = (Color) DefaultResource["COLOR_TEXT_BLACK2"],
                                };
                                lblPbfRecent.SetBinding (Label.TextProperty, "RecentPBFText");

                                var lblPbfGoal = new Label {
                                    FontAttributes = FontAttributes.None,
                                    FontSize = 16,
                                    Margin = new Thickness (0, 0, 0, 0),
                                    HorizontalTextAlignment = TextAlignment.Center,
                                    VerticalTextAlignment = TextAlignment.Center,
                                    TextColor = (Color) DefaultResource["COLOR_TEXT_RED"],
                                };
                                lblPbfGoal.SetBinding (Label.TextProperty, "GoalPBFText");

                                var imgPbfArrow = new Image {
                                    Margin = new Thickness (-8, 0, 0, 0),
                                    WidthRequest = 16,
                                    HeightRequest = 16,
                                    VerticalOptions = LayoutOptions.Center,
                                    HorizontalOptions = LayoutOptions.Start,
                                    Source = ImageResources.ImageResourceSource ("icChangeArrow.png")
                                };

                                Grid.SetColumn (labelPbf, 0);
                                Grid.SetColumn (lblPbfRecent, 1);
                                Grid.SetColumn (lblPbfGoal, 2);
                                Grid.SetColumn (imgPbfArrow, 2);

                                grdPbf.Children.Add (labelPbf);
                                grdPbf.Children.Add (lblPbfRecent);
                                grdPbf.Children.Add (lblPbfGoal);
                                grdPbf.Children.Add (imgPbfArrow);

                                Grid.SetRow (grdPbf, 4);
                                grdPickerInfo.Children.Add (grdPbf);

                                #endregion

                                // The table is appended after the item rows of the PICKER
                                // question, so it appears below the stepper rows.
                                grdQuestionlayout.Children.Add (grdPickerInfo);
                            }
                        }

                        // Title and comment always go in; the item layout is added only when it
                        // has children, so "WEEK" questions and types with no items show text
                        // only.
                        grpContent.Children.Add (lblQuestionTitle);
                        grpContent.Children.Add (lblQuestionComment);

                        grpQuestions.Children.Add (grpContent);
                        if ((grdQuestionlayout != null) && grdQuestionlayout.Children.Count > 0) {
                            grpQuestions.Children.Add (grdQuestionlayout);
                        }
                    }
                }

                headerLayout.Children.Add (lblPreQuestionTitle);
                headerLayout.Children.Add (lblPreQuestionComment);
                headerLayout.Children.Add (grpQuestions);

                Question.Children.Add (headerLayout);
            }

            // After the rebuild, the "5-1" answer is rewritten from the goal: GoalValue formatted
            // with "#0.0" (for example, 3.5 gives "3.5" and 12 gives "12.0"), or null when
            // GoalValue has no value. This happens only when "5-1" is a key and the view model has
            // a goal.
            if (m_PreServeyPageViewModel.DicSurveyValue.ContainsKey ("5-1") && m_PreServeyPageViewModel.QuestionGoal != null) {
                m_PreServeyPageViewModel.DicSurveyValue["5-1"] = (m_PreServeyPageViewModel.QuestionGoal.GoalValue.HasValue) ? m_PreServeyPageViewModel.QuestionGoal.GoalValue.Value.ToString ("#0.0") : null;
            }

            // Completion scan; the same rules are repeated in both tap handlers. "1-2" and "1-3"
            // are skipped while the "1-1" answer is "8", and "5-1" is never checked. "3" must hold
            // at least two comma-separated values: "2,4" passes, while "2" and "" fail because
            // Split gives one element. Every other key fails when empty, null or "-1".
            var isNulltICReasonNumber12 = false;
            foreach (var key in m_PreServeyPageViewModel.DicSurveyValue.Keys) {
                if (key.Equals ("1-2") || key.Equals ("1-3")) {
                    if (m_PreServeyPageViewModel.DicSurveyValue["1-1"].Equals ("8")) {
                        continue;
                    }
                }

                if (key.Equals ("5-1")) {
                    continue;
                } else if (key.Equals ("3")) {
                    if (m_PreServeyPageViewModel.DicSurveyValue[key].Split (',').Length < 2) {
                        isNulltICReasonNumber12 = true;
                    }
                } else if (string.IsNullOrEmpty (m_PreServeyPageViewModel.DicSurveyValue[key]) || m_PreServeyPageViewModel.DicSurveyValue[key].Equals ("-1")) {
                    isNulltICReasonNumber12 = true;
                }
            }

            // The complete button and its cover always take the same enabled state, so the cover
            // cannot accept taps while the button is disabled.
            if (isNulltICReasonNumber12) {
                btnComplete.IsEnabled = false;
                btnCompleteCover.IsEnabled = btnComplete.IsEnabled;
            } else {
                btnComplete.IsEnabled = true;
                btnCompleteCover.IsEnabled = btnComplete.IsEnabled;
            }

            // The bottom bar is shown for the first time here, and the overlay from the
            // constructor or from a goal request is removed.
            gridBottom.IsVisible = true;
            overlay.IsVisible = false;
        }

        /// <summary>
        /// The back button only raises evtClose; the subscriber decides how the page is closed.
        /// </summary>
        private void BackButton_Clicked (object sender, EventArgs e) {
            evtClose?.Invoke (sender, e);
        }

        /// <summary>
        /// Lowers the selected goal item's value by 0.5 and, at most once per second, asks the view
        /// model for a recalculated goal. Presses at or below 0 are ignored; for example, 1.0 goes
        /// to 0.5 and then 0.0, after which further presses do nothing. Exceptions are logged and
        /// swallowed.
        /// </summary>
        private void BtnStepperMinus_Clicked (object sender, EventArgs e) {
            try {
                var selectButton = ((Button) sender);
                if (selectButton == null) {
                    return;
                }

                var questionSelctedItemModel = ((QuestionItemModel) selectButton.BindingContext);
                if (questionSelctedItemModel == null) {
                    return;
                }

                //최저수치
                if ((questionSelctedItemModel.ItemExtValue <= 0)) {
                    return;
                }

                //의미는 없지만 0.5단위로 증가/감소 되도록 셋팅
                questionSelctedItemModel.ItemExtValue -= 0.5f;
                // GoalValue is updated on every press, even while a timer is pending, so the
                // request sent when the timer fires uses the latest value.
                m_QuestionGoal.GoalValue = questionSelctedItemModel.ItemExtValue;

                // Only the first press of a burst writes the "5-1" answer and starts the timer.
                // For example, three quick presses from 2.0 write "1.5", send one request with
                // 0.5, and leave the dictionary at "1.5" until a later rebuild rewrites it from
                // GoalValue.
                if (!m_bIsStepperChanged) {
                    m_bIsStepperChanged = true;

                    if (m_PreServeyPageViewModel.DicSurveyValue.ContainsKey ("5-1")) {
                        m_PreServeyPageViewModel.DicSurveyValue["5-1"] = questionSelctedItemModel.ItemExtValue.ToString ("#0.0");
                    }

                    // One-shot timer, since the callback returns false. After one second it marks
                    // the goal as changed, shows the overlay and requests a new goal with the
                    // goal's Week, GoalCode, GoalValue and LogCode.
                    Device.StartTimer (TimeSpan.FromSeconds (1), () => {
                        m_QuestionGoal.IsChangedGoal = true;

                        if (m_QuestionGoal != null) {
                            overlay.IsVisible = true;
                            m_PreServeyPageViewModel.CallGetGoalSurvey (m_QuestionGoal.Week, m_QuestionGoal.GoalCode, m_QuestionGoal.GoalValue, m_QuestionGoal.LogCode);
                        }
                        // Clearing the flag lets the next press start a new one-second window.
                        m_bIsStepperChanged = false;
                        return false;
                    });
                }

            } catch (Exception ex) {
                ServerLog.ServerWriteLog ("Exception", "", ex.ToString (), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Raises the selected goal item's value by 0.5 and sends the same debounced goal request
        /// as the minus button. It is async only because the limit alert is awaited. At or above
        /// ItemExtMaxValue, the ceiling set from SMM_MAX or BFM_MAX, it shows the alert and changes
        /// nothing; for example, with a maximum of 3.0 and a value of 3.0 the press only shows the
        /// message.
        /// </summary>
        private async void BtnStepperPlus_Clicked (object sender, EventArgs e) {
            try {
                var selectButton = ((Button) sender);
                if (selectButton == null) {
                    return;
                }

                var questionSelctedItemModel = ((QuestionItemModel) selectButton.BindingContext);
                if (questionSelctedItemModel == null) {
                    return;
                }

                //최대수치
                if ((questionSelctedItemModel.ItemExtValue >= questionSelctedItemModel.ItemExtMaxValue)) {
                    await DisplayAlert (AppResources.common_string_11, AppResources.challenge_main_challengeinbody_20, AppResources.common_string_1);
                    return;
                }

                //의미는 없지만 0.5단위로 증가/감소 되도록 셋팅
                questionSelctedItemModel.ItemExtValue += 0.5f;
                // As with minus, the goal value follows every press while the dictionary and the
                // request are updated once per one-second burst.
                m_QuestionGoal.GoalValue = questionSelctedItemModel.ItemExtValue;

                if (!m_bIsStepperChanged) {
                    m_bIsStepperChanged = true;

                    if (m_PreServeyPageViewModel.DicSurveyValue.ContainsKey ("5-1")) {
                        m_PreServeyPageViewModel.DicSurveyValue["5-1"] = questionSelctedItemModel.ItemExtValue.ToString ("#0.0");
                    }

                    // Same one-shot, one-second request as the minus button; the shared flag means
                    // a mixed burst of plus and minus presses also yields one request.
                    Device.StartTimer (TimeSpan.FromSeconds (1), () => {
                        m_QuestionGoal.IsChangedGoal = true;

                        if (m_QuestionGoal != null) {
                            overlay.IsVisible = true;
                            m_PreServeyPageViewModel.CallGetGoalSurvey (m_QuestionGoal.Week, m_QuestionGoal.GoalCode, m_QuestionGoal.GoalValue, m_QuestionGoal.LogCode);
                        }

                        m_bIsStepperChanged = false;
                        return false;
                    });
                }
            } catch (Exception ex) {
                ServerLog.ServerWriteLog ("Exception", "", ex.ToString (), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Single-choice tap: marks the tapped item and clears the others in its question, then
        /// stores the item's ItemValue under the question number. It then applies the follow-up
        /// rules for questions "4", "5", "1-1" and "1-2" and finally recomputes the complete button
        /// state.
        /// </summary>
        private void TapGestureRecognizerSubQuestionSingleItems_Tapped (object sender, EventArgs e) {
            var targetStackLayout = (StackLayout) sender;
            if (targetStackLayout == null) {
                return;
            }

            var selectedSubQuestionItem = (QuestionItemModel) targetStackLayout.BindingContext;
            if (selectedSubQuestionItem == null) {
                return;
            }

            // The owning question is found from the item's own GroupNumber and QuestionNumber, so
            // every item model must carry both.
            var tempQuestionModel = FindQuestions (selectedSubQuestionItem.GroupNumber, selectedSubQuestionItem.QuestionNumber);

            // Selection is decided by comparing ItemValue, so every item whose ItemValue equals
            // the tapped one is marked, and the answer is that value.
            foreach (var tempItem in tempQuestionModel.QuestionItems) {
                if (tempItem.ItemValue.Equals (selectedSubQuestionItem.ItemValue)) {
                    tempItem.IsSelected = true;
                    m_PreServeyPageViewModel.DicSurveyValue[tempQuestionModel.QuestionNumber] = selectedSubQuestionItem.ItemValue;
                } else {
                    tempItem.IsSelected = false;
                }
            }

            // Question "4" stores the tapped value as the goal's Week. If an item of question "5"
            // is already selected, it requests a new goal and writes "5-1" from that item's
            // ItemExtValue; if none is selected, only Week is stored.
            if (selectedSubQuestionItem.QuestionNumber.Equals ("4")) {
                var question5 = FindQuestions ("5", "5");
                // An empty goal is created so the chosen week is kept even before any PICKER table
                // has supplied one.
                if (m_QuestionGoal == null) {
                    m_QuestionGoal = new QuestionGoalModel ();
                }
                m_QuestionGoal.Week = selectedSubQuestionItem.ItemValue;

                foreach (var item in question5.QuestionItems) {
                    if (item.IsSelected == true) {
                        m_QuestionGoal.IsChangedGoal = true;
                        if (m_QuestionGoal != null) {
                            overlay.IsVisible = true;
                            m_PreServeyPageViewModel.CallGetGoalSurvey (m_QuestionGoal.Week, m_QuestionGoal.GoalCode, m_QuestionGoal.GoalValue, m_QuestionGoal.LogCode);
                        }

                        if (m_PreServeyPageViewModel.DicSurveyValue.ContainsKey ("5-1")) {
                            m_PreServeyPageViewModel.DicSurveyValue["5-1"] = item.ItemExtValue.ToString ("#0.0");
                        }
                        break;
                    }
                }
            }

            // Question "5" takes the first selected item of question "5" and sets GoalCode to its
            // ItemValue and GoalValue to its ItemExtValue. For example, with SMM at 2.5 selected,
            // GoalCode becomes "SMM" and GoalValue 2.5. It then requests a new goal and writes
            // "2.5" to "5-1".
            if (selectedSubQuestionItem.QuestionNumber.Equals ("5")) {
                var question5 = FindQuestions ("5", "5");
                if (m_QuestionGoal == null) {
                    m_QuestionGoal = new QuestionGoalModel ();
                }

                foreach (var item in question5.QuestionItems) {
                    if (item.IsSelected == true) {
                        m_QuestionGoal.IsChangedGoal = true;
                        m_QuestionGoal.GoalCode = item.ItemValue;
                        m_QuestionGoal.GoalValue = item.ItemExtValue;

                        if (m_QuestionGoal != null) {
                            overlay.IsVisible = true;
                            m_PreServeyPageViewModel.CallGetGoalSurvey (m_QuestionGoal.Week, m_QuestionGoal.GoalCode, m_QuestionGoal.GoalValue, m_QuestionGoal.LogCode);
                        }

                        if (m_PreServeyPageViewModel.DicSurveyValue.ContainsKey ("5-1")) {
                            m_PreServeyPageViewModel.DicSurveyValue["5-1"] = item.ItemExtValue.ToString ("#0.0");
                        }
                        break;
                    }
                }
            }

            // Question "1-1" controls "1-2" and "1-3". With the answer "8", both are greyed out,
            // their items deselected, the questions disabled and their answers set to "". The
            // completion scan skips both while "1-1" is "8", so those empty answers do not block
            // completion. Any other answer re-enables them and restores their normal colours
            // without touching their selections.
            if (selectedSubQuestionItem.QuestionNumber.Equals ("1-1")) {
                var tempQuestion = FindQuestions (selectedSubQuestionItem.GroupNumber, "1-2");
                // "1-2" is enabled first and disabled again only in the "8" branch below.
                tempQuestion.IsQuestionEnabled = true;

                if (selectedSubQuestionItem.ItemValue.Equals ("8")) {
                    // setting 1-2
                    tempQuestion = FindQuestions (selectedSubQuestionItem.GroupNumber, "1-2");
                    tempQuestion.QuestionCommentColor = Color.White;
                    tempQuestion.QuestionTitleColor = (Color) DefaultResource["COLOR_TEXT_GRAY2"];
                    foreach (var tempItem in tempQuestion.QuestionItems) {
                        tempItem.ItemTitleColor = (Color) DefaultResource["COLOR_TEXT_GRAY2"];
                        tempItem.ItemExplainColor = (Color) DefaultResource["COLOR_TEXT_GRAY2"];
                        tempItem.IsSelected = false;
                    }

                    tempQuestion.IsQuestionEnabled = false;
                    m_PreServeyPageViewModel.DicSurveyValue[tempQuestion.QuestionNumber] = "";

                    // setting 1-3
                    tempQuestion = FindQuestions (selectedSubQuestionItem.GroupNumber, "1-3");
                    tempQuestion.QuestionCommentColor = Color.White;
                    tempQuestion.QuestionTitleColor = (Color) DefaultResource["COLOR_TEXT_GRAY2"];
                    foreach (var tempItem in tempQuestion.QuestionItems) {
                        tempItem.ItemTitleColor = (Color) DefaultResource["COLOR_TEXT_GRAY2"];
                        tempItem.ItemExplainColor = (Color) DefaultResource["COLOR_TEXT_GRAY2"];
                        tempItem.IsSelected = false;
                    }

                    tempQuestion.IsQuestionEnabled = false;
                    m_PreServeyPageViewModel.DicSurveyValue[tempQuestion.QuestionNumber] = "";
                } else {
                    //1-2
                    tempQuestion = FindQuestions (selectedSubQuestionItem.GroupNumber, "1-2");
                    tempQuestion.IsQuestionEnabled = true;
                    tempQuestion.QuestionCommentColor = Color.White;
                    tempQuestion.QuestionTitleColor = Color.Black;
                    foreach (var tempItem in tempQuestion.QuestionItems) {
                        tempItem.ItemTitleColor = Color.Black;
                        tempItem.ItemExplainColor = (Color) DefaultResource["COLOR_TEXT_GRAY6"];
                    }

                    //1-3
                    tempQuestion = FindQuestions (selectedSubQuestionItem.GroupNumber, "1-3");
                    tempQuestion.IsQuestionEnabled = true;
                    tempQuestion.QuestionCommentColor = Color.White;
                    tempQuestion.QuestionTitleColor = Color.Black;
                    foreach (var tempItem in tempQuestion.QuestionItems) {
                        tempItem.ItemTitleColor = Color.Black;
                        tempItem.ItemExplainColor = (Color) DefaultResource["COLOR_TEXT_GRAY6"];
                    }
                }

                // Comment highlight rule: when "1-1" is "6" or "7", the "1-2" comment takes the
                // RGB colour 255,87,34. If item "1" of "1-2" is also selected, the "1-3" comment
                // takes that colour too and "1-3" is enabled. In every other case both comments
                // are set to white.
                tempQuestion = FindQuestions (selectedSubQuestionItem.GroupNumber, "1-2");
                {
                    bool ischk = false;
                    if (selectedSubQuestionItem.ItemValue.Equals ("6") || selectedSubQuestionItem.ItemValue.Equals ("7")) {
                        tempQuestion.QuestionCommentColor = Color.FromRgb (255, 87, 34);
                        foreach (var item in tempQuestion.QuestionItems) {
                            if (item.ItemValue.Equals ("1") && item.IsSelected) {
                                ischk = true;
                                break;
                            }
                        }
                    } else {
                        tempQuestion.QuestionCommentColor = Color.White;
                    }

                    tempQuestion = FindQuestions (selectedSubQuestionItem.GroupNumber, "1-3");
                    if (ischk) {
                        tempQuestion.QuestionCommentColor = Color.FromRgb (255, 87, 34);
                        tempQuestion.IsQuestionEnabled = true;
                    } else {
                        tempQuestion.QuestionCommentColor = Color.White;
                    }
                }
            }

            // A tap on "1-2" re-evaluates the "1-3" comment. The comment is highlighted only when
            // the tapped item is "1" and "1-1" has "6" or "7" selected; otherwise it is white.
            // "1-3" is enabled on every "1-2" tap.
            if (selectedSubQuestionItem.QuestionNumber.Equals ("1-2")) {

                var tempQuestionModel1_1 = FindQuestions (selectedSubQuestionItem.GroupNumber, "1-1");
                bool isHaveItem = false;
                foreach (var tempItem in tempQuestionModel1_1.QuestionItems) {
                    if ((tempItem.ItemValue.Equals ("6") && tempItem.IsSelected == true) || (tempItem.ItemValue.Equals ("7") && tempItem.IsSelected == true)) {
                        isHaveItem = true;
                        break;
                    }
                }

                var tempQuestionModel1_3 = FindQuestions (selectedSubQuestionItem.GroupNumber, "1-3");
                tempQuestionModel1_3.IsQuestionEnabled = true;
                if ((selectedSubQuestionItem.ItemValue.Equals ("1") && selectedSubQuestionItem.IsSelected == true) && isHaveItem) {
                    tempQuestionModel1_3.QuestionCommentColor = Color.FromRgb (255, 87, 34);
                } else {
                    tempQuestionModel1_3.QuestionCommentColor = Color.White;
                }
            }

            // Same completion scan as at the end of SetQuestionListView.
            bool isNulltICReasonNumber2 = false;
            foreach (var key in m_PreServeyPageViewModel.DicSurveyValue.Keys) {
                if (key.Equals ("1-2") || key.Equals ("1-3")) {
                    if (m_PreServeyPageViewModel.DicSurveyValue["1-1"].Equals ("8")) {
                        continue;
                    }
                }

                if (key.Equals ("5-1")) {
                    continue;
                } else if (key.Equals ("3")) {
                    if (m_PreServeyPageViewModel.DicSurveyValue[key].Split (',').Length < 2) {
                        isNulltICReasonNumber2 = true;
                    }
                } else if (string.IsNullOrEmpty (m_PreServeyPageViewModel.DicSurveyValue[key]) || m_PreServeyPageViewModel.DicSurveyValue[key].Equals ("-1")) {
                    isNulltICReasonNumber2 = true;
                }
            }

            if (isNulltICReasonNumber2) {
                btnComplete.IsEnabled = false;
                btnCompleteCover.IsEnabled = btnComplete.IsEnabled;
            } else {
                btnComplete.IsEnabled = true;
                btnCompleteCover.IsEnabled = btnComplete.IsEnabled;
            }
        }

        /// <summary>
        /// Returns the first question with the given number inside the first group with the given
        /// group number, or null. The search stops after the first matching group, so a later group
        /// with the same number is never searched.
        /// </summary>
        private QuestionModel FindQuestions (string strGroupNumber, string strQuestionNumber) {
            foreach (var preSurveyModel in m_PreServeyPageViewModel.PreQuestionListView) {
                if (preSurveyModel.PreQuestionnaireLargeNumber.Equals (strGroupNumber)) {
                    foreach (var question in preSurveyModel.SubQuestions) {
                        if (question.QuestionNumber.Equals (strQuestionNumber)) {
                            return question;
                        }
                    }
                    break;
                }
            }
            return null;
        }

        /// <summary>
        /// Multiple-choice tap: toggles the item, then rebuilds the answer as the question's
        /// selected values joined by commas in item order. For example, items "1", "2" and "3" with
        /// 1 and 3 selected give "1,3", and no selection gives "". The answer is written only if
        /// the question number is already a dictionary key. The complete button state is then
        /// recomputed.
        /// </summary>
        private void TapGestureRecognizerSubQuestionMultipleItems_Tapped (object sender, EventArgs e) {
            var targetStackLayout = (StackLayout) sender;
            if (targetStackLayout == null) {
                return;
            }

            var selectedSubQuestionItem = (QuestionItemModel) targetStackLayout.BindingContext;
            if (selectedSubQuestionItem == null) {
                return;
            }

            selectedSubQuestionItem.IsSelected = !selectedSubQuestionItem.IsSelected;

            foreach (string key in m_PreServeyPageViewModel.DicSurveyValue.Keys) {
                if (key.Equals (selectedSubQuestionItem.QuestionNumber)) {
                    StringBuilder sb = new StringBuilder ();
                    // The question is read from the parent of the tapped layout
                    // (grdQuestionlayout, which is bound to the question); ToArray walks a
                    // snapshot of its items.
                    foreach (var item in ((QuestionModel) ((targetStackLayout.Parent).BindingContext)).QuestionItems.ToArray ()) {
                        if (item.IsSelected == true) {
                            if (sb.Length > 0) {
                                sb.Append (",");
                            }
                            sb.Append (item.ItemValue);
                        }
                    }
                    m_PreServeyPageViewModel.DicSurveyValue[key] = sb.ToString ();
                    // The loop stops right after the write, so the Keys enumeration is never
                    // advanced after the dictionary has been modified.
                    break;
                }
            }

            // Same completion scan again; for example, a "3" answer of "1,3" passes while "1"
            // keeps the button disabled.
            bool isNulltICReasonNumber3 = false;
            foreach (var key in m_PreServeyPageViewModel.DicSurveyValue.Keys) {
                if (key.Equals ("1-2") || key.Equals ("1-3")) {
                    if (m_PreServeyPageViewModel.DicSurveyValue["1-1"].Equals ("8")) {
                        continue;
                    }
                }

                if (key.Equals ("5-1")) {
                    continue;
                } else if (key.Equals ("3")) {
                    if (m_PreServeyPageViewModel.DicSurveyValue[key].Split (',').Length < 2) {
                        isNulltICReasonNumber3 = true;
                    }
                } else if (string.IsNullOrEmpty (m_PreServeyPageViewModel.DicSurveyValue[key]) || m_PreServeyPageViewModel.DicSurveyValue[key].Equals ("-1")) {
                    isNulltICReasonNumber3 = true;
                }
            }

            if (isNulltICReasonNumber3) {
                btnComplete.IsEnabled = false;
                btnCompleteCover.IsEnabled = btnComplete.IsEnabled;
            } else {
                btnComplete.IsEnabled = true;
                btnCompleteCover.IsEnabled = btnComplete.IsEnabled;
            }
        }


        /// <summary>
        /// Behaves like the back button and only raises evtClose.
        /// </summary>
        private void Prev_Clicked (object sender, EventArgs e) {
            evtClose?.Invoke (sender, e);
        }

        /// <summary>
        /// Sends the finished survey. It does nothing until a goal exists, fills missing DiffBFM
        /// and DiffFFM with 0, and copies the goal's week, code and recent and goal values into
        /// GuideSurveyData. Every dictionary answer becomes one history entry, and both are posted
        /// as one JSON body through SetGuideSurvey while the overlay is shown.
        /// </summary>
        private void btnComplete_Clicked (object sender, EventArgs e) {
            if (m_QuestionGoal == null) {
                return;
            }

            // Timestamp of the submission in local time, as "yyyy-MM-dd HH:mm:ss" formatted with
            // the current culture.
            var logCode = DateTime.Now.ToString ("yyyy-MM-dd HH:mm:ss", CultureInfo.CurrentCulture);

            // Null differences become 0 on the shared goal itself, so they stay 0 for any later
            // submission.
            if (!m_QuestionGoal.DiffBFM.HasValue) {
                m_QuestionGoal.DiffBFM = 0;
            }

            if (!m_QuestionGoal.DiffFFM.HasValue) {
                m_QuestionGoal.DiffFFM = 0;
            }

            var guideSurveyData = new GuideSurveyData {
                UID = ClsInterfaceSettings.getInstance ().UID,
                LogCode = ClsInterfaceSettings.getInstance ().UID,
                Datetimes = logCode,
                GoalCode = m_QuestionGoal.GoalCode,
                Week = m_QuestionGoal.Week,

                DiffBFM = m_QuestionGoal.DiffBFM,
                DiffFFM = m_QuestionGoal.DiffFFM,

                RecentWT = m_QuestionGoal.RecentWT,
                RecentSMM = m_QuestionGoal.RecentSMM,
                RecentBFM = m_QuestionGoal.RecentBFM,
                RecentPBF = m_QuestionGoal.RecentPBF,

                GoalWT = m_QuestionGoal.GoalWT,
                GoalSMM = m_QuestionGoal.GoalSMM,
                GoalBFM = m_QuestionGoal.GoalBFM,
                GoalPBF = m_QuestionGoal.GoalPBF
            };

            // One history entry per dictionary key, in the dictionary's enumeration order.
            List<GuideSurveyDataModel> surveyHistory = new List<GuideSurveyDataModel> ();

            // Holds the "5" answer once that key has been visited. The sign rule below therefore
            // depends on "5" being enumerated before "5-1".
            var selectedItemCode = "";
            foreach (string key in m_PreServeyPageViewModel.DicSurveyValue.Keys) {
                var tempSurveyHistoryItem = new GuideSurveyDataModel ();
                tempSurveyHistoryItem.QuestionNumber = key;
                if (key.Equals ("5")) {
                    selectedItemCode = m_PreServeyPageViewModel.DicSurveyValue[key];
                }
                // A positive "5-1" answer gets a leading minus when the chosen goal is "BFM":
                // "2.5" becomes "-2.5", while "0.0", unparsable text and SMM answers pass through
                // unchanged. SetQuestionGoalView strips the sign again with Math.Abs.
                if (key.Equals ("5-1")) {
                    string strValue = m_PreServeyPageViewModel.DicSurveyValue[key];
                    if (selectedItemCode.Equals ("BFM") && !string.IsNullOrEmpty (strValue)) {
                        float value = 0;
                        if (float.TryParse (strValue, out value) && value > 0) {
                            strValue = "-" + strValue;
                        }
                    }
                    tempSurveyHistoryItem.Answer = strValue;
                } else {
                    tempSurveyHistoryItem.Answer = m_PreServeyPageViewModel.DicSurveyValue[key];
                }
                surveyHistory.Add (tempSurveyHistoryItem);
            }

            // Overlay stays up until the view model raises evtComplete or evtCancel.
            overlay.IsVisible = true;
            var guideSurveyDataJson = JsonConvert.SerializeObject (guideSurveyData);
            var surveyHistoryJson = JsonConvert.SerializeObject (surveyHistory);
            // Body is built by concatenation as {"Data": <goal data>, "SurveyHistory":
            // [<entries>]}, sent as UTF-8 with the media type string "Application/json".
            var httpContent = new StringContent ("{\"Data\":" + guideSurveyDataJson + ",\"SurveyHistory\":" + surveyHistoryJson + "}", Encoding.UTF8, "Application/json");
            m_PreServeyPageViewModel.SetGuideSurvey (httpContent);
        }

        void OnCheckBoxChanged (object sender, EventArgs e) {
        }

        /// <summary>
        /// Only records that disposal happened; a second call finds the flag already set.
        /// </summary>
        protected virtual void Dispose (bool disposing) {
            if (!disposedValue) {
                disposedValue = true;
            }
        }

        /// <summary>
        /// Forwards to Dispose(bool) with disposing set to true.
        /// </summary>
        public void Dispose () {
            // 이 코드를 변경하지 마세요. 'Dispose(bool disposing)' 메서드에 정리 코드를 입력합니다.
            Dispose (true);
        }
    }
}
