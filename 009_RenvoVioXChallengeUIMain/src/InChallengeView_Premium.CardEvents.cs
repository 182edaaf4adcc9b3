/*
 * Handles the user's taps on this premium in-challenge view: picking a calendar day, jumping to
 * the certificate result date, tapping or closing a banner, folding the mission lists, and the
 * content and right buttons on curriculum and charged mission cards. Most handlers first check
 * GetCheckOfflineView and, when offline, raise EvtShowOfflineMessage and stop. When a handler
 * throws, it raises EvtSetVisibleTabBlank with false and sends the exception text to ServerLog.
 * State is shared through fields: NewCertificateResultDate_Clicked stores m_MoveCalendar and then
 * calls BtnSelectedCalendarClickView_Clicked with null arguments, and
 * CloseBannerViewButton_Clicked stores m_SelectedBanner so SetBannerViewClose can hide it after
 * the server answers. Server requests are built as JSON StringContent, and SetIsLoading(true) is
 * called just before each send.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.UI.Models;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.WelveTra;
using RenvoVio.X.Challenge.UI.Mission;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Text;
using System.Timers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class InChallengeView_Premium : ContentView
    {

        /// <summary>
        /// Selects one calendar cell, restyles every dated cell, records dtCurrentDay, scrolls the
        /// calendar strip to the chosen day and reloads the dashboard. It has two callers. A real
        /// tap passes the Button whose BindingContext is the Calendar. A call with e null, made by
        /// NewCertificateResultDate_Clicked, uses the Calendar kept in m_MoveCalendar. Blank cells,
        /// days after the allowed end and future days are ignored without any change to the view.
        /// </summary>
        private void BtnSelectedCalendarClickView_Clicked(object sender, EventArgs e)
        {
            try
            {

                // When offline, only the offline message is raised, and no cell or field is
                // touched.
                if (GetCheckOfflineView() == true)
                {
                    EvtShowOfflineMessage.Invoke(this, null);
                    return;
                }

                RenvoVio.X.Challenge.UI.Base.Calendar model;
                // The stored model is used only when e is null and m_MoveCalendar is set. If both
                // arguments are null and nothing is stored, the cast below yields null and the
                // method returns at the btn check.
                if (e == null && m_MoveCalendar != null)
                {
                    model = m_MoveCalendar;
                }
                else
                {
                    // The explicit cast throws InvalidCastException when sender is not a Button.
                    // The outer catch logs that exception.
                    var btn = (Button)sender;
                    if (btn == null)
                    {
                        return;
                    }

                    model = (RenvoVio.X.Challenge.UI.Base.Calendar)btn.BindingContext;
                }

                if (model == null)
                {
                    return;
                }

                // A cell with an empty DateDay is not treated as a day. It is rejected here and
                // skipped in both loops below.
                if (string.IsNullOrEmpty(model.DateDay) == true)
                {
                    return;
                }

                DateTime dtChallengeEndDate = DateTime.Now;
                // Midnight is appended before parsing. If parsing fails, TryParse sets the result
                // to DateTime.MinValue, so the initial DateTime.Now is discarded and, after the
                // added day, every real day is rejected below.
                DateTime.TryParse(ClsInterfaceSettings.getInstance().ChallengeEndDate + " 00:00:00", out dtChallengeEndDate);
                // The extra day means that, for an end date D, the cell for D+1 still passes the
                // check below, and only days from D+2 on are refused.
                dtChallengeEndDate = dtChallengeEndDate.AddDays(1);

                if (model.Date > dtChallengeEndDate.Date)
                {
                    return;
                }

                // Even inside the challenge range, a day after today cannot be selected.
                if (model.Date > DateTime.Today.Date)
                {
                    return;
                }

                DateTime dtCheckedDay = DateTime.Now;
                int currentRow = 0;
                bool bIsSelectDay = false;
                // First pass: the cell whose Index matches the model becomes the selected, active
                // cell. Every other dated cell falls back to the today style, which stays active,
                // or the plain active style. Every dated cell gets IsSelectDay set to its own
                // result and IsDayFlag set to true.
                foreach (Grid child in StackLayoutCalendarView.Children)
                {
                    // Children bound to anything other than a Calendar are skipped, so only day
                    // cells are restyled.
                    if (child.BindingContext.GetType() != typeof(RenvoVio.X.Challenge.UI.Base.Calendar))
                    {
                        continue;
                    }
                    RenvoVio.X.Challenge.UI.Base.Calendar calendarView = (RenvoVio.X.Challenge.UI.Base.Calendar)child.BindingContext;

                    if (string.IsNullOrEmpty(calendarView.DateDay) == false)
                    {
                        // The flag is reset for each cell, so at most the cells whose Index equals
                        // the model's are marked selected.
                        bIsSelectDay = false;
                        if (calendarView.Index == model.Index)
                        {
                            bIsSelectDay = true;
                            calendarView.IsDayActive = true;
                            // Selecting a day clears its certificate-result flag.
                            calendarView.IsCertificateResult = false;
                        }
                        else
                        {
                            bIsSelectDay = false;
                            calendarView.IsDayActive = false;
                        }
                        if (bIsSelectDay == true)
                        {
                            calendarView.DayColorType = Base.CalendarDayColorType.IsSelect;
                        }
                        else
                        {
                            // Today keeps IsDayActive true even when another day is selected, so
                            // it still shows as today.
                            if (calendarView.IsToday == true)
                            {
                                calendarView.DayColorType = Base.CalendarDayColorType.IsToday;
                                calendarView.IsDayActive = true;
                            }
                            else
                            {
                                calendarView.DayColorType = Base.CalendarDayColorType.IsActive;
                            }
                        }

                        calendarView.IsSelectDay = bIsSelectDay;
                        calendarView.IsDayFlag = true;
                    }

                }

                // Second pass: it counts the dated cells before the chosen day, which gives
                // currentRow, and stops at the first cell whose Date is on or after the model's
                // Date. With cells in ascending date order, currentRow is the zero-based position
                // of the chosen day among the dated cells.
                dtCheckedDay = DateTime.Today;
                currentRow = 0;
                foreach (Grid child in StackLayoutCalendarView.Children)
                {
                    if (child.BindingContext.GetType() != typeof(RenvoVio.X.Challenge.UI.Base.Calendar))
                    {
                        continue;
                    }
                    RenvoVio.X.Challenge.UI.Base.Calendar calendarView = (RenvoVio.X.Challenge.UI.Base.Calendar)child.BindingContext;

                    if (string.IsNullOrEmpty(calendarView.DateDay) == false)
                    {
                        // dtCurrentDay is set from the matching cell before the break, because
                        // that cell is also the one that meets the stop condition.
                        if (calendarView.Index == model.Index)
                        {
                            this.dtCurrentDay = calendarView.Date;
                        }

                        dtCheckedDay = calendarView.Date;
                        if (calendarView.Date >= model.Date)
                        {
                            break;
                        }
                        currentRow++;
                    }
                }
                // Integer division truncates toward zero. For currentRow 9, (9 - 1) / 7 is 1. For
                // currentRow 0, -1 / 7 is 0. For currentRow 7, the result is 0, and for 8 it is 1.
                int nWeekCount = (currentRow - 1) / 7;
                double displayWidth = ClsInterfaceSettings.getInstance().DisplayWidth;
                // Usable width is the display width minus the strip's left and right margins and a
                // fixed 36.
                double realDisplayWidth = displayWidth - StackLayoutCalendarView.Margin.Left - StackLayoutCalendarView.Margin.Right - 36; //36  = 빈영역 대체
                // Seven cells share the usable width. For example, 350 units give 50 per cell.
                double dCellWidth = realDisplayWidth/ 7.0;
                double dAddWidth = 0;
                // When the chosen day is not the first dated cell, one more cell plus spacing is
                // added to the scroll offset.
                if (currentRow > 0)
                {
                    dAddWidth = dCellWidth + StackLayoutCalendarView.Spacing;
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    // The horizontal offset is nWeekCount times seven steps of cell plus spacing,
                    // plus dAddWidth. With cell 50, spacing 2 and currentRow 9, that is 1 * 52 * 7
                    // + 52 = 416. It runs on the main thread and is not awaited. If
                    // scrollCalendarView is null, the scroll is skipped.
                    scrollCalendarView?.ScrollToAsync(nWeekCount * (dCellWidth + StackLayoutCalendarView.Spacing) * 7 + dAddWidth, 0, true);
                });

                // The changed-day flag is cleared before the dashboard request is started.
                m_bIsChangedDay = false;

                Console.WriteLine("WELVETRA Xamarin : BtnSelectedCalendarClickView_Clicked()");
                // Dashboard data is then requested for the newly chosen day, with false passed to
                // GetDashboardData.
                GetDashboardData(false);
            }
            catch (Exception exc)
            {
                // Exceptions are not rethrown. They raise EvtSetVisibleTabBlank with false, and
                // the text is sent to ServerLog under the appdebug tag. The same pattern closes
                // the other handlers.
                this.EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", exc.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// NewCertificateResultDate_Clicked
        /// </summary> 
        private void NewCertificateResultDate_Clicked(object sender, EventArgs e)
        {
            // Moves the calendar to the day in the main model's CertificateResultDateString. It
            // finds the matching dated cell, stores it in m_MoveCalendar, and reuses
            // BtnSelectedCalendarClickView_Clicked to do the selection, scrolling and reload.
            try
            {
                if (GetCheckOfflineView() == true)
                {
                    EvtShowOfflineMessage.Invoke(this, null);
                    return;
                }

                // The main model must be loaded and must carry a non-empty result date, or nothing
                // happens.
                if (m_clsChargedMainAPIModel == null || string.IsNullOrEmpty(m_clsChargedMainAPIModel.CertificateResultDateString) == true)
                {
                    return;
                }

                DateTime dtCertificateResultDate = DateTime.Now;
                // If parsing fails, the result is DateTime.MinValue, which no real day cell
                // equals.
                DateTime.TryParse(m_clsChargedMainAPIModel.CertificateResultDateString + " 00:00:00", out dtCertificateResultDate);

                // dtCurrentDay is updated here even when no cell matches the date.
                dtCurrentDay = dtCertificateResultDate.Date;
                // The loop takes the first dated Calendar cell whose Date equals the result date,
                // and stops there.
                foreach (Grid child in StackLayoutCalendarView.Children)
                {
                    if (child.BindingContext.GetType() != typeof(RenvoVio.X.Challenge.UI.Base.Calendar))
                    {
                        continue;
                    }
                    RenvoVio.X.Challenge.UI.Base.Calendar calendar = (RenvoVio.X.Challenge.UI.Base.Calendar)child.BindingContext;

                    if (string.IsNullOrEmpty(calendar.DateDay) == false && calendar.Date == dtCertificateResultDate.Date)
                    {
                        m_MoveCalendar = calendar;
                        break;
                    }
                }

                // m_MoveCalendar is not reset in this method, so when no cell matches, any
                // Calendar kept from an earlier call is what gets selected.
                if (m_MoveCalendar != null)
                {
                    // Passing null for both arguments routes the callee into its m_MoveCalendar
                    // branch instead of reading a sender.
                    BtnSelectedCalendarClickView_Clicked(null, null);
                }
            }
            catch (Exception exc)
            {
                this.EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", exc.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// GoBannerButton_Clicked
        /// </summary>
        private void GoBannerButton_Clicked(object sender, RenvoVio.X.Challenge.UI.Base.Banner e)
        {
            // Opens a tapped banner and reports the click. An in-app landing by RendingCode comes
            // first. Otherwise, a WebURL starting with "http" is opened externally. Only when one
            // of these happened is a ChallengeBannerClick record sent through SetMarketingLog.
            try
            {
                if (GetCheckOfflineView() == true)
                {
                    EvtShowOfflineMessage.Invoke(this, null);
                    return;
                }

                // Without both CUID and ChallengeID, loading is switched off and the banner is not
                // opened.
                if (string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().CUID) == true || string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().ChallengeID) == true)
                {
                    SetIsLoading(false);
                    return;
                }

                if (e == null)
                {
                    return;
                }

                bool bIsMoved = false;
                // RendingCode takes precedence, so a banner with both fields never opens its
                // WebURL.
                if (string.IsNullOrEmpty(e.RendingCode) == false)
                {
                    goTimeLineLanding(e.RendingCode, e.RendingData);
                    bIsMoved = true;
                }
                else if (string.IsNullOrEmpty(e.WebURL) == false && e.WebURL.IndexOf("http") == 0)
                {
                    // The IndexOf test accepts any URL that begins with "http", including "https".
                    // If Uri construction or OpenUri throws, the error is swallowed, bIsMoved
                    // stays false and no click is logged.
                    try
                    {
                        Device.OpenUri(new Uri(e.WebURL));
                        bIsMoved = true;
                    }
                    catch { }
                }

                if (bIsMoved == true)
                {
                    // The inner payload is serialized to a string and placed in the JSON field of
                    // an outer envelope that also carries LanguageCode, SPType and UID. The server
                    // therefore receives JSON nested inside a JSON string.
                    object objPostSendObj = new
                    {
                        Syncoption = "",
                        UID = ClsInterfaceSettings.getInstance().UID,
                        DataJSON = "",
                        Type = "",
                        Cuid = ClsInterfaceSettings.getInstance().CUID,
                        ChallengeID = ClsInterfaceSettings.getInstance().ChallengeID,
                        BannerIDX = e.BannerIDX,
                    };

                    HttpContent content = new StringContent(JsonConvert.SerializeObject(
                                new
                                {
                                    LanguageCode = Settings.GeneralServerLanguage//RESX
                                    , SPType = "ChallengeBannerClick"//SPType
                                    , UID = ClsInterfaceSettings.getInstance().UID//UID 
                                    , JSON = JsonConvert.SerializeObject(objPostSendObj),
                                }),
                                Encoding.UTF8,
                                "Application/json");

                    // Loading is switched on just before SetMarketingLog runs. Nothing in this
                    // method switches it off again.
                    SetIsLoading(true);
                    SetMarketingLog(content);
                }
            }
            catch (Exception exc)
            {
                this.EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", exc.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// CloseBannerViewButton_Clicked
        /// </summary>
        private void CloseBannerViewButton_Clicked(object sender, RenvoVio.X.Challenge.UI.Base.Banner e)
        {
            // Hides a banner on the server. It posts a flat JSON object with IsVisible false, not
            // the SPType envelope used for clicks. SetBannerViewClose then updates the banner that
            // is kept in m_SelectedBanner.
            try
            {
                if (GetCheckOfflineView() == true)
                {
                    EvtShowOfflineMessage.Invoke(this, null);
                    return;
                }

                // Missing CUID or ChallengeID ends the attempt with loading switched off.
                if (string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().CUID) == true || string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().ChallengeID) == true )
                {
                    SetIsLoading(false);
                    return;
                }

                if (e == null)
                {
                    return;
                }

                // This must be assigned before SetBannerViewClose is called, because that method
                // reads the field after its awaited request.
                m_SelectedBanner = e;

                object objPostSendObj = new
                {
                    UID = ClsInterfaceSettings.getInstance().UID,
                    ChallengeID = ClsInterfaceSettings.getInstance().ChallengeID,
                    BannerIDX = e.BannerIDX,
                    IsVisible = false
                };

                HttpContent content = new StringContent(JsonConvert.SerializeObject(objPostSendObj),
                                                        Encoding.UTF8, "Application/json");

                SetIsLoading(true);
                SetBannerViewClose(content);
            }
            catch (Exception exc)
            {
                this.EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", exc.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Posts the close request to URL_SET_BANNER_CLOSE, with URL_GET_BANNER_PATH and 10000 as
        /// further arguments to HttpRequestAPI. Only on success does it hide m_SelectedBanner's
        /// content. Because it is async void, callers cannot await it. They continue as soon as the
        /// first await yields.
        /// </summary>
        public async  void SetBannerViewClose(HttpContent httpContent)
        {
            RenvoVio.X.Base.Network.Network api = new RenvoVio.X.Base.Network.Network();
            string url = URL_SET_BANNER_CLOSE;
            RenvoVio.X.Base.Network.Models.ResponseCode result = await api.HttpRequestAPI(url, httpContent, URL_GET_BANNER_PATH, 10000);
            // The do/while(false) block lets break skip the hide step on failure while still
            // reaching the shared SetIsLoading(false) below.
            do
            {
                if (result.IsSuccess == false)
                {
                    break;
                }
                m_SelectedBanner.IsVisibleContent = false;
            }
            while (false);

            // Loading is cleared whether or not the request succeeded.
            SetIsLoading(false);
        }

        /// <summary>
        /// StackLayoutBannerView_EvtComplete
        /// </summary>
        private void StackLayoutBannerView_EvtComplete(object sender, EventArgs e)
        {
            // When the banner layout reports completion, SetIsLoading(false) is queued to the main
            // thread. It therefore runs after this handler returns, not inline.
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    SetIsLoading(false);
                });
            }
            catch (Exception exc)
            {
                this.EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", exc.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// DailyMissionOpen_Clicked
        /// </summary>
        private void DailyMissionOpen_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Each tap flips the daily mission list between shown and hidden.
                StackLayoutDailyMissionList.IsVisible = !StackLayoutDailyMissionList.IsVisible;
            }
            catch (Exception exc)
            {
                this.EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", exc.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// WeeklyMissionOpen_Clicked
        /// </summary>
        private void WeeklyMissionOpen_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Each tap flips the weekly mission list between shown and hidden.
                StackLayoutWeeklyMissionList.IsVisible = !StackLayoutWeeklyMissionList.IsVisible;
            }
            catch (Exception exc)
            {
                this.EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", exc.ToString(), "", "", "appdebug");
            }
        }


        /// <summary>
        /// MissionList_EvtComplete
        /// </summary>
        private void StackLayoutMissionList_EvtComplete(object sender, EventArgs e)
        {
            try
            {
                // Same handling as the banner completion: clearing the loading state is queued to
                // the main thread when the mission list reports completion.
                Device.BeginInvokeOnMainThread(() =>
                {
                    SetIsLoading(false);
                });
            }
            catch (Exception exc)
            {
                this.EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", exc.ToString(), "", "", "appdebug");
            }
        }

        private void InChallengeCurriculumListViewCell_EvtContentButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (GetCheckOfflineView() == true)
                {
                    EvtShowOfflineMessage.Invoke(this, null);
                    return;
                }

                // Both casts throw InvalidCastException when the sender is not a Button or the
                // binding is not a ChargedMissionCard. The catch below logs that exception.
                Button btn = (Button)sender;
                btn.BindingContext.GetType();
                RenvoVio.X.Challenge.UI.Base.ChargedMissionCard selectObj = (RenvoVio.X.Challenge.UI.Base.ChargedMissionCard)btn.BindingContext;

            }
            catch (Exception exc)
            {
                this.EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", exc.ToString(), "", "", "appdebug");
            }
        }

        //인증하기, 커리큘럼 인증하기
        private async void InChallengeCurriculumListViewCell_EvtRightButton_Clicked(object sender, EventArgs e)
        {
            // Handles the right button on a curriculum mission card. For a card that is checked
            // and not auto-certified, it shows an action sheet, which for current Daily missions
            // includes the option to cancel the certificate. An unchecked card on a past day gets
            // an alert and stops, unless the card is auto-certified. Any card that remains is
            // routed by its ImageViewCode to an external link, the curriculum web view page or an
            // in-app landing.
            try
            {
                if (GetCheckOfflineView() == true)
                {
                    EvtShowOfflineMessage.Invoke(this, null);
                    return;
                }

                Button btn = (Button)sender;
                btn.BindingContext.GetType();
                RenvoVio.X.Challenge.UI.Base.CurriculumMissionCard contextData = (RenvoVio.X.Challenge.UI.Base.CurriculumMissionCard)btn.BindingContext;
                if (contextData == null)
                {
                    return;
                }

                Console.WriteLine("WELVETRA Xamarin : InChallengeCurriculumListViewCell_EvtRightButton_Clicked() - (MissionCode:" + contextData.CertificateMissionCode + ")");

                DateTime dtSelectDay = DateTime.Now;
                // dtSelectDay is the day of the loaded dashboard and is compared with dtToDay to
                // decide past versus current. A failed parse gives DateTime.MinValue, which counts
                // as past.
                DateTime.TryParse(this.m_clsChargedMainAPIModel.ToDayString + " 00:00:00", out dtSelectDay);

                //인증취소(Retake)
                if (contextData.IsChecked == true && contextData != null && contextData.IsAutoCertificate == false)
                {
                    List<string> listButtons = new List<string>();

                    // The card is kept in a field because the action-sheet lambda below reads it
                    // after this handler has already returned.
                    m_SelectedCurriculumMissionCardContextData = contextData;

                    // Only a Daily mission whose selected day is on or after dtToDay gets the
                    // extra common_string_46 option. Other checked cards get common_string_52
                    // alone.
                    if (contextData.CertificateMissionCode == (int)ChargedMissionImageType.Daily && dtSelectDay.Date.CompareTo(dtToDay.Date) >= 0)
                    {
                        listButtons.Add(global::RenvoVio.X.Base.Resource.Resx.AppResources.common_string_46);
                        listButtons.Add(global::RenvoVio.X.Base.Resource.Resx.AppResources.common_string_52);
                    }
                    else
                    {
                        listButtons.Add(global::RenvoVio.X.Base.Resource.Resx.AppResources.common_string_52);
                    }


                    // Without a page, no sheet is shown, but the method still returns below, so a
                    // checked card never reaches the routing switch.
                    if (listButtons != null && listButtons.Count > 0 && page != null)
                    {
                        // The sheet runs later on the main thread. This handler reaches its return
                        // without waiting for the user's choice.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            string actionSheet = await page.DisplayActionSheet(global::RenvoVio.X.Base.Resource.Resx.AppResources.common_string_41, global::RenvoVio.X.Base.Resource.Resx.AppResources.common_string_2, null, listButtons.ToArray());

                            // The choice is matched by comparing the returned button text with the
                            // resource string. Only the common_string_46 choice leads to a request
                            // in this lambda.
                            if (actionSheet == global::RenvoVio.X.Base.Resource.Resx.AppResources.common_string_46)
                            {
                                // DisplayAlert with accept and cancel texts returns true only when
                                // the accept button is pressed, so the delete needs a second
                                // confirmation.
                                if (await page.DisplayAlert(global::RenvoVio.X.Base.Resource.Resx.AppResources.common_string_42, global::RenvoVio.X.Base.Resource.Resx.AppResources.common_string_47, global::RenvoVio.X.Base.Resource.Resx.AppResources.common_string_4, global::RenvoVio.X.Base.Resource.Resx.AppResources.common_string_2))
                                {
                                    // Every mission identifier comes from the stored card, and the
                                    // challenge comes from m_nSelectedChallengeID.
                                    object objPostSendObj = new
                                    {
                                        UID = ClsInterfaceSettings.getInstance().UID,
                                        ChallengeID = m_nSelectedChallengeID,
                                        EntryMissionIDX = m_SelectedCurriculumMissionCardContextData.ChallengeMissionIDX,
                                        Cuid = ClsInterfaceSettings.getInstance().CUID,
                                        MissionCode = m_SelectedCurriculumMissionCardContextData.MissionCode,
                                        MissionDay = m_SelectedCurriculumMissionCardContextData.MissionDate,
                                        CertificateMissionCheckIDX = m_SelectedCurriculumMissionCardContextData.CertificateMissionCheckIDX,
                                        ChallengeMissionCheckIDX = m_SelectedCurriculumMissionCardContextData.ChallengeMissionCheckIDX,
                                        CertificateMissionResultIDX = m_SelectedCurriculumMissionCardContextData.CertificateMissionResultIDX
                                    };

                                    // The payload is wrapped in the same envelope as the banner
                                    // click, here with SPType CertificateMissionDelete.
                                    HttpContent content = new StringContent(JsonConvert.SerializeObject(
                                     new
                                     {
                                         LanguageCode = Settings.GeneralServerLanguage//RESX
                                         , SPType = "CertificateMissionDelete"//SPType
                                         , UID = ClsInterfaceSettings.getInstance().UID//UID 
                                         , JSON = JsonConvert.SerializeObject(objPostSendObj),
                                     }),
                                     Encoding.UTF8,
                                     "Application/json");

                                    SetIsLoading(true);
                                    SetCertificateMissionDelete(content);
                                }
                            }
                        });
                    }

                    return;
                }
                else if (contextData.IsChecked == false)
                {
                    // For an unchecked card on a past day, the alert is always shown.
                    // Auto-certified cards then continue to the routing below, and all others stop
                    // here.
                    if (dtSelectDay.Date.CompareTo(dtToDay.Date) < 0)
                    {
                        await page.DisplayAlert(global::RenvoVio.X.Base.Resource.Resx.AppResources.challenge_main_inchallenge_premium_33, global::RenvoVio.X.Base.Resource.Resx.AppResources.challenge_main_inchallenge_premium_34, global::RenvoVio.X.Base.Resource.Resx.AppResources.common_string_1);

                        if (contextData.IsAutoCertificate == false)
                        {
                            return;
                        }
                    }
                }


                // The card is stored again so that the landing, web view and camera flows started
                // below can read it.
                m_SelectedCurriculumMissionCardContextData = contextData;

                // The integer ImageViewCode is cast to ChallengeViewCode. Values outside the enum
                // fall to the default branch.
                switch ((ChallengeViewCode)contextData.ImageViewCode)
                {
                    // A web-view card opens externally only when its link starts with "http". Any
                    // other link breaks out of the switch with no action.
                    case ChallengeViewCode.WebView:
                        {
                            // webview - url 
                            if (contextData.ImageOutLinkURL.IndexOf("http") == 0)
                            {
                                try
                                {
                                    Device.OpenUri(new System.Uri(contextData.ImageOutLinkURL));
                                }
                                catch { }
                                return;
                            }
                        }
                        break;

                    // Scheme cards open the curriculum web view page on the main thread.
                    case ChallengeViewCode.Scheme:
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                GoMissionCurriculumWebviewPage();
                            });
                        }
                        break;
                    // Image, Video and any unrecognised code all go to goTimeLineLanding with the
                    // card's image landing code and data.
                    case ChallengeViewCode.Image:
                    case ChallengeViewCode.Video:
                    default:
                        {
                            m_SelectedCurriculumMissionCardContextData = contextData;
                            goTimeLineLanding(contextData.ImageRendingCode, contextData.ImageRendingData);
                        }
                        break;
                }

            }
            catch (Exception exc)
            {
                // Besides the usual logging, this catch also clears loading, because the delete
                // path may already have switched it on.
                this.EvtSetVisibleTabBlank?.Invoke(this, false);
                SetIsLoading(false);
                ServerLog.ServerWriteLog("Exception", "", exc.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Handles the content button on a charged mission card. A RendingCode starting with "http"
        /// is opened externally on the main thread, with errors swallowed. Any other non-empty code
        /// stores the card and lands in-app. An empty code does nothing.
        /// </summary>
        private void InChallengePremiumListViewCell_EvtContentButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (GetCheckOfflineView() == true)
                {
                    EvtShowOfflineMessage.Invoke(this, null);
                    return;
                }

                Button btn = (Button)sender;
                btn.BindingContext.GetType();
                RenvoVio.X.Challenge.UI.Base.ChargedMissionCard contextData = (RenvoVio.X.Challenge.UI.Base.ChargedMissionCard)btn.BindingContext;
                if (contextData == null)
                {
                    return;
                }
                if (string.IsNullOrEmpty(contextData.RendingCode) == false)
                {
                    if (contextData.RendingCode.IndexOf("http") == 0)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            try
                            {
                                Device.OpenUri(new System.Uri(contextData.RendingCode));
                            }
                            catch { }

                        });
                    }
                    else
                    {
                        // The card is stored before landing so that later flows can refer to it.
                        m_SelectedChargedMissionCardContextData = contextData;
                        goTimeLineLanding(contextData.RendingCode, contextData.RendingData);
                    }
                }
            }
            catch (Exception exc)
            {
                this.EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", exc.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Handles the right button on a charged mission card. An unchecked card on a past day only
        /// gets an alert. A checked card opens an action sheet with delete, retake-photo and detail
        /// options. An unchecked current card opens the camera main page, unless the daily time
        /// limit since the last certificate still applies.
        /// </summary>
        private async void InChallengePremiumListViewCell_EvtRightButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (GetCheckOfflineView() == true)
                {
                    EvtShowOfflineMessage.Invoke(this, null);
                    return;
                }

                Console.WriteLine("WELVETRA Xamarin : InChallengePremiumListViewCell_EvtRightButton_Clicked()");
                Button btn = (Button)sender;
                btn.BindingContext.GetType();
                RenvoVio.X.Challenge.UI.Base.ChargedMissionCard contextData = (RenvoVio.X.Challenge.UI.Base.ChargedMissionCard)btn.BindingContext;
                if (contextData == null)
                {
                    return;
                }
                Console.WriteLine("WELVETRA Xamarin : InChallengePremiumListViewCell_EvtRightButton_Clicked() - 2");
                DateTime dtSelectDay = DateTime.Now;
                // As in the curriculum handler, a failed parse gives DateTime.MinValue, which is
                // treated as a past day.
                DateTime.TryParse(this.m_clsChargedMainAPIModel.ToDayString + " 00:00:00", out dtSelectDay);
                // Unlike the curriculum handler, there is no exception for auto-certified cards:
                // an unchecked card on a past day always stops here.
                if (contextData.IsChecked == false)
                {
                    if (dtSelectDay.Date.CompareTo(dtToDay.Date) < 0)
                    {
                        await page.DisplayAlert(global::RenvoVio.X.Base.Resource.Resx.AppResources.challenge_main_inchallenge_premium_10, global::RenvoVio.X.Base.Resource.Resx.AppResources.challenge_main_inchallenge_premium_11, global::RenvoVio.X.Base.Resource.Resx.AppResources.common_string_1);
                        return;
                    }
                }
                Console.WriteLine("WELVETRA Xamarin : InChallengePremiumListViewCell_EvtRightButton_Clicked() - 3");
                if (contextData.IsChecked)
                {
                    Console.WriteLine("WELVETRA Xamarin : InChallengePremiumListViewCell_EvtRightButton_Clicked() - 4(MissionCode:" + contextData.CertificateMissionCode + ")");
                    List<string> listButtons = new List<string>();

                    m_SelectedChargedMissionCardContextData = contextData;

                    // A Daily mission on the current or a later day offers three options:
                    // common_string_46, common_string_44 and common_string_45. Every other checked
                    // card offers only common_string_45.
                    if (contextData.CertificateMissionCode == (int)ChargedMissionImageType.Daily && dtSelectDay.Date.CompareTo(dtToDay.Date) >= 0)
                    {
                        Console.WriteLine("WELVETRA Xamarin : InChallengePremiumListViewCell_EvtRightButton_Clicked() - 5");
                        listButtons.Add(global::RenvoVio.X.Base.Resource.Resx.AppResources.common_string_46);
                        listButtons.Add(global::RenvoVio.X.Base.Resource.Resx.AppResources.common_string_44);
                        listButtons.Add(global::RenvoVio.X.Base.Resource.Resx.AppResources.common_string_45);
                    }
                    else
                    {
                        Console.WriteLine("WELVETRA Xamarin : InChallengePremiumListViewCell_EvtRightButton_Clicked() - 6");
                        listButtons.Add(global::RenvoVio.X.Base.Resource.Resx.AppResources.common_string_45);
                    }

                    if (listButtons != null && listButtons.Count > 0)
                    {
                        Console.WriteLine("WELVETRA Xamarin : InChallengePremiumListViewCell_EvtRightButton_Clicked() - 7");
                        if (page != null)
                        {
                            // The sheet is handled on the main thread after this handler returns.
                            // The contextData captured in the lambda is the card at the moment of
                            // the tap.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                Console.WriteLine("WELVETRA Xamarin : InChallengePremiumListViewCell_EvtRightButton_Clicked() - 7-2");
                                string actionSheet = await page.DisplayActionSheet(global::RenvoVio.X.Base.Resource.Resx.AppResources.common_string_41, global::RenvoVio.X.Base.Resource.Resx.AppResources.common_string_2, null, listButtons.ToArray());
                                Console.WriteLine("WELVETRA Xamarin : InChallengePremiumListViewCell_EvtRightButton_Clicked() - 8");
                                if (actionSheet == global::RenvoVio.X.Base.Resource.Resx.AppResources.common_string_46)
                                {
                                    if (await page.DisplayAlert(global::RenvoVio.X.Base.Resource.Resx.AppResources.common_string_42, global::RenvoVio.X.Base.Resource.Resx.AppResources.common_string_47, global::RenvoVio.X.Base.Resource.Resx.AppResources.common_string_4, global::RenvoVio.X.Base.Resource.Resx.AppResources.common_string_2))
                                    {
                                        try
                                        {
                                            // The mission code is taken from the card's
                                            // RendingData JSON, not from a card property. If
                                            // deserialization fails, the inner catch clears
                                            // loading and no request is sent.
                                            MissionDetailLandingData missionDetailLandingData = (MissionDetailLandingData)JsonConvert.DeserializeObject(contextData.RendingData, typeof(MissionDetailLandingData));
                                            int nMissionCode = missionDetailLandingData.MissionCode;

                                            object objPostSendObj = new
                                            { 
                                                ChallengeID = m_nSelectedChallengeID,
                                                Cuid = ClsInterfaceSettings.getInstance().CUID,
                                                MissionCode = nMissionCode,
                                                MissionDay = contextData.MissionDate,
                                                MissionType = contextData.MissionType
                                            };

                                            // This delete is posted as a flat JSON object, without
                                            // the SPType envelope.
                                            HttpContent content = new StringContent(JsonConvert.SerializeObject(objPostSendObj),
                                             Encoding.UTF8,
                                             "Application/json");

                                            // The tab-blank event is raised with true before the
                                            // delete starts. The catch paths raise it with false.
                                            this.EvtSetVisibleTabBlank?.Invoke(this, true);
                                            SetIsLoading(true);
                                            SetChargedMissionDelete(content);
                                        } catch
                                        {
                                            SetIsLoading(false);
                                        }
                                    }
                                }
                                else if (actionSheet == global::RenvoVio.X.Base.Resource.Resx.AppResources.common_string_43)
                                {
                                }
                                else if (actionSheet == global::RenvoVio.X.Base.Resource.Resx.AppResources.common_string_44)
                                {
                                    {
                                        // Any earlier camera edit page reference is dropped so
                                        // that a new page is created for this card.
                                        if (m_CameraViewPageEdit != null)
                                        {
                                            m_CameraViewPageEdit = null;
                                        }

                                        DateTime dtCameraMissionCurTime = DateTime.Now;
                                        // The capture time is formatted with en-US names and then
                                        // uppercased, so the weekday appears as, for example,
                                        // "(MON)", with the time on a second line.
                                        string cameraMissionTime = dtCameraMissionCurTime.ToString("yyyy.MM.dd (ddd)\nHH:mm:ss", CultureInfo.CreateSpecificCulture("en-US")).ToUpper();

                                        // 기본정보 셋팅 후
                                        ClsInterfaceSettings.getInstance().CameraMissionTitle = m_SelectedChargedMissionCardContextData.MissionTitle;
                                        // The card's texts and the capture time are first stored
                                        // in the shared settings object and then copied from there
                                        // into the CameraViewModel. CameraMissionWidth is taken
                                        // only from the settings.
                                        ClsInterfaceSettings.getInstance().CameraMissionLinkTitle = global::RenvoVio.X.Base.Resource.Resx.AppResources.challenge_mission_detaillist_25;
                                        ClsInterfaceSettings.getInstance().CameraMissionComment = m_SelectedChargedMissionCardContextData.Comment;
                                        ClsInterfaceSettings.getInstance().CameraMissionQuestionToExpert = m_SelectedChargedMissionCardContextData.QuestionToExpert;
                                        ClsInterfaceSettings.getInstance().CameraMissionTime = cameraMissionTime;
                                        ClsInterfaceSettings.getInstance().CameraMissionCurTime = dtCameraMissionCurTime;

                                        CameraViewModel model = new CameraViewModel();
                                        model.CameraMissionTitle = ClsInterfaceSettings.getInstance().CameraMissionTitle;
                                        model.CameraMissionLinkTitle = ClsInterfaceSettings.getInstance().CameraMissionLinkTitle;
                                        model.CameraMissionComment = ClsInterfaceSettings.getInstance().CameraMissionComment;
                                        model.CameraMissionQuestionToExpert = ClsInterfaceSettings.getInstance().CameraMissionQuestionToExpert;
                                        model.CameraMissionTime = ClsInterfaceSettings.getInstance().CameraMissionTime;
                                        model.CameraMissionCurTime = ClsInterfaceSettings.getInstance().CameraMissionCurTime;
                                        model.CameraMissionWidth = ClsInterfaceSettings.getInstance().CameraMissionWidth;
                                        model.IsUseComment = m_SelectedChargedMissionCardContextData.IsUseComment;
                                        model.IsUseQuestionToExpert = m_SelectedChargedMissionCardContextData.IsUseQuestionToExpert;

                                        // When no challenge ID is selected yet, the ID is taken
                                        // from the settings string. A failed parse leaves the
                                        // field unchanged.
                                        if (m_nSelectedChallengeID < 1)
                                        {
                                            int challengeid = 0;
                                            if (int.TryParse(ClsInterfaceSettings.getInstance().ChallengeID, out challengeid) == true)
                                            {
                                                m_nSelectedChallengeID = challengeid;
                                            }
                                        }
                                        
                                        // A new camera edit page is built for the stored card,
                                        // subscribed to its photo-complete and certificate-rule
                                        // events, and passed to evtShowPage to be displayed.
                                        m_CameraViewPageEdit = new CameraViewPageEdit(m_SelectedChargedMissionCardContextData, model, m_nSelectedChallengeID);
                                        m_CameraViewPageEdit.EventCompletePhoto += this.M_CameraViewPageEdit_EventCompletePhoto;
                                        m_CameraViewPageEdit.EventGoCertificateRulePage += this.M_CameraViewPageEdit_EventGoCertificateRulePage;
                                        this.evtShowPage.Invoke(this, m_CameraViewPageEdit);
                                    }
                                }
                                else if (actionSheet == global::RenvoVio.X.Base.Resource.Resx.AppResources.common_string_45)
                                {
                                    // The common_string_45 option branches on the mission category
                                    // in RendingData. Habit missions switch loading on and request
                                    // mission images for m_nSelectedWeekNum. All other categories
                                    // open the detail list page by ChallengeMissionCheckIDX. A
                                    // deserialization failure clears loading.
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        if (m_SelectedChargedMissionCardContextData != null)
                                        {
                                            try
                                            {
                                                MissionDetailLandingData missionDetailLandingData = (MissionDetailLandingData)JsonConvert.DeserializeObject(m_SelectedChargedMissionCardContextData.RendingData, typeof(MissionDetailLandingData));
                                                ChargedMissionCategoryCode nMissionCode = missionDetailLandingData.MissionCategoryCode;

                                                if (nMissionCode == ChargedMissionCategoryCode.Habit)
                                                {
                                                    this.SetIsLoading(true);
                                                    this.RequestGetMissionImage(m_nSelectedWeekNum);
                                                }
                                                else
                                                {
                                                    GoMissionDetailListPage(m_SelectedChargedMissionCardContextData.ChallengeMissionCheckIDX, false);
                                                }

                                            }catch
                                            {
                                                SetIsLoading(false);
                                            }
                                        }
                                    });
                                }
                            });
                        }
                    }
                }
                else
                {
                    // An unchecked card on a current day is stored before its time limit is
                    // checked.
                    m_SelectedChargedMissionCardContextData = contextData;

                    bool bIsTimeoutMission = false;
                    // The time-limit check runs only when the main model is loaded and its
                    // MissionExecuteLimitTime is positive.
                    if (dtCertificateDateTimeLately != null && m_clsChargedMainAPIModel != null && m_clsChargedMainAPIModel.MissionExecuteLimitTime > 0)
                    {
                        try
                        {
                            MissionDetailLandingData missionDetailLandingData = (MissionDetailLandingData)JsonConvert.DeserializeObject(m_SelectedChargedMissionCardContextData.RendingData, typeof(MissionDetailLandingData));
                            if (missionDetailLandingData != null && missionDetailLandingData.MissionCategoryCode == ChargedMissionCategoryCode.Daily)
                            {
                                // The limit is negated so that it can be subtracted from now. With
                                // a limit of 3 hours, the cut-off is UtcNow minus 3 hours, and a
                                // latest certificate after that cut-off marks the mission as timed
                                // out.
                                int nTimeoutHour = m_clsChargedMainAPIModel.MissionExecuteLimitTime * -1;
                                // If dtCertificateDateTimeLately is null, the lifted comparison
                                // yields null, the greater-than test is false, and the mission is
                                // not treated as timed out.
                                if (dtCertificateDateTimeLately?.CompareTo(DateTime.UtcNow.AddHours(nTimeoutHour)) > 0)
                                {
                                    bIsTimeoutMission = true;
                                }
                            }
                        }
                        catch { }
                    }
                    // A timed-out mission only shows the premium_35 alert. Otherwise, the camera
                    // main page is opened on the main thread.
                    if (bIsTimeoutMission == true)
                    {
                        await page.DisplayAlert("", global::RenvoVio.X.Base.Resource.Resx.AppResources.challenge_main_inchallenge_premium_35, global::RenvoVio.X.Base.Resource.Resx.AppResources.common_string_1);
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() => { GoMissionCameraMainPage(); });
                    }
                }
            }
            catch (Exception exc)
            {
                // Clears loading as well as logging, since the delete and Habit paths switch it on
                // before any failure could occur.
                this.EvtSetVisibleTabBlank?.Invoke(this, false);
                SetIsLoading(false);
                ServerLog.ServerWriteLog("Exception", "", exc.ToString(), "", "", "appdebug");
            }
        }


    }
}
