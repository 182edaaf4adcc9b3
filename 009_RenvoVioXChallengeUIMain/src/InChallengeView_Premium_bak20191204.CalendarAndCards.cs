/*
 * Fills the premium challenge screen's calendar strip, banner list and daily mission list from the
 * model held in m_clsChargedMainAPIModel. Each of the three methods returns early when its data is
 * missing, builds its item template once and caches it in a field, and then points the list's
 * ItemsSource at the model's collection. The calendar method also changes the model's Calendar
 * list in place: it removes earlier padding, renumbers the days, sets display flags, appends
 * padding days and can scroll to the selected week. It reads dtCurrentDay and m_bIsChangedDay, so
 * both should hold their values before it is called. Any exception raises EvtSetVisibleTabBlank
 * with false and sends the exception text to ServerLog.
 */
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.Base.Api;
using RenvoVio.X.Challenge.UI.WelveTra;
using RenvoVio.X.Challenge.UI.Mission;
using RenvoVio.X.Challenge.UI.Mission.View;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.UI.CustomPopup;
using ImageCircle.Forms.Plugin.Abstractions;
using Newtonsoft.Json;
using PanCardView.Extensions;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Syncfusion.ListView.XForms;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenvoVio.X.Challenge.UI.Badge.View;
using RenvoVio.X.Challenge.UI.Badge;
using RenvoVio.X.Challenge.UI.Info.View;
using RenvoVio.X.Challenge.UI.Info;

namespace RenvoVio.X.Challenge.UI.Main
{
    /// <summary>
    /// 챌린지 화면
    /// </summary>
    public partial class InChallengeView_Premium_bak20191204 : ContentView
    {
        #region 챌린지 달력 리스트 생성

