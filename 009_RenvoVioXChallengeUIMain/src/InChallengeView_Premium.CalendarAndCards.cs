/*
 * Fills the premium in-challenge screen from m_clsChargedMainAPIModel: a horizontally scrolled
 * calendar strip, the certificate-result date panel, a banner list, and the curriculum-category
 * and behavior mission lists. The list methods stop early when the model or their section is null.
 * Each builds its item template once, caches the factory in a field, and then reassigns
 * ItemsSource on every call, so later calls only swap data. Each template factory also stores the
 * created cell's image binding descriptors in the list's CellBindingModels, and SetBindingAsync
 * later walks those descriptors to load images into every rendered child. Exceptions in the
 * try-guarded methods raise EvtSetVisibleTabBlank with false and are written to ServerLog.
 */
using RenvoVio.X.Base;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.WelveTra;
using RenvoVio.X.Challenge.UI.Mission;
using PanCardView;
using Syncfusion.SfAutoComplete.XForms;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xam.Plugin.WebView.Abstractions.Delegates;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class InChallengeView_Premium : ContentView
    {
        #region 달력 UI
        /// <summary>
        /// Binds the Calendar days to StackLayoutCalendarView with one fixed-width cell per day,
        /// and, when m_bIsChangedDay is set with a positive m_nSelectedDayCount, scrolls the strip
        /// toward the week of the selected day. A null or empty Calendar leaves the strip as it
        /// was.
        /// </summary>
        private void SetCalendarData()
        {
            try
            {
                if (m_clsChargedMainAPIModel == null)
                {
                    return;
                }
                if (m_clsChargedMainAPIModel.Calendar == null || m_clsChargedMainAPIModel.Calendar.Count < 1)
                {
                    return;
                }

                float dDisplayWidth = ClsInterfaceSettings.getInstance().DisplayWidth;
                // Seven cells span the screen width minus the list margins and a further 36. For
                // example, DisplayWidth 360 with 16 on each side gives (360 - 68) / 7 ≈ 41.71 per
                // cell.
                double dCellWidth = (dDisplayWidth - (StackLayoutCalendarView.Margin.Left + StackLayoutCalendarView.Margin.Right + 36)) / 7.0;

                // The lambda captures dCellWidth from the first call only. Later calls reuse the
                // cached factory, so cells keep their first width even if the display width or
                // margins change, until m_DataTemplateCalender is cleared.
                if (m_DataTemplateCalender == null)
                {
                    m_DataTemplateCalender = () =>
                    {
                        // The three rows of 16 + 18 + 18 add up to 52, which matches the
                        // HeightRequest of the background and tap buttons that span all rows.
                        Grid grid = new Grid
                        {
                            Padding = new Thickness(0, 0, 0, 0),
                            BackgroundColor = Color.Transparent,
                            RowDefinitions =
                        {
                            new RowDefinition { Height = 16},
                            new RowDefinition { Height = 18},
                            new RowDefinition { Height = 18} ,
                        },
                            ColumnDefinitions =
                        {
                            new ColumnDefinition{ Width = dCellWidth},
                        },
                            RowSpacing = 0,
                            ColumnSpacing = 0,
                        };

                        // Background frame of the day cell spanning rows 0–2. It is hidden when
                        // IsDayFlag is false. Its border and fill come from DayColorType and
                        // DaySelectedColorType through converters.
                        Button btnCalendar = new Button()
                        {
                            WidthRequest = dCellWidth,
                            HeightRequest = 52,
                            VerticalOptions = LayoutOptions.Center,
                            HorizontalOptions = LayoutOptions.Center,
                            CornerRadius = 4,
                            BorderWidth = 1,
                        };
                        btnCalendar.SetBinding(Button.IsVisibleProperty, "IsDayFlag");
                        btnCalendar.SetBinding(Button.BorderColorProperty, new Binding("DayColorType", BindingMode.OneWay,
                                                 new CalenderDayBorderColorConverter()));
                        btnCalendar.SetBinding(Button.BackgroundColorProperty, new Binding("DaySelectedColorType", BindingMode.OneWay,
                                                new CalenderDayBackgroundColorConverter()));

                        grid.Children.Add(btnCalendar);
                        Grid.SetRow(btnCalendar, 0);
                        Grid.SetRowSpan(btnCalendar, 3);

                        // Weekday caption in row 0, bottom-aligned so it sits just above the day
                        // number. Its color follows the same DayColorType converter as the day
                        // number.
                        Label lblWeek = new Label()
                        {
                            HorizontalTextAlignment = TextAlignment.Center,
                            VerticalTextAlignment = TextAlignment.End,
                            Margin = new Thickness(0, 0, 0, 0),
                            FontSize = 8,
                            FontAttributes = FontAttributes.None,
                        };
                        lblWeek.SetBinding(Label.TextColorProperty, new Binding("DayColorType", BindingMode.OneWay,
                                       new CalenderDayConverter()));
                        lblWeek.SetBinding(Label.TextProperty, "WeekTitle");
                        grid.Children.Add(lblWeek);
                        Grid.SetRow(lblWeek, 0);

                        // Day number in the middle row, bold and larger than the caption.
                        Label lblDay = new Label()
                        {
                            VerticalTextAlignment = TextAlignment.Center,
                            HorizontalTextAlignment = TextAlignment.Center,
                            Margin = new Thickness(0, 0, 0, 0),
                            FontSize = 16,
                            FontAttributes = FontAttributes.Bold,
                        }; 
                        lblDay.SetBinding(Label.TextColorProperty, new Binding("DayColorType", BindingMode.OneWay,
                                       new CalenderDayConverter()));
                        lblDay.SetBinding(Label.TextProperty, "DateDay");
                        grid.Children.Add(lblDay);
                        Grid.SetRow(lblDay, 1);

                        // Pill behind the mission count in row 2, 10 narrower than the cell. Its
                        // fill depends on IsCertificateResult, and it shows only when
                        // IsViewMissionSuccessCount is true.
                        Button btnCalendarMissionCount = new Button()
                        {
                            Margin = new Thickness(0, 2, 0, 0),
                            WidthRequest = btnCalendar.WidthRequest - 10,
                            HeightRequest = 12,
                            VerticalOptions = LayoutOptions.Start,
                            HorizontalOptions = LayoutOptions.Center,
                            CornerRadius = 6,
                        };
                        btnCalendarMissionCount.SetBinding(Button.BackgroundColorProperty, new Binding("IsCertificateResult", BindingMode.OneWay,
                                                 new CalenderDayMissionCountViewColorConverter()));
                        btnCalendarMissionCount.SetBinding(Button.IsVisibleProperty, "IsViewMissionSuccessCount");
                        grid.Children.Add(btnCalendarMissionCount);
                        Grid.SetRow(btnCalendarMissionCount, 2);

                        // Text drawn over the pill in the same row, bound to the same visibility
                        // flag so the two always appear and disappear together.
                        Label lblCalendarMissionCount = new Label()
                        {
                            Margin = new Thickness(0, 0, 0, 0),
                            VerticalTextAlignment = TextAlignment.Center,
                            HorizontalTextAlignment = TextAlignment.Center,
                            VerticalOptions = LayoutOptions.Start,
                            FontSize = 12,
                            WidthRequest = btnCalendar.WidthRequest - 10,
                            HeightRequest = 14,
                            FontAttributes = FontAttributes.None,
                        };
                        lblCalendarMissionCount.SetBinding(Label.TextColorProperty, new Binding("IsCertificateResult", BindingMode.OneWay,
                                                 new CalenderDayMissionCountTextColorConverter()));
                        lblCalendarMissionCount.SetBinding(Label.TextProperty, "MissionSuccessCountString");
                        lblCalendarMissionCount.SetBinding(Label.IsVisibleProperty, "IsViewMissionSuccessCount");
                        grid.Children.Add(lblCalendarMissionCount);
                        Grid.SetRow(lblCalendarMissionCount, 2);

                        // Added last so it sits above every other child of the grid and receives
                        // taps anywhere in the 52-high cell. The handler gets this button as
                        // sender, and the button carries the day item as its inherited
                        // BindingContext.
                        Button transparentButton = new Button()
                        {
                            BackgroundColor = Color.Transparent,
                            WidthRequest = btnCalendar.WidthRequest,
                            HeightRequest = btnCalendar.HeightRequest,
                            VerticalOptions = LayoutOptions.Start,
                            HorizontalOptions = LayoutOptions.Center,
                        };
                        transparentButton.Clicked += BtnSelectedCalendarClickView_Clicked;
                        grid.Children.Add(transparentButton);
                        Grid.SetRow(transparentButton, 0);
                        Grid.SetRowSpan(transparentButton, 3);

                        return grid;
                    };
                    // This spacing also enters the scroll offset below, so changing it shifts
                    // where the strip lands.
                    StackLayoutCalendarView.Spacing = 6;
                    StackLayoutCalendarView.HeightRequest = 64;
                    StackLayoutCalendarView.ItemTemplate = new DataTemplate(m_DataTemplateCalender);
                }
                // Reassigned on every call so fresh Calendar data replaces the old items while the
                // cached template is reused.
                StackLayoutCalendarView.ItemsSource = m_clsChargedMainAPIModel.Calendar;
                StackLayoutCalendarView.Padding = new Thickness(0.0, 0.0, 16.0, 0.0);
                if (m_bIsChangedDay == true && m_nSelectedDayCount > 0)
                {                  
                    // Integer division maps days to zero-based weeks: days 1–7 give 0 and days
                    // 8–14 give 1.
                    int nWeekCount = ((m_nSelectedDayCount - 1) / 7);
                    double dAddWidth = 0.0;
                    if(m_nSelectedDayCount > 0)
                    {
                        // One extra stride of cell plus spacing is added past the week start. With
                        // the 41.71 cell and spacing 6, the stride is 47.71, so day 10 scrolls to
                        // 1 × 47.71 × 7 + 47.71 ≈ 381.7.
                        dAddWidth = dCellWidth + StackLayoutCalendarView.Spacing;
                    }
                    // Runs on the UI thread after ItemsSource is set. It jumps to 0 without
                    // animation first, so the animated scroll always starts from the left edge.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await scrollCalendarView?.ScrollToAsync(0, 0, false);
                        await scrollCalendarView?.ScrollToAsync((nWeekCount * (dCellWidth + StackLayoutCalendarView.Spacing) * 7) + (dAddWidth), 0, true);
                    });
                }
            }
            catch (Exception ex)
            {
                // Any failure while building the calendar raises EvtSetVisibleTabBlank with false
                // and logs the full exception text.
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #region 인증 결과 발표
        /// <summary>
        /// Shows GridNewCertificateResultDate only when a model exists and its
        /// CertificateResultDateString is non-empty. A null model or an empty or null string hides
        /// it. Unlike the other methods here, it has no exception guard.
        /// </summary>
        private void SetNewCertificateResulView()
        {
            if (m_clsChargedMainAPIModel == null)
            {
                GridNewCertificateResultDate.IsVisible = false;
                return;
            }
            if (string.IsNullOrEmpty(m_clsChargedMainAPIModel.CertificateResultDateString) == false)
            {
                GridNewCertificateResultDate.IsVisible = true;                
            }
            else
            {
                GridNewCertificateResultDate.IsVisible = false;
            }
        }
        #endregion

        #region 배너
        /// <summary>
        /// Binds Banner items to StackLayoutBannerView. A null model leaves the view untouched, and
        /// a null Banner list hides it. A non-null list does not change IsVisible here.
        /// </summary>
        private void SetBannerView()
        {
            try
            {
                if (m_clsChargedMainAPIModel == null)
                {
                    return;
                }
                if (m_clsChargedMainAPIModel.Banner == null)
                {
                    StackLayoutBannerView.IsVisible = false;
                    return;
                }
                if (m_DataTemplateBanner == null)
                {
                    m_DataTemplateBanner = () =>
                    {
                        // Each created banner cell subscribes to the view's open and close
                        // handlers.
                        var contactsViewCell = new InChallengeBannerListViewCell();
                        contactsViewCell.evtBannerButton_Clicked += GoBannerButton_Clicked;
                        contactsViewCell.evtCloseBannerViewButton_Clicked += CloseBannerViewButton_Clicked;
                        // Every created cell overwrites CellBindingModels. Because all cells come
                        // from the same class, the list keeps one set of descriptors, which
                        // SetBindingAsync applies to each child.
                        StackLayoutBannerView.CellBindingModels = contactsViewCell.GetUrlImage();
                        return contactsViewCell;
                    };
                    StackLayoutBannerView.ItemTemplate = new DataTemplate(m_DataTemplateBanner);
                }
                // Setting ItemsSource is what makes the list run the template factory, so
                // CellBindingModels stays null until at least one cell has been created.
                StackLayoutBannerView.ItemsSource = m_clsChargedMainAPIModel.Banner;
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #region 하단 이미지 및 홈 이미지 Async
        /// <summary>
        /// Loads images into the rendered children of nine lists. For each child and each
        /// descriptor in that list's CellBindingModels, it runs CommonUtils.SetFindBindingImage on
        /// a pool task and blocks on Wait. The calls therefore run one at a time, and the method
        /// returns only after all have finished. A list whose CellBindingModels is still null is
        /// skipped.
        /// </summary>
        public void SetBindingAsync()
        {
            try
            {
                if (StackLayoutCurriculumMissionCategoryCardList != null
           && StackLayoutCurriculumMissionCategoryCardList.CellBindingModels != null)
                {
                    // The lambda captures the loop variable i. Because Wait blocks before i
                    // advances, each task reads the index it was started with.
                    for (int i = 0; i < StackLayoutCurriculumMissionCategoryCardList.Children.Count; i++)
                    {
                        foreach (StackLayoutList_CellBindingModel cellBindingModel in StackLayoutCurriculumMissionCategoryCardList.CellBindingModels)
                        {
                            // Passes the child cell, the descriptor's view, the child's bound item
                            // and the descriptor's binding path. A failure surfaces from Wait as
                            // an AggregateException and ends the whole pass in the catch below, so
                            // the remaining lists are skipped.
                            Task.Factory.StartNew(() => new CommonUtils().SetFindBindingImage(StackLayoutCurriculumMissionCategoryCardList.Children[i], cellBindingModel.vThisView, StackLayoutCurriculumMissionCategoryCardList.Children[i].BindingContext, cellBindingModel.bindingPath)).Wait();
                        }
                    }
                }

                // Same child-by-descriptor pass for the behavior mission list, whose descriptors
                // are set by the template in SetBehaviorMissionView.
                if (StackLayoutBehaviorMissionList != null
          && StackLayoutBehaviorMissionList.CellBindingModels != null)
                {
                    for (int i = 0; i < StackLayoutBehaviorMissionList.Children.Count; i++)
                    {
                        foreach (StackLayoutList_CellBindingModel cellBindingModel in StackLayoutBehaviorMissionList.CellBindingModels)
                        {
                            Task.Factory.StartNew(() => new CommonUtils().SetFindBindingImage(StackLayoutBehaviorMissionList.Children[i], cellBindingModel.vThisView, StackLayoutBehaviorMissionList.Children[i].BindingContext, cellBindingModel.bindingPath)).Wait();
                        }
                    }
                }

                // Daily and weekly mission lists follow the same pattern. Their descriptors are
                // supplied wherever their templates are built.
                if (StackLayoutDailyMissionList != null
          && StackLayoutDailyMissionList.CellBindingModels != null)
                {
                    for (int i = 0; i < StackLayoutDailyMissionList.Children.Count; i++)
                    {
                        foreach (StackLayoutList_CellBindingModel cellBindingModel in StackLayoutDailyMissionList.CellBindingModels)
                        {
                            Task.Factory.StartNew(() => new CommonUtils().SetFindBindingImage(StackLayoutDailyMissionList.Children[i], cellBindingModel.vThisView, StackLayoutDailyMissionList.Children[i].BindingContext, cellBindingModel.bindingPath)).Wait();
                        }
                    }
                }

                if (StackLayoutWeeklyMissionList != null
          && StackLayoutWeeklyMissionList.CellBindingModels != null)
                {
                    for (int i = 0; i < StackLayoutWeeklyMissionList.Children.Count; i++)
                    {
                        foreach (StackLayoutList_CellBindingModel cellBindingModel in StackLayoutWeeklyMissionList.CellBindingModels)
                        {
                            Task.Factory.StartNew(() => new CommonUtils().SetFindBindingImage(StackLayoutWeeklyMissionList.Children[i], cellBindingModel.vThisView, StackLayoutWeeklyMissionList.Children[i].BindingContext, cellBindingModel.bindingPath)).Wait();
                        }
                    }
                }

                // Both the additional-info list and its clone are walked separately, each with its
                // own CellBindingModels.
                if (StackLayoutAdditionInfoList != null
          && StackLayoutAdditionInfoList.CellBindingModels != null)
                {
                    for (int i = 0; i < StackLayoutAdditionInfoList.Children.Count; i++)
                    {
                        foreach (StackLayoutList_CellBindingModel cellBindingModel in StackLayoutAdditionInfoList.CellBindingModels)
                        {
                            Task.Factory.StartNew(() => new CommonUtils().SetFindBindingImage(StackLayoutAdditionInfoList.Children[i], cellBindingModel.vThisView, StackLayoutAdditionInfoList.Children[i].BindingContext, cellBindingModel.bindingPath)).Wait();
                        }
                    }
                }

                if (StackLayoutAdditionInfoListClone != null
         && StackLayoutAdditionInfoListClone.CellBindingModels != null)
                {
                    for (int i = 0; i < StackLayoutAdditionInfoListClone.Children.Count; i++)
                    {
                        foreach (StackLayoutList_CellBindingModel cellBindingModel in StackLayoutAdditionInfoListClone.CellBindingModels)
                        {
                            Task.Factory.StartNew(() => new CommonUtils().SetFindBindingImage(StackLayoutAdditionInfoListClone.Children[i], cellBindingModel.vThisView, StackLayoutAdditionInfoListClone.Children[i].BindingContext, cellBindingModel.bindingPath)).Wait();
                        }
                    }
                }

                // The banner list uses the descriptors recorded by the template in SetBannerView.
                if (StackLayoutBannerView != null
         && StackLayoutBannerView.CellBindingModels != null)
                {
                    for (int i = 0; i < StackLayoutBannerView.Children.Count; i++)
                    {
                        foreach (StackLayoutList_CellBindingModel cellBindingModel in StackLayoutBannerView.CellBindingModels)
                        {
                            Task.Factory.StartNew(() => new CommonUtils().SetFindBindingImage(StackLayoutBannerView.Children[i], cellBindingModel.vThisView, StackLayoutBannerView.Children[i].BindingContext, cellBindingModel.bindingPath)).Wait();
                        }
                    }
                }

                // Marketing list and its clone, handled like the additional-info pair.
                if (StackLayoutMarketingList != null
                    && StackLayoutMarketingList.CellBindingModels != null)
                {
                    for (int i = 0; i < StackLayoutMarketingList.Children.Count; i++)
                    {
                        foreach (StackLayoutList_CellBindingModel cellBindingModel in StackLayoutMarketingList.CellBindingModels)
                        {
                            Task.Factory.StartNew(() => new CommonUtils().SetFindBindingImage(StackLayoutMarketingList.Children[i], cellBindingModel.vThisView, StackLayoutMarketingList.Children[i].BindingContext, cellBindingModel.bindingPath)).Wait();
                        }
                    }
                }

                if (StackLayoutMarketingListClone != null
                    && StackLayoutMarketingListClone.CellBindingModels != null)
                {
                    for (int i = 0; i < StackLayoutMarketingListClone.Children.Count; i++)
                    {
                        foreach (StackLayoutList_CellBindingModel cellBindingModel in StackLayoutMarketingListClone.CellBindingModels)
                        {
                            Task.Factory.StartNew(() => new CommonUtils().SetFindBindingImage(StackLayoutMarketingListClone.Children[i], cellBindingModel.vThisView, StackLayoutMarketingListClone.Children[i].BindingContext, cellBindingModel.bindingPath)).Wait();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // One failure in any list ends the pass and raises EvtSetVisibleTabBlank with
                // false.
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #region 주요 미션 기능


        #region 커리큘럼별 인바디 실천
        /// <summary>
        /// Binds CurriculumMissionCategoryCardList to its list view. A null model, Contents or list
        /// returns without changes.
        /// </summary>
        private void SetCurriculumMissionCategoryView()
        {
            try
            {
                if (m_clsChargedMainAPIModel == null)
                {
                    return;
                }
                if (m_clsChargedMainAPIModel.Contents == null)
                {
                    return;
                }
                if (m_clsChargedMainAPIModel.Contents.CurriculumMissionCategoryCardList == null)
                {
                    return;
                }

                // Only a non-empty list is bound. An empty list leaves the previously shown items
                // in place, whereas SetBehaviorMissionView assigns even an empty list.
                if (m_clsChargedMainAPIModel.Contents.CurriculumMissionCategoryCardList != null
                    && m_clsChargedMainAPIModel.Contents.CurriculumMissionCategoryCardList.Count > 0)
                {
                    if (m_DataTemplateCurriculumMissionCategory == null)
                    {
                        m_DataTemplateCurriculumMissionCategory = () =>
                        {
                            var curriculumViewCell = new InChallengeCurriculumCategoryListViewCell();
                            // Curriculum and behavior cells both route their content and
                            // right-button events to the same two handlers.
                            curriculumViewCell.evtContentButton_Clicked += InChallengeCurriculumListViewCell_EvtContentButton_Clicked;
                            curriculumViewCell.evtRightButton_Clicked += InChallengeCurriculumListViewCell_EvtRightButton_Clicked;
                            // As with the banner, the last cell created sets the descriptors that
                            // SetBindingAsync uses for this list.
                            StackLayoutCurriculumMissionCategoryCardList.CellBindingModels = curriculumViewCell.GetUrlImage();
                            return curriculumViewCell;
                        };
                        StackLayoutCurriculumMissionCategoryCardList.ItemTemplate = new DataTemplate(m_DataTemplateCurriculumMissionCategory);
                    }
                    StackLayoutCurriculumMissionCategoryCardList.ItemsSource = m_clsChargedMainAPIModel.Contents.CurriculumMissionCategoryCardList;
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #region 행동습관을 만드는 13가지 미션
        /// <summary>
        /// Binds BehaviorMissionList to StackLayoutBehaviorMissionList using a cached template. Any
        /// non-null list, including an empty one, replaces the current items.
        /// </summary>
        private void SetBehaviorMissionView()
        {
            try
            {
                if (m_clsChargedMainAPIModel == null)
                {
                    return;
                }
                if (m_clsChargedMainAPIModel.Contents  == null)
                {
                    return;
                }
                if (m_clsChargedMainAPIModel.Contents.BehaviorMissionList == null)
                {
                    return;
                }

                if(m_DataTemplateBehaviorMission == null)
                {
                    m_DataTemplateBehaviorMission = () =>
                    {
                        var behaviorViewCell = new InChallengeBehaviorListViewCell();
                        behaviorViewCell.evtContentButton_Clicked += InChallengeCurriculumListViewCell_EvtContentButton_Clicked;
                        behaviorViewCell.evtRightButton_Clicked += InChallengeCurriculumListViewCell_EvtRightButton_Clicked;
                        // Records this cell type's image descriptors for the later SetBindingAsync
                        // pass.
                        StackLayoutBehaviorMissionList.CellBindingModels = behaviorViewCell.GetUrlImage();
                        return behaviorViewCell;
                    };
                    StackLayoutBehaviorMissionList.ItemTemplate = new DataTemplate(m_DataTemplateBehaviorMission);
                }
                // An empty list clears the view, since the assignment happens without a count
                // check.
                StackLayoutBehaviorMissionList.ItemsSource = m_clsChargedMainAPIModel.Contents.BehaviorMissionList;
            }
            catch (Exception ex)
            {
                // Failures are reported through the same blank-tab event and server log as the
                // other sections.
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #endregion
    }
}
