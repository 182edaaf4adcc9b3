using System;
using System.Collections.ObjectModel;
using System.Globalization;
#if !WIDGET
using System.Linq;
using System.Net.Http;
#endif
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xam.Plugin.WebView.Abstractions;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.UI.Shared;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.Mission;
using RenvoVio.X.Challenge.UI.Badge;
using RenvoVio.X.Challenge.UI.Info;
using RenvoVio.X.Challenge.UI.WelveTra;
#if !WIDGET
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource.Resx;
#endif
using Newtonsoft.Json;
namespace RenvoVio.X.Challenge.UI.Main
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class InChallengeView_New : ContentView, IDisposable
	{
		private void SetWelveTraData()
		{
			string strTemp = "";
			try { 
				SetGradeImage(clsChallengeDashboardModel.TotalGrade); 
				strTemp = RenvoVio.X.Base.Resource.Resx.AppResources.challenge_main_mainview_New_7; 
				if (string.IsNullOrEmpty(clsChallengeDashboardModel.ElapsedDay) || clsChallengeDashboardModel.ElapsedDay == "-") { 
					clsChallengeDashboardModel.ElapsedDay = "0"; 
					strTemp = strTemp.Replace("#DAY#", clsChallengeDashboardModel.ElapsedDay); 
				} 
				else { 
					strTemp = strTemp.Replace("#DAY#", clsChallengeDashboardModel.ElapsedDay); 
				} 
				if (string.IsNullOrEmpty(clsChallengeDashboardModel.TotalChangeRatio) || clsChallengeDashboardModel.TotalChangeRatio == "-") { 
					clsChallengeDashboardModel.TotalChangeRatio = "0"; 
					strTemp = strTemp.Replace("#PERCENT#", clsChallengeDashboardModel.TotalChangeRatio); 
				} 
				else { 
					strTemp = strTemp.Replace("#PERCENT#", clsChallengeDashboardModel.TotalChangeRatio); 
				} 
				lblWelveTraScoreSub.Text = strTemp; 
			} 
			catch (Exception ex) { 
				ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug"); 
			} 
			float fDiffSMM_Recent = 0.0f; 
			float fDiffSMM_Start = 0.0f; 
			float fDiffBFM_Recent = 0.0f; 
			float fDiffBFM_Start = 0.0f; 
			int iWelveTraRanking = 0; 
			int iWelveTraRankingTotalCount = 0; 
			string strDiffSMM_Recent = string.Empty; 
			string strDiffSMM_Start = string.Empty; 
			string strDiffBFM_Recent = string.Empty; 
			string strDiffBFM_Start = string.Empty; 
			string strWelveTraRanking = string.Empty; 
			string strWelveTraRankingTotalCount = string.Empty; 
			try { 
				fDiffSMM_Recent = 0.0f; 
				float.TryParse(clsChallengeDashboardModel.DiffSMM_Recent, out fDiffSMM_Recent); 
				fDiffSMM_Start = 0.0f; 
				float.TryParse(clsChallengeDashboardModel.DiffSMM_Start, out fDiffSMM_Start); 
				fDiffBFM_Recent = 0.0f; 
				float.TryParse(clsChallengeDashboardModel.DiffBFM_Recent, out fDiffBFM_Recent); 
				fDiffBFM_Start = 0.0f; 
				float.TryParse(clsChallengeDashboardModel.DiffBFM_Start, out fDiffBFM_Start); 
				int.TryParse(clsChallengeDashboardModel.WelveTraRanking, out iWelveTraRanking); 
				int.TryParse(clsChallengeDashboardModel.WelveTraRankingTotalCount, out iWelveTraRankingTotalCount); 
				strDiffSMM_Recent = String.Format("{0:0.0}", fDiffSMM_Recent); 
				strDiffSMM_Start = String.Format("{0:0.0}", fDiffSMM_Start); 
				strDiffBFM_Recent = String.Format("{0:0.0}", fDiffBFM_Recent); 
				strDiffBFM_Start = String.Format("{0:0.0}", fDiffBFM_Start); 
				strWelveTraRanking = iWelveTraRanking.ToString(); 
				strWelveTraRankingTotalCount = iWelveTraRankingTotalCount.ToString(); 
			} 
			catch (Exception ex) { 
				ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug"); 
			} 
			try { 
				if (fDiffSMM_Recent != 0) 
				{ 
					if (fDiffSMM_Recent > 0) { 
						strDiffSMM_Recent = "+" + new CommonUtils().ConvertKgToFloat(fDiffSMM_Recent, "0.0"); 
					} 
					else { 
						strDiffSMM_Recent = new CommonUtils().ConvertKgToFloat(fDiffSMM_Recent, "0.0") ?? ""; 
					} 
				} 
				else { 
					strDiffSMM_Recent = "+0.0"; 
				} 
				if (fDiffSMM_Start != 0) { 
					if (fDiffSMM_Start > 0) { 
						strDiffSMM_Start = "+" + new CommonUtils().ConvertKgToFloat(fDiffSMM_Start, "0.0"); 
					} 
					else { 
						strDiffSMM_Start = new CommonUtils().ConvertKgToFloat(fDiffSMM_Start, "0.0") ?? ""; 
					} 
				} 
				else { 
					strDiffSMM_Start = "+0.0"; 
				} 
				if (fDiffBFM_Recent != 0) { 
					if (fDiffBFM_Recent > 0) { 
						strDiffBFM_Recent = "+" + new CommonUtils().ConvertKgToFloat(fDiffBFM_Recent, "0.0"); 
					} 
					else { 
						strDiffBFM_Recent = new CommonUtils().ConvertKgToFloat(fDiffBFM_Recent, "0.0") ?? ""; 
					} 
				} 
				else { 
					strDiffBFM_Recent = "-0.0"; 
				} 
				if (fDiffBFM_Start != 0) { 
					if (fDiffBFM_Start > 0) { 
						strDiffBFM_Start = "+" + new CommonUtils().ConvertKgToFloat(fDiffBFM_Start, "0.0"); 
					} 
					else { 
						strDiffBFM_Start = new CommonUtils().ConvertKgToFloat(fDiffBFM_Start, "0.0") ?? ""; 
					} 
				} 
				else { 
					strDiffBFM_Start = "-0.0"; 
				} 
				if (string.IsNullOrEmpty(clsChallengeDashboardModel.DiffSMM_Recent) || clsChallengeDashboardModel.DiffSMM_Recent == "-") { 
					lblDiffSMM_Recent.Text = "0.0"; 
				} 
				else { 
					lblDiffSMM_Recent.Text = strDiffSMM_Recent; 
				} 
				if (!string.IsNullOrEmpty(strDiffSMM_Start) && !string.IsNullOrEmpty(lblDiffSMM_Recent.Text)) { 
					double dWidth = TextUtils.GetTextSize(lblDiffSMM_Recent.Text, 400, lblDiffSMM_Recent.FontSize); 
					lblDiffSMM_Start.Margin = new Thickness(dWidth, lblDiffSMM_Start.Margin.Top, lblDiffSMM_Start.Margin.Right, lblDiffSMM_Start.Margin.Bottom); 
					lblDiffSMM_Start.Text = " /" + strDiffSMM_Start; 
				} 
				if (string.IsNullOrEmpty(clsChallengeDashboardModel.DiffBFM_Recent) || clsChallengeDashboardModel.DiffBFM_Recent == "-") { 
					lblDiffBFM_Recent.Text = "0.0"; 
				} 
				else { 
					lblDiffBFM_Recent.Text = strDiffBFM_Recent; 
				} 
				if (!string.IsNullOrEmpty(strDiffBFM_Start) && !string.IsNullOrEmpty(lblDiffBFM_Recent.Text)) { 
					double dWidth = TextUtils.GetTextSize(lblDiffBFM_Recent.Text, 400, lblDiffBFM_Recent.FontSize); 
					lblDiffBFM_Start.Margin = new Thickness(dWidth, lblDiffBFM_Start.Margin.Top, lblDiffBFM_Start.Margin.Right, lblDiffBFM_Start.Margin.Bottom); 
					lblDiffBFM_Start.Text = " /" + strDiffBFM_Start; 
				} 
				lblWelveTraRanking.Text = strWelveTraRanking; 
				if (!string.IsNullOrEmpty(strWelveTraRankingTotalCount) && !string.IsNullOrEmpty(lblWelveTraRanking.Text)) { 
					double dWidth = TextUtils.GetTextSize(lblWelveTraRanking.Text, 400, lblWelveTraRanking.FontSize); 
					lblWelveTraRankingTotalCount.Margin = new Thickness(dWidth, lblWelveTraRankingTotalCount.Margin.Top, lblWelveTraRankingTotalCount.Margin.Right, lblWelveTraRankingTotalCount.Margin.Bottom); 
					lblWelveTraRankingTotalCount.Text = " /" + strWelveTraRankingTotalCount; 
				} 
			} 
			catch (Exception ex) { 
				ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug"); 
			} 
			try { 
				Color colorWelveTraGrade = Color.Black; 
				switch (clsChallengeDashboardModel.TotalColor) { 
				case "1": 
					colorWelveTraGrade = COLOR_GRADE_1; 
					break; 
				case "2": 
					colorWelveTraGrade = COLOR_GRADE_2; 
					break; 
				case "3": 
					colorWelveTraGrade = COLOR_GRADE_3; 
					break; 
				case "4": 
					colorWelveTraGrade = COLOR_GRADE_4; 
					break; 
				case "5": 
					colorWelveTraGrade = COLOR_GRADE_5; 
					break; 
				} 
				float nPoint = 0.0f; 
				float.TryParse(clsChallengeDashboardModel.TotalChangeRatio, out nPoint); 
				ClsLineGauge cgLineGraph = new ClsLineGauge(100, nPoint, colorWelveTraGrade, (int)gridWelveTraGradeGraph.WidthRequest, (int)gridWelveTraGradeGraph.HeightRequest); 
				gridWelveTraGradeGraph.Children.Clear(); 
				gridWelveTraGradeGraph.Children.Add(cgLineGraph); 
			} 
			catch (Exception ex) { 
				ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug"); 
			} 
			lblDiffSMM_Recent.IsVisible = true; 
			lblDiffSMM_Start.IsVisible = true; 
			lblDiffBFM_Recent.IsVisible = true; 
			lblDiffBFM_Start.IsVisible = true; 
			lblWelveTraRanking.IsVisible = true; 
			lblWelveTraRankingTotalCount.IsVisible = true; 
		} 
		private void SetMissionData() 
		{ 
			try { 
				string strTemp = ""; 
				if (clsChallengeDashboardModel != null) 
				{ 
					if (string.IsNullOrEmpty(clsChallengeDashboardModel.MissionComplete) || clsChallengeDashboardModel.MissionComplete == "-") { 
						lblMissionScore.Text = "-"; 
					} 
					int iResult = 0; 
					int iMissionCompleteRate = 0; 
					if (!string.IsNullOrEmpty(clsChallengeDashboardModel.MissionComplete)) { 
						int.TryParse(clsChallengeDashboardModel.MissionComplete, out iResult); 
						lblMissionScore.Text = iResult.ToString(); 
					} 
					else { 
						lblMissionScore.Text = "-"; 
					} 
					try { 
						strTemp = RenvoVio.X.Base.Resource.Resx.AppResources.challenge_main_mainview_New_8; 
						int.TryParse(clsChallengeDashboardModel.MissionCompleteRate, out iMissionCompleteRate); 
						if (string.IsNullOrEmpty(clsChallengeDashboardModel.MissionCompleteRate) || clsChallengeDashboardModel.MissionCompleteRate == "-") { 
							clsChallengeDashboardModel.MissionCompleteRate = "0"; 
							strTemp = strTemp.Replace("#PERCENT#", clsChallengeDashboardModel.MissionCompleteRate); 
						} 
						else { 
							strTemp = strTemp.Replace("#PERCENT#", iMissionCompleteRate.ToString()); 
						} 
						lblMissionScoreSub.Text = strTemp; 
					} 
					catch (Exception ex) { 
						Console.WriteLine("ERROR : " + ex.ToString()); 
					} 
					int iMissionToday = 0; 
					int iMissionTodayTotal = 0; 
					int iMissionComplete = 0; 
					int iMissionTotal = 0; 
					int iMissionRanking = 0; 
					int iMissionRankingTotalCount = 0; 
					int.TryParse(clsChallengeDashboardModel.MissionToday, out iMissionToday); 
					int.TryParse(clsChallengeDashboardModel.MissionTodayTotal, out iMissionTodayTotal); 
					int.TryParse(clsChallengeDashboardModel.MissionComplete, out iMissionComplete); 
					int.TryParse(clsChallengeDashboardModel.MissionTotal, out iMissionTotal); 
					int.TryParse(clsChallengeDashboardModel.MissionRanking, out iMissionRanking); 
					int.TryParse(clsChallengeDashboardModel.MissionRankingTotalCount, out iMissionRankingTotalCount); 
					if (string.IsNullOrEmpty(clsChallengeDashboardModel.MissionToday) || clsChallengeDashboardModel.MissionToday == "-") { 
						lblMissionToday.Text = "0"; 
						lblMissionTodayTotal.IsVisible = false; 
					} 
					else { 
						lblMissionToday.Text = iMissionToday.ToString(); 
						lblMissionTodayTotal.IsVisible = true; 
					} 
					if (lblMissionTodayTotal.IsVisible) { 
						double dWidth = 0; 
						if (!string.IsNullOrEmpty(lblMissionToday.Text)) { 
							dWidth = TextUtils.GetTextSize(lblMissionToday.Text, 400, lblMissionToday.FontSize); 
						} 
						lblMissionTodayTotal.Margin = new Thickness(dWidth, lblMissionTodayTotal.Margin.Top, lblMissionTodayTotal.Margin.Right, lblMissionTodayTotal.Margin.Bottom); 
						lblMissionTodayTotal.Text = " /" + iMissionTodayTotal.ToString(); 
					} 
					if (string.IsNullOrEmpty(clsChallengeDashboardModel.MissionComplete) || clsChallengeDashboardModel.MissionComplete == "-") { 
						lblMissionComplete.Text = "0"; 
						lblMissionTotal.IsVisible = false; 
					} 
					else { 
						lblMissionComplete.Text = iMissionComplete.ToString(); 
						lblMissionTotal.IsVisible = true; 
					} 
					if (lblMissionTotal.IsVisible) { 
						double dWidth = 0; 
						if (!string.IsNullOrEmpty(lblMissionComplete.Text)) { 
							dWidth = TextUtils.GetTextSize(lblMissionComplete.Text, 400, lblMissionComplete.FontSize); 
						} 
						lblMissionTotal.Margin = new Thickness(dWidth, lblMissionTotal.Margin.Top, lblMissionTotal.Margin.Right, lblMissionTotal.Margin.Bottom); 
						lblMissionTotal.Text = " /" + iMissionTotal.ToString(); 
					} 
					if (string.IsNullOrEmpty(clsChallengeDashboardModel.MissionRanking) || clsChallengeDashboardModel.MissionRanking == "-") { 
						lblMissionRanking.Text = "0"; 
						lblMissionRankingTotalCount.IsVisible = false; 
					} 
					else { 
						lblMissionRanking.Text = iMissionRanking.ToString(); 
						lblMissionRankingTotalCount.IsVisible = true; 
					} 
					if (lblMissionRankingTotalCount.IsVisible) { 
						double dWidth = 0; 
						if (!string.IsNullOrEmpty(lblMissionRanking.Text)) { 
							dWidth = TextUtils.GetTextSize(lblMissionRanking.Text, 400, lblMissionRanking.FontSize); 
						} 
						lblMissionRankingTotalCount.Margin = new Thickness(dWidth, lblMissionRankingTotalCount.Margin.Top, lblMissionRankingTotalCount.Margin.Right, lblMissionRankingTotalCount.Margin.Bottom); 
						lblMissionRankingTotalCount.Text = " /" + iMissionRankingTotalCount.ToString(); 
					} 
				} 
				else { 
					lblMissionScore.Text = "-"; 
				} 
				try { 
					bool bIsChallengeUserEnd = ClsInterfaceSettings.getInstance().IsChallengeUserEnd; 
				} 
				catch (Exception ex) { 
					ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug"); 
				} 
				float nPoint = 0.0f; 
				float.TryParse(clsChallengeDashboardModel.MissionCompleteRate, out nPoint); 
				ClsLineGauge cgLineGraph = new ClsLineGauge(100, nPoint, Color.Red, (int)gridMissionGradeGraph.WidthRequest, (int)gridMissionGradeGraph.HeightRequest); 
				gridMissionGradeGraph.Children.Clear(); 
				gridMissionGradeGraph.Children.Add(cgLineGraph); 
			} 
			catch (Exception ex) { 
				EvtSetVisibleTabBlank?.Invoke(this, false); 
				ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug"); 
			} 
		} 
		private void SetNotiHelperView() 
		{ 
			try { 
				if (clsChallengeDashboardModel.MyPopupView != null) { 
					gridAdView.BindingContext = clsChallengeDashboardModel.MyPopupView; 
				} 
			} 
			catch (Exception ex) { 
				EvtSetVisibleTabBlank?.Invoke(this, false); 
				ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug"); 
			} 
		} 
		private void SetTimeLineDateTime() 
		{ 
			try { 
				string strCurrentDate = dtCurrentDay.ToString("yy.MM.dd ddd", CultureInfo.CurrentCulture); 
				double dWidth = 0; 
				if (!string.IsNullOrEmpty(strCurrentDate)) { 
					dWidth = TextUtils.GetTextSize(strCurrentDate, 400, lblTimeLineDateTime.FontSize); 
				} 
				lblTimeLineDateTime.Text = strCurrentDate; 
				lblTimeLineDateTimeCopy.Text = strCurrentDate;
				lblTimeLineDateTime.WidthRequest = dWidth + 16; 
				lblTimeLineDateTimeCopy.WidthRequest = dWidth + 16; 
				int nDurationResult = -1; 
				if (clsChallengeDashboardModel != null && clsChallengeDashboardModel.ChallengeStartDate != null) { 
					nDurationResult = SetValidateCurrentDay(clsChallengeDashboardModel.ChallengeStartDate); 
				} 
				if (nDurationResult <= 0) { 
					btnTimeLineDateTimeLeft.IsEnabled = false; 
					btnTimeLineDateTimeLeftCopy.IsEnabled = btnTimeLineDateTimeLeft.IsEnabled; 
				} 
				else { 
					btnTimeLineDateTimeLeft.IsEnabled = true; 
					btnTimeLineDateTimeLeftCopy.IsEnabled = btnTimeLineDateTimeLeft.IsEnabled; 
				} 
				btnTimeLineDateTimeLeftBlank.IsEnabled = btnTimeLineDateTimeLeft.IsEnabled; 
				btnTimeLineDateTimeLeftCopyBlank.IsEnabled = btnTimeLineDateTimeLeftCopy.IsEnabled; 

				if (clsChallengeDashboardModel != null && clsChallengeDashboardModel.ChallengeEndDate != null) { 
					nDurationResult = SetValidateCurrentDay(clsChallengeDashboardModel.ChallengeEndDate); 
				} 
				if (nDurationResult >= 0) { 
					btnTimeLineDateTimeRight.IsEnabled = false; 
					btnTimeLineDateTimeRightCopy.IsEnabled = btnTimeLineDateTimeRight.IsEnabled; 
				} 
				else { 
					btnTimeLineDateTimeRight.IsEnabled = true; 
					btnTimeLineDateTimeRightCopy.IsEnabled = btnTimeLineDateTimeRight.IsEnabled; 
				} 
				DateTime dtEnd = DateTime.Today.Date; 
				nDurationResult = SetValidateCurrentDay(dtEnd.ToString("yyyy-MM-dd")); 
				if (nDurationResult >= 0) { 
					btnTimeLineDateTimeRight.IsEnabled = false; 
					btnTimeLineDateTimeRightCopy.IsEnabled = btnTimeLineDateTimeRight.IsEnabled; 
				} 
				btnTimeLineDateTimeRightBlank.IsEnabled = btnTimeLineDateTimeRight.IsEnabled; 
				btnTimeLineDateTimeRightCopyBlank.IsEnabled = btnTimeLineDateTimeRightCopy.IsEnabled; 
			} 
			catch (Exception ex) { 
				EvtSetVisibleTabBlank?.Invoke(this, false); 
				ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug"); 
			} 
		} 
		private int SetValidateCurrentDay(string strDate) 
		{ 
			int nResult = 0; 
			try { 
				DateTime dtStart = DateTime.Today; 
				DateTime.TryParseExact(strDate, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dtStart); 
				nResult = dtCurrentDay.Date.CompareTo(dtStart.Date); 
			} 
			catch (Exception ex) { 
				EvtSetVisibleTabBlank?.Invoke(this, false); 
				ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug"); 
			} 
			return nResult; 
		} 
		private void SetChallengeTimelineList() 
		{ 
			try { 
				if (clsChallengeDashboardModel.TimelineData == null) { 
					SetIsLoading(false); 
					return; 
				} 
				if (m_DataTemplateMission == null) { 
					m_DataTemplateMission = new Func<object>(() => { 
						InChallengeTimeListViewCell cell = new InChallengeTimeListViewCell(); 
						cell.evtContentButton_Clicked += new EventHandler(InChallengeTimeListViewCell_EvtContentButton_Clicked); 
						cell.evtRightButton_Clicked += new EventHandler(InChallengeTimeListViewCell_EvtRightButton_Clicked); 
						cell.evtExternAddButton_Clicked += new EventHandler(InChallengeTimeListViewCell_EvtExternAddButton_Clicked); 
						cell.evtExternCloseButton_Clicked += new EventHandler(InChallengeTimeListViewCell_EvtExternCloseButton_Clicked); 
						return cell; 
					}); 
				} 
				if (m_MissionIsGroupTitleInfos == null) { 
					m_MissionIsGroupTitleInfos = new ObservableCollection<bool>(); 
				} 
				bool bIsGroup = true; 
				string previousKey = string.Empty; 
				m_MissionIsGroupTitleInfos.Clear(); 
				bool bIsCheckCurrentTime = false; 
				for (int i = 0; i < clsChallengeDashboardModel.TimelineData.Count; i++) { 
					ChallengeDashboardV2_Timeline timelineModel = clsChallengeDashboardModel.TimelineData[i]; 
					if (!string.IsNullOrEmpty(timelineModel.Time)) { 
						timelineModel.RowIndex = i; 
						if (string.IsNullOrEmpty(previousKey) || !timelineModel.Time.Equals(previousKey)) { 
							bIsGroup = true; 
						} 
						else { 
							bIsGroup = false; 
						} 
						if (i == 0) { 
							timelineModel.IsVisibleTopLine = false; 
						} 
						else { 
							timelineModel.IsVisibleTopLine = true; 
						} 
						if (i == clsChallengeDashboardModel.TimelineData.Count - 1) { 
							timelineModel.IsVisibleBottomLine = false; 
						} 
						else { 
							timelineModel.IsVisibleBottomLine = true; 
						} 
						m_MissionIsGroupTitleInfos.Add(bIsGroup); 
						DateTime timeValue = DateTime.Today; 
						DateTime.TryParseExact(timelineModel.Time, "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out timeValue); 
						if (dtCurrentDay.Date.CompareTo(DateTime.Today.Date) == 0) { 
							if (!bIsCheckCurrentTime) { 
								if (i < clsChallengeDashboardModel.TimelineData.Count - 1) { 
									DateTime timeNextValue = DateTime.Today; 
									DateTime.TryParseExact(clsChallengeDashboardModel.TimelineData[i + 1].Time, "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out timeNextValue); 
									if (DateTime.Compare(DateTime.Now, timeNextValue) < 0) { 
										timelineModel.IsCurrentLine = false; 
										Device.BeginInvokeOnMainThread(() => { 
											timelineModel.IsCurrentLine = true; 
										}); 
										timelineModel.CurrentLineStyle = STYLE_GROUP_HEADER; 
										m_strCurrentGroupCode = timelineModel.Time; 
										bIsCheckCurrentTime = true; 
									} 
								} 
								else { 
									timelineModel.IsCurrentLine = false; 
									Device.BeginInvokeOnMainThread(() => { 
										timelineModel.IsCurrentLine = true; 
									}); 
									timelineModel.CurrentLineStyle = STYLE_GROUP_HEADER; 
									m_strCurrentGroupCode = timelineModel.Time; 
									bIsCheckCurrentTime = true; 
								} 
							} 
							else { 
								timelineModel.IsCurrentLine = false; 
							} 
						} 
						else { 
							timelineModel.IsCurrentLine = false; 
						} 
						var formatTime = timeValue.ToString("hh:mm tt"); 
						if (timelineModel.Time.Equals("00:00")) { 
							formatTime = formatTime.Replace("12:00", "00:00"); 
						} 
						timelineModel.TimeText = formatTime; 
						previousKey = timelineModel.Time; 
					} 
				} 
				bool bIsStart = false; 
				if (pnllisTimeLine.LoadItemsSource == null || pnllisTimeLine.LoadItemsSource.ToList().Count() < 1) { 
					bIsStart = true; 
				} 
				pnllisTimeLine.IsGroupTitleInfos = m_MissionIsGroupTitleInfos; 
				pnllisTimeLine.ItemTemplate = new DataTemplate(m_DataTemplateMission); 
				pnllisTimeLine.FirstDataCount = 3; 
				pnllisTimeLine.IsAllData = m_IsTimeLineAllData; 
				if (bIsStart) { 
					if (pnllisTimeLine != null && pnllisTimeLine.Children.Count > 0) { 
						pnllisTimeLine.HeightRequest = pnllisTimeLine.Children[pnllisTimeLine.Children.Count - 1].Y + pnllisTimeLine.Children[pnllisTimeLine.Children.Count - 1].Height; 
					} 
					Task.Run(() => { 
						Device.BeginInvokeOnMainThread(async () => { 
							pnllisTimeLine.ItemsSource = clsChallengeDashboardModel.TimelineData; 
							await pnllisTimeLine.AddView(3); 
						}); 
					}); 
				} 

				int nDiffDDay = 0; 
				int.TryParse(clsChallengeDashboardModel.ChallengeDDay, out nDiffDDay); 
				if (nDiffDDay >= 0) { 
					nDiffDDay = Math.Abs(nDiffDDay); 
					string strDDayText = RenvoVio.X.Base.Resource.Resx.AppResources.challenge_main_mainview_New_10; 
					strDDayText = strDDayText.Replace("#DAY#", nDiffDDay.ToString()); 
					lblTimeLineHeaderDDay.Text = strDDayText; 
					lblTimeLineHeaderDDayCopy.Text = strDDayText; 
				} 
				else { 
					nDiffDDay = Math.Abs(nDiffDDay); 
					string strDDayText = RenvoVio.X.Base.Resource.Resx.AppResources.challenge_main_mainview_New_10; 
					strDDayText = strDDayText.Replace("#DAY#", 0.ToString()); 
					lblTimeLineHeaderDDay.Text = strDDayText; 
					lblTimeLineHeaderDDayCopy.Text = strDDayText; 
				} 
				if (m_bIdMoveToNow) { 
					Device.StartTimer(TimeSpan.FromSeconds(0.5), () => { 
						TimeLineMoveToday_Clicked(this, null); 
						return false; 
					}); 
				} 
				SetIsLoading(false); 
				m_bIdMoveToNow = false; 
			} 
			catch (Exception ex) { 
				EvtSetVisibleTabBlank?.Invoke(this, false); 
				ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug"); 
			} 
		} 
		private async System.Threading.Tasks.Task CallingMethod()
		{
			Device.BeginInvokeOnMainThread(async () =>{
				await pnllisTimeLine.AddView(100);
			});
		}
	}
}