        /// <summary>
        /// 챌린지 달력 리스트 만들기
        /// </summary>
        private void SetCalendarData()
        {
            try
            {
                // No model means nothing to draw, so the method returns without touching the list
                // view.
                if (m_clsChargedMainAPIModel == null)
                {
                    return;
                }

                // An empty calendar also returns early, so no padding is added and the list view
                // keeps its previous ItemsSource.
                if (m_clsChargedMainAPIModel.Calendar == null || m_clsChargedMainAPIModel.Calendar.Count < 1)
                {
                    return;
                }

                // Padding days left from an earlier call (Index 999) are taken out before the
                // real days are numbered again.
                for (int iPad = m_clsChargedMainAPIModel.Calendar.Count - 1; iPad >= 0; iPad--)
                {
                    if (m_clsChargedMainAPIModel.Calendar[iPad].Index == 999)
                    {
                        m_clsChargedMainAPIModel.Calendar.RemoveAt(iPad);
                    }
                }

                float fWidth = ClsInterfaceSettings.getInstance().DisplayWidth;

                // Seven cells share the width left after the margins and a fixed 36 units. For
                // example, a width of 360 with 16 margins on each side gives (360 - 32 - 36) / 7 ≈
                // 41.7 per cell.
                double dCellWidth = (fWidth - StackLayoutCalendarView.Margin.Left - StackLayoutCalendarView.Margin.Right - 36.0) / 7.0;
                string strWeekTitle = string.Empty;
                int iIndex = 0;
                int iSelectCellIndex = 0;

                DateTime dtStart;
                DateTime dtEnd;

                // If parsing fails, TryParse leaves the out value at DateTime.MinValue. The times
                // added here have no effect on the comparisons below, because they all use .Date.
                DateTime.TryParse(m_clsChargedMainAPIModel.ChallengeStartDateString + " 00:00:00", out dtStart);
                DateTime.TryParse(m_clsChargedMainAPIModel.ChallengeEndDateString + " 23:59:59", out dtEnd);

                DateTime dtCurrent = DateTime.Today;
                DayOfWeek ToDay = dtCurrent.DayOfWeek; // 요일 가져옴

                foreach (Calendar item in m_clsChargedMainAPIModel.Calendar)
                {
                    // The real days are numbered again from 0 with no gaps, because the padding
                    // entries marked 999 were removed above.
                    item.Index = iIndex++;
                    strWeekTitle = string.Empty;
                    // Maps the day of the week to its localized short name. The padding loop below
                    // uses the same mapping.
                    switch (item.Date.DayOfWeek)
                    {
                        case DayOfWeek.Sunday:
                            strWeekTitle = AppResources.common_string_24;//"일";
                            break;

                        case DayOfWeek.Monday:
                            strWeekTitle = AppResources.common_string_25;//"월";
                            break;

                        case DayOfWeek.Tuesday:
                            strWeekTitle = AppResources.common_string_26;//"화";
                            break;

                        case DayOfWeek.Wednesday:
                            strWeekTitle = AppResources.common_string_27;//"수";
                            break;

                        case DayOfWeek.Thursday:
                            strWeekTitle = AppResources.common_string_28;//"목";
                            break;

                        case DayOfWeek.Friday:
                            strWeekTitle = AppResources.common_string_29;//"금";
                            break;

                        case DayOfWeek.Saturday:
                            strWeekTitle = AppResources.common_string_30;//"토";
                            break;
                    }                    
                    item.WeekTitle = strWeekTitle;
                    item.DateDay = item.Date.Day.ToString();

                    // Counts the days from the challenge start up to and including the selected
                    // day. For example, with a start on the 1st and dtCurrentDay on the 9th, the
                    // count is 9, provided the list begins at the start date. The scroll offset at
                    // the end is based on this count.
                    if (item.Date <= dtCurrentDay.Date && dtStart.Date <= item.Date)
                    {
                        iSelectCellIndex++;
                    }

                    // Future days get IsDayFlag false, which hides the cell's background button
                    // through its binding.
                    if (item.Date <= DateTime.Today.Date)
                        item.IsDayFlag = true;
                    else
                        item.IsDayFlag = false;

                    // IsDayActive is cleared here for every day except today. The selection check
                    // below can set it again, so these two blocks must stay in this order.
                    if (item.Date == DateTime.Today.Date)
                    {
                        item.IsToday = true;
                        item.IsDayActive = true;
                    }
                    else
                    {
                        item.IsToday = false;
                        item.IsDayActive = false;
                    }

                    if (item.Date == dtCurrentDay.Date)
                    {
                        item.IsSelectDay = true;
                        item.IsDayActive = true;
                    }
                    else
                    {
                        // The && checks are evaluated before the ||. If the selected date lies
                        // before the day before the start, that day before the start is marked
                        // selected. If it lies after the day after the end, that day after the end
                        // is marked selected. For example, with a start on the 10th and a selected
                        // 5th, the 9th is highlighted.
                        if (dtCurrentDay.Date < dtStart.AddDays(-1).Date && item.Date == dtStart.AddDays(-1).Date ||
                            (dtCurrentDay.Date > dtEnd.AddDays(1).Date && item.Date == dtEnd.AddDays(1).Date))
                        {
                            item.IsSelectDay = true;
                            item.IsDayActive = true;
                        }
                        else
                        {
                            item.IsSelectDay = false;
                        }
                    }
                    
                    // Days outside the challenge period show no mission count text.
                    if (item.Date < dtStart.Date || item.Date > dtEnd.Date)
                    {
                        item.MissionSuccessCountString = "";
                    }

                    // When a day is both selected and today, the selected colour type 2 wins over
                    // the today type 3. Padding days use type 0.
                    if (item.IsSelectDay)
                    {
                        item.DayColorType = 2;
                    }
                    else if (item.IsToday)
                    {
                        item.DayColorType = 3;
                    }
                    else
                    {
                        item.DayColorType = 1;
                    }
                }

                // Keeps the count within the last valid position of the list.
                if (iSelectCellIndex > m_clsChargedMainAPIModel.Calendar.Count - 1)
                {
                    iSelectCellIndex = m_clsChargedMainAPIModel.Calendar.Count - 1;
                }

                // Padding is appended to the same Calendar list that came from the model. Earlier
                // padding was removed above, so each call adds it only once.
                int uncompletedWeek = m_clsChargedMainAPIModel.Calendar.Count;
                // When the day count is not a multiple of 7, (7 - count % 7) + 1 days are
                // appended. For example, 10 days gives 10 % 7 = 3, so 4 + 1 = 5 padding days are
                // added and the list holds 15 entries. A count of 14 adds none.
                if (uncompletedWeek % 7 != 0)
                {
                    var lastDate = m_clsChargedMainAPIModel.Calendar[uncompletedWeek - 1].Date;
                    for (int index = 0; index < (7 - uncompletedWeek % 7) + 1; index++)
                    {
                        lastDate = lastDate.AddDays(1);
                        strWeekTitle = string.Empty;
                        switch (lastDate.DayOfWeek)
                        {
                            case DayOfWeek.Sunday:
                                strWeekTitle = AppResources.common_string_24;//"일";
                                break;

                            case DayOfWeek.Monday:
                                strWeekTitle = AppResources.common_string_25;//"월";
                                break;

                            case DayOfWeek.Tuesday:
                                strWeekTitle = AppResources.common_string_26;//"화";
                                break;

                            case DayOfWeek.Wednesday:
                                strWeekTitle = AppResources.common_string_27;//"수";
                                break;

                            case DayOfWeek.Thursday:
                                strWeekTitle = AppResources.common_string_28;//"목";
                                break;

                            case DayOfWeek.Friday:
                                strWeekTitle = AppResources.common_string_29;//"금";
                                break;

                            case DayOfWeek.Saturday:
                                strWeekTitle = AppResources.common_string_30;//"토";
                                break;
                        }

                        // Padding days are marked with Index 999 so the next call can find and
                        // remove them. Their count text is empty and their colour type is 0.
                        Calendar item = new Calendar
                        {
                            MissionSuccessCount = 0,
                            MissionSuccessCountString = "",
                            IsToday = false,
                            IsSelectDay = false,
                            Date = lastDate,
                            DateDay = lastDate.Day.ToString(),
                            WeekTitle = strWeekTitle,
                            DayColorType = 0,
                            Index = 999
                        };

                        
                        m_clsChargedMainAPIModel.Calendar.Add(item);
                    }
                }

                // 캘린더 뷰의 여러 셀을 생산하는 아이템 템플릿을 만든다
                if (m_DataTemplateCalender == null)
                {
                    // The template is built only on the first call. The lambda captures that
                    // call's dCellWidth, so a width computed by a later call does not reach the
                    // cells.
                    m_DataTemplateCalender = () =>
                    {
                        // The three rows, 16 + 18 + 18, add up to 52, the height requested for the
                        // background button that spans all of them.
                        Grid grdWeekDayInModel = new Grid
                        {
                            Padding = new Thickness(0, 0, 0, 0),
                            BackgroundColor = Color.Transparent,
                            RowDefinitions =
                            {
                                new RowDefinition {Height = new GridLength(16)},
                                new RowDefinition {Height = new GridLength(18)},
                                new RowDefinition {Height = new GridLength(18)},
                            },
                            ColumnDefinitions =
                            {
                                new ColumnDefinition {Width = new GridLength(dCellWidth)},  //한 셀의 너비
                             },
                            RowSpacing = 0,
                            ColumnSpacing = 0
                        };

                        Button btnWeekDayInModel = new Button
                        {
                            BackgroundColor = (Color)DefaultResource["COLOR_BACKGROUND_DEFAULT2"],
                            WidthRequest = dCellWidth,//한 셀의 너비
                            HeightRequest = 52,//한 셀의 높이
                            VerticalOptions = LayoutOptions.Center,
                            HorizontalOptions = LayoutOptions.Center,
                            CornerRadius = 4,
                            BorderWidth = 1,
                        };
                        // The background button is shown only for today and earlier days, through
                        // IsDayFlag. Its border colour comes from DayColorType.
                        btnWeekDayInModel.SetBinding(Label.IsVisibleProperty, "IsDayFlag");

                        btnWeekDayInModel.SetBinding(Button.BorderColorProperty, new Binding("DayColorType", BindingMode.OneWay, new CalenderDayBorderColorConverter()));

                        Grid.SetRow(btnWeekDayInModel, 0);
                        Grid.SetRowSpan(btnWeekDayInModel, 3);


                        Label lblWeekDayInModel = new Label
                        {
                            HorizontalTextAlignment = TextAlignment.Center,
                            VerticalTextAlignment = TextAlignment.End,
                            Margin = new Thickness(0, 0, 0, 0),
                            FontSize = 8,
                            FontAttributes = FontAttributes.None
                        };
                        // Both text labels take their colour from DayColorType through the same
                        // converter as the border, so a selected day or today changes the border
                        // and the text together.
                        lblWeekDayInModel.SetBinding(Label.TextColorProperty, new Binding("DayColorType", BindingMode.OneWay, new CalenderDayConverter()));
                        lblWeekDayInModel.SetBinding(Label.TextProperty, "WeekTitle");

                        // to GridCell
                        Grid.SetRow(lblWeekDayInModel, 0);//0번 째 행에 설정


                        Label lblDayInModel = new Label
                        {
                            VerticalTextAlignment = TextAlignment.Center,
                            HorizontalTextAlignment = TextAlignment.Center,
                            Margin = new Thickness(0, 0, 0, 0),
                            FontSize = 16,
                            FontAttributes = FontAttributes.Bold
                        };
                        lblDayInModel.SetBinding(Label.TextColorProperty, new Binding("DayColorType", BindingMode.OneWay, new CalenderDayConverter()));
                        lblDayInModel.SetBinding(Label.TextProperty, "DateDay");

                        // to GridCell
                        Grid.SetRow(lblDayInModel, 1);

                        Button btnMissionSuccessCountViewInModel = new Button
                        {
                            Margin = new Thickness(0, 2, 0, 0),
                            WidthRequest = btnWeekDayInModel.WidthRequest - 10,
                            HeightRequest = 12,
                            VerticalOptions = LayoutOptions.Start,
                            HorizontalOptions = LayoutOptions.Center
                        };
                        // Half of the 12-unit height gives a radius of 6, which draws a pill shape
                        // behind the mission count.
                        btnMissionSuccessCountViewInModel.CornerRadius = (int)(btnMissionSuccessCountViewInModel.HeightRequest / 2);
                        // The pill's fill and the count label's text colour both depend on
                        // IsCertificateResult. Both are hidden unless IsViewMissionSuccessCount is
                        // set.
                        btnMissionSuccessCountViewInModel.SetBinding(Button.BackgroundColorProperty, new Binding("IsCertificateResult", BindingMode.OneWay, new CalenderDayMissionCountViewColorConverter()));
                        btnMissionSuccessCountViewInModel.SetBinding(VisualElement.IsVisibleProperty, "IsViewMissionSuccessCount");

                        Grid.SetRow(btnMissionSuccessCountViewInModel, 2);


                        Label lblMissionSuccessCountInModel = new Label
                        {
                            Margin = new Thickness(0, 0, 0, 0),
                            VerticalTextAlignment = TextAlignment.Center,
                            HorizontalTextAlignment = TextAlignment.Center,
                            VerticalOptions = LayoutOptions.Start,
                            FontSize = 12,
                            WidthRequest = btnWeekDayInModel.WidthRequest - 10,
                            HeightRequest = 14,
                            FontAttributes = FontAttributes.None
                        };
                        lblMissionSuccessCountInModel.SetBinding(Label.TextColorProperty, new Binding("IsCertificateResult", BindingMode.OneWay, new CalenderDayMissionCountTextColorConverter()));
                        lblMissionSuccessCountInModel.SetBinding(Label.TextProperty, "MissionSuccessCountString");
                        lblMissionSuccessCountInModel.SetBinding(Label.IsVisibleProperty, "IsViewMissionSuccessCount");

                        Grid.SetRow(lblMissionSuccessCountInModel, 2);

                        // A transparent button the size of the whole cell receives the tap for the
                        // day.
                        Button btnSelectedCalendarClickViewInModel = new Button
                        {
                            BackgroundColor = Color.Transparent,
                            WidthRequest = btnWeekDayInModel.WidthRequest,
                            HeightRequest = btnWeekDayInModel.HeightRequest,
                            VerticalOptions = LayoutOptions.Start,
                            HorizontalOptions = LayoutOptions.Center
                        };
                        // Each generated cell adds this handler once, when the template creates
                        // it.
                        btnSelectedCalendarClickViewInModel.Clicked += BtnSelectedCalendarClickView_Clicked;

                        Grid.SetRow(btnSelectedCalendarClickViewInModel, 0);
                        Grid.SetRowSpan(btnSelectedCalendarClickViewInModel, 3);


                        // In a Grid, children added later are drawn on top. The transparent click
                        // button is added last so that it lies above the labels and pill and
                        // receives the taps.
                        grdWeekDayInModel.Children.Add(btnWeekDayInModel);
                        grdWeekDayInModel.Children.Add(lblWeekDayInModel);
                        grdWeekDayInModel.Children.Add(lblDayInModel);
                        grdWeekDayInModel.Children.Add(btnMissionSuccessCountViewInModel);
                        grdWeekDayInModel.Children.Add(lblMissionSuccessCountInModel);
                        grdWeekDayInModel.Children.Add(btnSelectedCalendarClickViewInModel);

                        return grdWeekDayInModel;
                    };

                    // This spacing of 6 is also part of the scroll offset computed below.
                    StackLayoutCalendarView.Spacing = 6;
                    StackLayoutCalendarView.HeightRequest = 64;
                    StackLayoutCalendarView.ItemTemplate = new DataTemplate(m_DataTemplateCalender);
                }
                // ItemsSource is set to the same list object that was changed above, padding
                // included.
                StackLayoutCalendarView.ItemsSource = m_clsChargedMainAPIModel.Calendar;
                StackLayoutCalendarView.Padding = new Thickness(0, 0, 16, 0);

                if (m_bIsChangedDay)
                {
                    // Integer division gives the index of the selected week. For example, with
                    // iSelectCellIndex 9, a cell width of 41.7 and spacing 6: nWeekCount = 8 / 7 =
                    // 1, and the offset is 1 × 47.7 × 7 + 47.7 ≈ 381.6. When the count is 0, (0 -
                    // 1) / 7 truncates to 0 and dAddWidth stays 0, so the scroll goes to 0.
                    int nWeekCount = (iSelectCellIndex - 1) / 7;
                    double dAddWidth = 0;

                    if (iSelectCellIndex > 0)
                    {
                        dAddWidth = dCellWidth + StackLayoutCalendarView.Spacing;
                    }

                    // The scroll runs on the main thread because it moves a UI element.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The view first jumps to the start without animation, so the animated
                        // scroll that follows always begins from offset 0.
                        await scrollCalendarView?.ScrollToAsync(0d, 0d, false);
                        await scrollCalendarView?.ScrollToAsync(nWeekCount * ((dCellWidth + StackLayoutCalendarView.Spacing) * 7) + dAddWidth, 0, true);
                    });
                }
            }
            catch(Exception exc)
            {
                // On any failure, the tab-blank event is raised with false and the full exception
                // text is written to the server log.
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", exc.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #region 배너 리스트 만들기
        //배너 리스트를 만든다
        private void SetBannerView()
        {
            try
            {
                if (m_clsChargedMainAPIModel == null)
                {
                    return;
                }

                // A missing banner collection hides the whole banner layout before returning.
                if (m_clsChargedMainAPIModel.Banner == null)
                {
                    StackLayoutBannerView.IsVisible = false;
                    return;
                }

                // 배너 뷰의 여러 셀을 생산하는 아이템 템플릿을 만든다
                if (m_DataTemplateBanner == null)
                {
                    // The banner template is built once. Each cell it creates subscribes to the
                    // banner-open and banner-close handlers.
                    m_DataTemplateBanner = () =>
                    {
                        // cell content - 배너뷰
                        InChallengeBannerListViewCell cell = new InChallengeBannerListViewCell();
                        cell.evtBannerButton_Clicked += GoBannerButton_Clicked;
                        cell.evtCloseBannerViewButton_Clicked += CloseBannerViewButton_Clicked;
                        // Each new cell replaces the list's CellBindingModels with its own
                        // GetUrlImage() result.
                        StackLayoutBannerView.CellBindingModels = cell.GetUrlImage();

                        return cell;
                    };

                    StackLayoutBannerView.ItemTemplate = new DataTemplate(m_DataTemplateBanner);
                }

                // Setting ItemsSource makes the list view create cells from the cached template.
                StackLayoutBannerView.ItemsSource = m_clsChargedMainAPIModel.Banner;
            }
            catch (Exception exc)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", exc.ToString(), "", "", "appdebug");
            }
        }

        #endregion


        #region 일일 미션 리스트 만들기
        //일일 미션 리스트를 만든다
        private void SetDailyMissionView()
        {
            try
            {
                if (m_clsChargedMainAPIModel == null)
                {
                    return;
                }

                // Missing contents or a missing daily mission list returns silently, without
                // hiding the list, so the view keeps its previous items.
                if (m_clsChargedMainAPIModel.Contents == null)
                {
                    return;
                }

                if (m_clsChargedMainAPIModel.Contents.DailyMissionList == null)
                {
                    return;
                }

                // 일일 미션 뷰의 여러 셀을 생산하는 아이템 템플릿을 만든다
                if (m_DataTemplateDailyMission == null)
                {
                    // The template is created once and cached. Each new mission cell subscribes to
                    // the content-button and right-button handlers.
                    m_DataTemplateDailyMission = () =>
                    {
                        // cell content - 일일 미션
                        InChallengePremiumListViewCell cell = new InChallengePremiumListViewCell();
                        cell.evtContentButton_Clicked += InChallengePremiumListViewCell_EvtContentButton_Clicked;
                        cell.evtRightButton_Clicked += InChallengePremiumListViewCell_EvtRightButton_Clicked;
                        // As with the banners, each created cell replaces CellBindingModels with
                        // its own GetUrlImage() result.
                        StackLayoutDailyMissionList.CellBindingModels = cell.GetUrlImage();

                        return cell;
                    };

                    StackLayoutDailyMissionList.ItemTemplate = new DataTemplate(m_DataTemplateDailyMission);
                }

                // The mission list is bound to the model's collection as given, without copying or
                // filtering.
                StackLayoutDailyMissionList.ItemsSource = m_clsChargedMainAPIModel.Contents.DailyMissionList;
            }
            catch (Exception exc)
            {
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", exc.ToString(), "", "", "appdebug");
            }
        }

        #endregion


    }
}
