/*
 * Shows one user's challenge progress as a map, two rows of labels and four bar graphs, all filled
 * from a single server request made when the view is built. The constructor first draws dash
 * placeholders and empty graphs. GetWelveTraMapData then fetches the list of measurements, finds
 * the challenge start entry and the entry just before the goal entry, and calls SetDateFilter,
 * SetChallengeGoalDiff, SetWelveTraMap and SetWelveTraBarGraph in that order. The same chain runs
 * again whenever the arrow buttons or the modal picker change the selected index, so every part
 * reads the shared list and index fields and needs SetDateFilter to have run first. The zoom
 * buttons redraw only the map, and Dispose releases the graphs, layouts and data once.
 */
#region Using
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Resource.Style;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.UI.Shared;
#endregion

namespace RenvoVio.X.Challenge.UI.WelveTra
{
    public partial class ChallengeWelveTraMapView : ContentView, IDisposable
    {
        #region 전역변수
        /// <summary>
        /// Endpoint names handed to Network.HttpRequestAPI; the request made in this view sends
        /// URL_GET_WELVETRA_MAP_DATA.
        /// </summary>
        private const string URL_GET_WELVETRA_MAP_DATETIMES = "GetWelveTraMapDatetimes";
        private const string URL_GET_WELVETRA_MAP_DATA = "GetWelveTraMapData";
        private const string URL_GET_WELVETRA_CHANGE_DATA = "GetWelveTraChangeData";

        /// <summary>
        /// Host page, kept so the share action and failed loads can show alerts.
        /// </summary>
        private readonly Page page;
        /// <summary>
        /// Datetimes string of the shown entry, in yyyyMMddHHmmss form. It stays empty until the
        /// first SetDateFilter call, and SetDateFilter treats that emptiness as the first run and
        /// jumps to the last challenge index. MakeWelveTraMapData also matches this string against
        /// the map entries to move the mark.
        /// </summary>
        private string m_strSelectedDatetimes = "";
        // 현재 유효한 선택된 인바디검사결과 일자 인덱스
        private int m_nWelveTraDatetimesIdx = 0;
        /// <summary>
        /// Requested index, set by the arrows or the picker; ChangeDateFilter copies it into
        /// m_nWelveTraDatetimesIdx only when the two differ.
        /// </summary>
        private int m_nChangedSelectedDatetimesIdx = 0;
        /// <summary>
        /// Index of the first bCHALLENGE entry, and the index just before a cGOAL entry; -1 means
        /// not found. All drawing code indexes the list with these, so the list must hold both
        /// kinds of entry, with the goal entry at last + 1.
        /// </summary>
        private int m_nChallengeStartDatetimesIdx = -1;
        private int m_nChallengeLastDatetimesIdx = -1;

        /// <summary>
        /// Server list in the order received: entries before the start, the challenge entries, then
        /// the goal entry. Numbers arrive as strings and are parsed with the invariant culture
        /// where they are read.
        /// </summary>
        private List<ClsChallengeWelveTraDataModel> clsChallengeWelveTraDatas = null;
        /// <summary>
        /// Map input built once from the list by MakeWelveTraMapData; later redraws reuse it and
        /// only move the mark.
        /// </summary>
        private WelveTraMapData clsWelveTraMapData = null;
        /// <summary>
        /// Raised with false and a null sender when a load finishes, whether it succeeded or
        /// failed.
        /// </summary>
        public event EventHandler<bool> EvtIsLoading;

        /// <summary>
        /// Modal picker opened by SelectDateTime_Clicked; kept so the close handlers and Dispose
        /// can dispose it.
        /// </summary>
        private SelectWelveTraResultPage m_SelectWelveTraResultPage = null;

        /// <summary>
        /// Zoom icons, rebuilt on every SetWelveTraMap call; their enabled state mirrors
        /// m_bIsZoomIn.
        /// </summary>
        private Image btnZoomIn;
        private Image btnZoomOut;
        /// <summary>
        /// Zoom mode, passed to ClsWelveTraMap for both the on-screen map and the shared bitmap.
        /// </summary>
        private Boolean m_bIsZoomIn = false;

        /// <summary>
        /// Current graph controls. SetEmptyWelveTraBarGraph and SetWelveTraBarGraph replace them,
        /// and Dispose disposes whichever instances they hold last.
        /// </summary>
        private BarGraphProjection m_barGraphWT = null;
        private BarGraphProjection m_barGraphSMM = null;
        private BarGraphProjection m_barGraphBFM = null;
        private BarGraphProjection m_barGraphPBF = null;
        #endregion

        #region 이벤트
        /// <summary>
        /// Steps back one entry and redraws. The left arrow is disabled at the start index, so this
        /// handler is not reachable from there.
        /// </summary>
        private void DateTimeLeft_Clicked(object sender, EventArgs e)
        {
            m_nChangedSelectedDatetimesIdx = m_nChangedSelectedDatetimesIdx - 1;

            ChangeDateFilter();
        }

        /// <summary>
        /// Steps forward one entry and redraws. The right arrow is disabled at
        /// m_nChallengeLastDatetimesIdx, so the goal entry after it is never reached by stepping.
        /// </summary>
        private void DateTimeRight_Clicked(object sender, EventArgs e)
        {
            m_nChangedSelectedDatetimesIdx = m_nChangedSelectedDatetimesIdx + 1;

            ChangeDateFilter();
        }

        /// <summary>
        /// Shares a bitmap of the map. The text resource has #NAME# replaced with the user's
        /// nickname and is drawn into the image together with the current zoom mode. Any exception
        /// thrown while building or sharing ends in an alert that shows the full exception text,
        /// not only its message.
        /// </summary>
        private void ShareSNS_Clicked(object sender, EventArgs e)
        {
            try
            {
                IShare share = DependencyService.Get<IShare>();
                string strContext = AppResources.challenge_welvetra_goal_achievement_10.Replace("#NAME#", ClsInterfaceSettings.getInstance().NickName);
                byte[] imageAsBytes = new ClsWelveTraMap(ClsWelveTraMap.MapType.CHALLENGE, clsWelveTraMapData, 350, m_bIsZoomIn, true, 720, strContext, true).CreateBitmap();
                share.Show("", "", imageAsBytes);
            }
            catch (Exception ex)
            {
                page.DisplayAlert("", ex.ToString(), AppResources.common_string_1);
            }
        }

        /// <summary>
        /// Opens the picker with the full list and the current index; the picker reports its choice
        /// through M_SelectWelveTraResultPage_EvtSave. The push is not awaited.
        /// </summary>
        private void SelectDateTime_Clicked(object sender, EventArgs e)
        {
            m_SelectWelveTraResultPage = new SelectWelveTraResultPage(clsChallengeWelveTraDatas, m_nWelveTraDatetimesIdx, M_SelectWelveTraResultPage_EvtSave);
            Navigation.PushModalAsync(m_SelectWelveTraResultPage, false);
        }

        /// <summary>
        /// Picker callback. The chosen index goes through ChangeDateFilter, so choosing the index
        /// already shown redraws nothing. The modal is closed after the redraw.
        /// </summary>
        private void M_SelectWelveTraResultPage_EvtSave(object sender, int e)
        {
            m_nChangedSelectedDatetimesIdx = e;
            ChangeDateFilter();
            Navigation.PopModalAsync(false);
        }

        /// <summary>
        /// Disposes the picker page, pops the modal and forces a full garbage collection. It does
        /// nothing if no picker has been opened yet.
        /// </summary>
        private void View_EvtSave(object sender, EventArgs e)
        {
            if (m_SelectWelveTraResultPage != null)
            {
                m_SelectWelveTraResultPage.Dispose();

                Navigation.PopModalAsync(false);
                System.GC.Collect(System.GC.MaxGeneration);
            }
        }

        /// <summary>
        /// Takes the same steps as View_EvtSave, for the close event.
        /// </summary>
        private void View_EvtClose(object sender, EventArgs e)
        {
            if (m_SelectWelveTraResultPage != null)
            {
                m_SelectWelveTraResultPage.Dispose();

                Navigation.PopModalAsync(false);
                System.GC.Collect(System.GC.MaxGeneration);
            }
        }
        #endregion

        #region 생성자
        /// <summary>
        /// InitializeComponent must run before any named control is touched. For country code 1 the
        /// SMM and BFM titles switch to the _US resources. The load started at the end is async
        /// void, so the constructor returns before any data arrives, and the InitData placeholders
        /// stay on screen until then.
        /// </summary>
        public ChallengeWelveTraMapView(Page page)
        {
            this.page = page;

            InitializeComponent();

            if (Settings.GeneralSettingsCountryCode.Equals("1"))
            {
                lblTitleSMM.Text = AppResources.challenge_main_entrychallengepage_53_US;
                lblTitleBFM.Text = AppResources.challenge_main_entrychallengepage_54_US;
            }

            InitData();

            GetWelveTraMapData();
        }
        #endregion

        #region 메소드
        /* URL_GET_WELVETRA_MAP_DATA */
        public async void GetWelveTraMapData()
        {
            /* Dictionary 타입 키벨류에 담기 */
            var dic = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID),
                new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
            };

            /* 키벨류로 변환 */
            var httpContent = new FormUrlEncodedContent(dic);

            /* 네트워크 객체 호출 */
            try
            {
                // The form body carries the user, challenge, language, country and device fields.
                // Any exception from the request, or from the drawing chain it triggers, ends up
                // here: loading is reported finished and the message is shown. Because this method
                // is async void, callers can neither await it nor observe its failure.
                await GetWelveTraMapData(httpContent);
            }
            catch (Exception ex)
            {
                EvtIsLoading?.Invoke(null, false);
                await page.DisplayAlert("", ex.Message, AppResources.common_string_1);
            }
        }

        /// <summary>
        /// Sends the form to the server. On success it turns the untyped Data into the typed list
        /// by serializing it to JSON and deserializing it again. Both paths raise
        /// EvtIsLoading(false), and the returned value is 0 in every case.
        /// </summary>
        public async Task<int> GetWelveTraMapData(HttpContent httpContent)
        {
            /* 통신/공통부 - 네트워크 */
            Network network = new Network();
            string strUrl = URL_GET_WELVETRA_MAP_DATA;
            /* API통신 */
            ResponseCode responeCode = await network.HttpRequestAPI(strUrl, httpContent, "challenge_v3", 10000);

            /* 통신/앱부 - 처리 */
            if (responeCode.IsSuccess == true)
            {
                string strJson = JsonConvert.SerializeObject(responeCode.Data);
                clsChallengeWelveTraDatas = (List<ClsChallengeWelveTraDataModel>)JsonConvert.DeserializeObject(strJson, typeof(List<ClsChallengeWelveTraDataModel>));

                // An empty or null list leaves the InitData placeholders in place and skips all
                // drawing, but loading is still reported finished below.
                if (clsChallengeWelveTraDatas != null && clsChallengeWelveTraDatas.Count > 0)
                {
                    // 챌린지 시작일 자료('bCHALLENGE')와 첫번째 달성 자료('cGOAL')에 대한 idx 구하기
                    int i = 0;
                    // Worked case: types [x, x, bCHALLENGE, x, x, x, cGOAL] give start 2 and last
                    // 5, so entries 2 to 5 are the challenge and entry 6 is the goal. The -1 check
                    // keeps only the first bCHALLENGE. When several cGOAL entries occur, the last
                    // one seen sets the index.
                    foreach (ClsChallengeWelveTraDataModel single in clsChallengeWelveTraDatas)
                    {
                        if (single.DataType == "bCHALLENGE" && m_nChallengeStartDatetimesIdx == -1) // 장비별 조건이 다를 수 있어 nChallengeStartDatetimesIdx == -1 형태로 쿼리함
                        {
                            m_nChallengeStartDatetimesIdx = i;
                        }
                        else if (single.DataType == "cGOAL")
                        {
                            m_nChallengeLastDatetimesIdx = i - 1;
                        }
                        i++;
                    }

                    // Order matters: SetDateFilter picks the shown index and its Datetimes string,
                    // and the next three calls read both.
                    SetDateFilter();
                    SetChallengeGoalDiff();
                    SetWelveTraMap();
                    SetWelveTraBarGraph();
                }

                EvtIsLoading(null, false);
            }
            else
            {
                EvtIsLoading(null, false);

                // On failure the server's error text is shown and nothing is drawn.
                await page.DisplayAlert("", responeCode.ErrorMsg, AppResources.common_string_1);
                return 0;
            }

            return 0;
        }

        /// <summary>
        /// Fills every label with a dash and adds a placeholder map and graphs, so the view has its
        /// final layout before data arrives. Both arrows start disabled; SetDateFilter enables them
        /// once the index is known.
        /// </summary>
        private void InitData()
        {
            /************* ScrollViewData Init Start *************/
            lblDateTime.Text = "-";
            imgDateTimeLeft.IsEnabled = false;
            btnDateTimeLeft.IsEnabled = false;
            imgDateTimeRight.IsEnabled = false;
            btnDateTimeRight.IsEnabled = false;
            SetEmptyWelveTraMap();
            lblGoalWT.Text = "-";
            lblGoalSMM.Text = "-";
            lblGoalBFM.Text = "-";
            lblGoalPBF.Text = "-";
            lblDiffWT.Text = "(-)";
            lblDiffSMM.Text = "(-)";
            lblDiffBFM.Text = "(-)";
            lblDiffPBF.Text = "(-)";
            SetEmptyWelveTraBarGraph();
            /************* ScrollViewData Init End *************/
        }

        /// <summary>
        /// Redraws everything for the requested index, but only when it differs from the one
        /// already shown.
        /// </summary>
        private void ChangeDateFilter()
        {
            if (m_nWelveTraDatetimesIdx != m_nChangedSelectedDatetimesIdx)
            {
                m_nWelveTraDatetimesIdx = m_nChangedSelectedDatetimesIdx;
                SetDateFilter();
                SetChallengeGoalDiff();
                SetWelveTraMap();
                SetWelveTraBarGraph();
            }
        }

        /// <summary>
        /// On the first call m_strSelectedDatetimes is empty, so both indices jump to the last
        /// challenge entry. After that the string is set and the current index is kept. The entry's
        /// Datetimes must match yyyyMMddHHmmss exactly, or ParseExact throws. The null provider
        /// means the current culture supplies the day name shown in the label.
        /// </summary>
        private void SetDateFilter()
        {
            if (string.IsNullOrEmpty(m_strSelectedDatetimes))
            {
                m_nWelveTraDatetimesIdx = m_nChallengeLastDatetimesIdx;
                m_nChangedSelectedDatetimesIdx = m_nChallengeLastDatetimesIdx;
            }

            if (clsChallengeWelveTraDatas == null || clsChallengeWelveTraDatas.Count < 1)
            {
                return;
            }

            m_strSelectedDatetimes = clsChallengeWelveTraDatas[m_nWelveTraDatetimesIdx].Datetimes;
            System.DateTime datetime = System.DateTime.ParseExact(m_strSelectedDatetimes, "yyyyMMddHHmmss", null);
            string strDatetimes = datetime.ToString("yy.MM.dd (ddd) HH:mm");
            lblDateTime.Text = strDatetimes;

            // The left arrow is disabled only at the start index and the right arrow only at the
            // last challenge index, so stepping stays inside the challenge range.
            if (m_nWelveTraDatetimesIdx == m_nChallengeStartDatetimesIdx) // 첫번째 인덱스와 같다.
            {
                imgDateTimeLeft.IsEnabled = false;
                btnDateTimeLeft.IsEnabled = false;
            }
            else
            {
                imgDateTimeLeft.IsEnabled = true;
                btnDateTimeLeft.IsEnabled = true;
            }

            if (m_nWelveTraDatetimesIdx == m_nChallengeLastDatetimesIdx) // 마지막 인덱스와 같다.
            {
                imgDateTimeRight.IsEnabled = false;
                btnDateTimeRight.IsEnabled = false;
            }
            else
            {
                imgDateTimeRight.IsEnabled = true;
                btnDateTimeRight.IsEnabled = true;
            }
        }

        /// <summary>
        /// Placeholder map: a square grid sized to the display width in both directions, holding a
        /// ClsWelveTraMap built with null data. SetWelveTraMap clears this grid before adding the
        /// real map.
        /// </summary>
        private void SetEmptyWelveTraMap()
        {
            float nDisplayXdpi = ClsInterfaceSettings.getInstance().DisplayXdpi;
            float nDisplayWidth = ClsInterfaceSettings.getInstance().DisplayWidth;

            GridOpenedWelveTraMap.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition{ Height = new GridLength(nDisplayWidth, GridUnitType.Absolute)}
            };

            GridOpenedWelveTraMap.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition{Width = new GridLength(nDisplayWidth, GridUnitType.Absolute)}
            };

            ClsWelveTraMap gridMapTest_HM = new ClsWelveTraMap(ClsWelveTraMap.MapType.CHALLENGE, null, nDisplayXdpi, false, false, 720, "", true);
            GridOpenedWelveTraMap.Children.Add(gridMapTest_HM);
        }

        /// <summary>
        /// Builds the map input on the first call only. Entries 0 to start-1 become BCD, entries
        /// start to last become CD, and entry last+1 supplies GD. With start 2 and last 5, BCD has
        /// 2 items, CD has 4 items taken from entries 2 to 5, and GD reads entry 6. Each map point
        /// uses the PSMM and PFATNEW fields.
        /// </summary>
        private void MakeWelveTraMapData()
        {
            if (clsWelveTraMapData == null)
            {
                clsWelveTraMapData = new WelveTraMapData();

                // BeforeChallengeData:속성 2-[PSMM, PBFM] 2-[Datetimes] : 챌린지 시작일 이전의 인바디 데이터(인덱스 0 ~ m_nChallengeStartDatetimesIdx - 1)
                int nCnt = m_nChallengeStartDatetimesIdx;
                clsWelveTraMapData.BCD = new BeforeChallengeData[nCnt]; // PrevWelveTraMapData
                for (int i = 0; i < clsWelveTraMapData.BCD.Length; i++) // "1개 idx" 아닌 "배열 전체"를 담음
                {
                    clsWelveTraMapData.BCD[i] = new BeforeChallengeData();
                    // float.Parse reads the server strings with the invariant culture.
                    clsWelveTraMapData.BCD[i].PSMM = float.Parse(clsChallengeWelveTraDatas[i].PSMM, CultureInfo.InvariantCulture);
                    clsWelveTraMapData.BCD[i].PBFM = float.Parse(clsChallengeWelveTraDatas[i].PFATNEW, CultureInfo.InvariantCulture);
                    clsWelveTraMapData.BCD[i].Datetimes = clsChallengeWelveTraDatas[i].Datetimes;
                }

                // ChallengeData:속성 2-[PSMM, PBFM] 2-[Datetimes] 1-[MARK] : 챌린지 시작일 이후의 인바디 데이터(인덱스 m_nChallengeStartDatetimesIdx ~ m_nChallengeLastDatetimesIdx)
                int nCnt2 = (m_nChallengeLastDatetimesIdx + 1) - m_nChallengeStartDatetimesIdx;
                clsWelveTraMapData.CD = new ChallengeData[nCnt2]; // CurWelveTraMapData
                for (int i = 0; i < clsWelveTraMapData.CD.Length; i++)
                {
                    clsWelveTraMapData.CD[i] = new ChallengeData();
                    clsWelveTraMapData.CD[i].PSMM = float.Parse(clsChallengeWelveTraDatas[m_nChallengeStartDatetimesIdx + i].PSMM, CultureInfo.InvariantCulture);
                    clsWelveTraMapData.CD[i].PBFM = float.Parse(clsChallengeWelveTraDatas[m_nChallengeStartDatetimesIdx + i].PFATNEW, CultureInfo.InvariantCulture);
                    clsWelveTraMapData.CD[i].Datetimes = clsChallengeWelveTraDatas[m_nChallengeStartDatetimesIdx + i].Datetimes;
                    clsWelveTraMapData.CD[i].MARK = false;
                    // On the first build the mark sits on the last challenge entry, which is the
                    // index SetDateFilter chooses first.
                    if (m_nChallengeStartDatetimesIdx + i == m_nChallengeLastDatetimesIdx)
                    {
                        clsWelveTraMapData.CD[i].MARK = true;
                    }
                }

                // GoalData:속성 2-[PSMM, PBFM] : 챌린지 최종일 이후의 인바디 데이터
                clsWelveTraMapData.GD = new GoalData();
                clsWelveTraMapData.GD.PSMM = float.Parse(clsChallengeWelveTraDatas[m_nChallengeLastDatetimesIdx + 1].PSMM, CultureInfo.InvariantCulture);
                clsWelveTraMapData.GD.PBFM = float.Parse(clsChallengeWelveTraDatas[m_nChallengeLastDatetimesIdx + 1].PFATNEW, CultureInfo.InvariantCulture);
            }
            else // 날짜 필터를 통해 데이터가 변경된 경우
            {
                // Later calls keep the arrays and only move the mark to the CD entry whose
                // Datetimes equals the shown one. If the shown Datetimes match no CD entry, every
                // mark is cleared.
                for (int i = 0; i < clsWelveTraMapData.CD.Length; i++)
                {
                    if (m_strSelectedDatetimes == clsWelveTraMapData.CD[i].Datetimes)
                    {
                        clsWelveTraMapData.CD[i].MARK = true;
                    }
                    else
                    {
                        clsWelveTraMapData.CD[i].MARK = false;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole map area on every call, so both zoom taps and date changes come
        /// through here. The three containers are cleared first so that repeated calls do not stack
        /// copies.
        /// </summary>
        private void SetWelveTraMap()
        {
            MakeWelveTraMapData();

            /************* 데이터 초기화 Start *************/
            GridOpenedWelveTraMap.Children.Clear();
            StackLayoutOpenedWelveTraMap.Children.Clear();
            GridOpenedWelveTraMap2.Children.Clear();
            /************* 데이터 초기화 End *************/

            float nDisplayXdpi = ClsInterfaceSettings.getInstance().DisplayXdpi;

            // The map uses the display's horizontal dpi and the current zoom mode.
            ClsWelveTraMap gridMap = new ClsWelveTraMap(ClsWelveTraMap.MapType.CHALLENGE, clsWelveTraMapData, nDisplayXdpi, m_bIsZoomIn, false, 720, "", true);
            GridOpenedWelveTraMap.Children.Add(gridMap);

            /************* 맵 오른쪽 아래 돋보기 이미지 Start *************/
            StackLayout stackLayoutZoom = new StackLayout();
            // The zoom column is aligned to the bottom-right end of the cell it shares with the
            // map, so it sits over the map's corner.
            stackLayoutZoom.Orientation = StackOrientation.Vertical;
            stackLayoutZoom.VerticalOptions = LayoutOptions.End;
            stackLayoutZoom.HorizontalOptions = LayoutOptions.End;
            stackLayoutZoom.Spacing = 4;
            stackLayoutZoom.BackgroundColor = Color.Transparent;
            stackLayoutZoom.HeightRequest = 36;
            stackLayoutZoom.Margin = new Thickness(16, 14, 28, 0);

            if (btnZoomIn != null)
            {
                btnZoomIn = null;
            }
            // Each zoom control is an icon with a transparent button laid over it in one grid; the
            // button takes the tap and the icon shows the state.
            btnZoomIn = new Image();
            btnZoomIn.WidthRequest = 36;
            btnZoomIn.HeightRequest = 36;
            btnZoomIn.Source = ImageResources.ImageResourceSource("btnZoomIn.png");
            btnZoomIn.Style = (Style)DefaultResource["STYLE_BUTTONIMAGE"];
            Grid zoomInImage = new Grid();
            zoomInImage.Margin = new Thickness(0, 4, 0, 0);
            zoomInImage.HeightRequest = 36;
            Button btnZoomInButton = new Button();
            btnZoomInButton.WidthRequest = 36;
            btnZoomInButton.HeightRequest = 36;
            btnZoomInButton.BackgroundColor = Color.Transparent;
            btnZoomInButton.IsEnabled = true;
            btnZoomInButton.Clicked += TapGestureRecognizerZoomIn_Tapped;

            if (btnZoomOut != null)
            {
                btnZoomOut = null;
            }
            btnZoomOut = new Image();
            btnZoomOut.WidthRequest = 36;
            btnZoomOut.HeightRequest = 36;
            btnZoomOut.Source = ImageResources.ImageResourceSource("btnZoomOut.png");
            btnZoomOut.Style = (Style)DefaultResource["STYLE_BUTTONIMAGE"];
            Grid zoomOutImage = new Grid();
            zoomOutImage.Margin = new Thickness(0, 4, 0, 0);
            zoomOutImage.HeightRequest = 36;
            Button btnZoomOutButton = new Button();
            btnZoomOutButton.WidthRequest = 36;
            btnZoomOutButton.HeightRequest = 36;
            btnZoomOutButton.BackgroundColor = Color.Transparent;
            btnZoomOutButton.IsEnabled = true;
            btnZoomOutButton.Clicked += TapGestureRecognizerZoomOut_Tapped;

            zoomInImage.Children.Add(btnZoomIn);
            zoomInImage.Children.Add(btnZoomInButton);
            zoomOutImage.Children.Add(btnZoomOut);
            zoomOutImage.Children.Add(btnZoomOutButton);

            stackLayoutZoom.Children.Add(zoomInImage);
            stackLayoutZoom.Children.Add(zoomOutImage);
            /************* 맵 오른쪽 아래 돋보기 이미지 End *************/

            /* SumLayout(비교 요약 레이아웃) */
            Grid non_label = new Grid();
            non_label.HeightRequest = 26;
            // The map grid goes into the stack with a 26-unit spacer below it. That stack and the
            // zoom column share GridOpenedWelveTraMap2, which is why the zoom column overlays the
            // map.
            StackLayoutOpenedWelveTraMap.Children.Add(GridOpenedWelveTraMap);
            StackLayoutOpenedWelveTraMap.Children.Add(non_label);

            GridOpenedWelveTraMap2.Children.Add(StackLayoutOpenedWelveTraMap);
            GridOpenedWelveTraMap2.Children.Add(stackLayoutZoom);

            // Only the control that changes the mode is enabled: zoomed in enables zoom out, and
            // zoomed out enables zoom in. The buttons copy the icons' state, so a disabled icon
            // also ignores taps.
            btnZoomIn.IsEnabled = !m_bIsZoomIn;
            btnZoomOut.IsEnabled = m_bIsZoomIn;
            btnZoomInButton.IsEnabled = btnZoomIn.IsEnabled;
            btnZoomOutButton.IsEnabled = btnZoomOut.IsEnabled;
        }

        /// <summary>
        /// Sets the mode and redraws the map only; the labels and graphs are left as they are.
        /// </summary>
        private void TapGestureRecognizerZoomIn_Tapped(object sender, EventArgs e)
        {
            m_bIsZoomIn = true;
            SetWelveTraMap();
        }

        private void TapGestureRecognizerZoomOut_Tapped(object sender, EventArgs e)
        {
            m_bIsZoomIn = false;
            SetWelveTraMap();
        }

        /// <summary>
        /// Zero-valued graphs used as placeholders, with imperial units when the country code is 1.
        /// The percent-fat graph receives the stored gender, while the others receive "M".
        /// </summary>
        private void SetEmptyWelveTraBarGraph()
        {
            bool isMetric = true;
            if (Settings.GeneralSettingsCountryCode.Equals("1"))
            {
                isMetric = false;
            }

            m_barGraphWT = new BarGraphProjection(0, 0, 0, 0, 0, 0, BarGraphProjection.WelveTraItem.WT, isMetric, "M");
            m_barGraphSMM = new BarGraphProjection(0, 0, 0, 0, 0, 0, BarGraphProjection.WelveTraItem.SMM, isMetric, "M");
            m_barGraphBFM = new BarGraphProjection(0, 0, 0, 0, 0, 0, BarGraphProjection.WelveTraItem.BFM, isMetric, "M");
            m_barGraphPBF = new BarGraphProjection(0, 0, 0, 0, 0, 0, BarGraphProjection.WelveTraItem.PBF, isMetric, ClsInterfaceSettings.getInstance().Gender);

            layoutBarGraphWT.Children.Add(m_barGraphWT);
            layoutBarGraphSMM.Children.Add(m_barGraphSMM);
            layoutBarGraphBFM.Children.Add(m_barGraphBFM);
            layoutBarGraphPBF.Children.Add(m_barGraphPBF);
        }

        /// <summary>
        /// Draws each graph from three entries: the challenge start, the shown entry and the goal
        /// entry at last + 1. Each graph gets the raw values and the matching P fields (PWT, PSMM,
        /// PFATNEW). The PBF graph has no separate P field here and receives its own values twice.
        /// The layouts are cleared first, so each call leaves exactly one graph in each.
        /// </summary>
        public void SetWelveTraBarGraph()
        {
            /************* 데이터 초기화 Start *************/
            layoutBarGraphWT.Children.Clear();
            layoutBarGraphSMM.Children.Clear();
            layoutBarGraphBFM.Children.Clear();
            layoutBarGraphPBF.Children.Clear();
            /************* 데이터 초기화 End *************/

            ClsChallengeWelveTraDataModel firstData = clsChallengeWelveTraDatas[m_nChallengeStartDatetimesIdx];
            ClsChallengeWelveTraDataModel changedData = clsChallengeWelveTraDatas[m_nWelveTraDatetimesIdx];
            ClsChallengeWelveTraDataModel finalData = clsChallengeWelveTraDatas[m_nChallengeLastDatetimesIdx + 1];

            bool isMetric = true;
            if (Settings.GeneralSettingsCountryCode.Equals("1"))
            {
                isMetric = false;
            }

            float firstWT = float.Parse(firstData.WT, CultureInfo.InvariantCulture);
            float prevWT = float.Parse(changedData.WT, CultureInfo.InvariantCulture);
            float finalWT = float.Parse(finalData.WT, CultureInfo.InvariantCulture);
            float firstWTP = float.Parse(firstData.PWT, CultureInfo.InvariantCulture);
            float prevWTP = float.Parse(changedData.PWT, CultureInfo.InvariantCulture);
            float finalWTP = float.Parse(finalData.PWT, CultureInfo.InvariantCulture);
            m_barGraphWT = new BarGraphProjection(firstWT, prevWT, finalWT, firstWTP, prevWTP, finalWTP, BarGraphProjection.WelveTraItem.WT, isMetric, "M");

            float firstSMM = float.Parse(firstData.SMM, CultureInfo.InvariantCulture);
            float prevSMM = float.Parse(changedData.SMM, CultureInfo.InvariantCulture);
            float finalSMM = float.Parse(finalData.SMM, CultureInfo.InvariantCulture);
            float firstSMMP = float.Parse(firstData.PSMM, CultureInfo.InvariantCulture);
            float prevSMMP = float.Parse(changedData.PSMM, CultureInfo.InvariantCulture);
            float finalSMMP = float.Parse(finalData.PSMM, CultureInfo.InvariantCulture);
            m_barGraphSMM = new BarGraphProjection(firstSMM, prevSMM, finalSMM, firstSMMP, prevSMMP, finalSMMP, BarGraphProjection.WelveTraItem.SMM, isMetric, "M");

            float firstBFM = float.Parse(firstData.BFM, CultureInfo.InvariantCulture);
            float prevBFM = float.Parse(changedData.BFM, CultureInfo.InvariantCulture);
            float finalBFM = float.Parse(finalData.BFM, CultureInfo.InvariantCulture);
            float firstBFMP = float.Parse(firstData.PFATNEW, CultureInfo.InvariantCulture);
            float prevBFMP = float.Parse(changedData.PFATNEW, CultureInfo.InvariantCulture);
            float finalBFMP = float.Parse(finalData.PFATNEW, CultureInfo.InvariantCulture);
            m_barGraphBFM = new BarGraphProjection(firstBFM, prevBFM, finalBFM, firstBFMP, prevBFMP, finalBFMP, BarGraphProjection.WelveTraItem.BFM, isMetric, "M");

            float firstPBF = float.Parse(firstData.PBF, CultureInfo.InvariantCulture);
            float prevPBF = float.Parse(changedData.PBF, CultureInfo.InvariantCulture);
            float finalPBF = float.Parse(finalData.PBF, CultureInfo.InvariantCulture);
            m_barGraphPBF = new BarGraphProjection(firstPBF, prevPBF, finalPBF, firstPBF, prevPBF, finalPBF, BarGraphProjection.WelveTraItem.PBF, isMetric, ClsInterfaceSettings.getInstance().Gender);

            layoutBarGraphWT.Children.Add(m_barGraphWT);
            layoutBarGraphSMM.Children.Add(m_barGraphSMM);
            layoutBarGraphBFM.Children.Add(m_barGraphBFM);
            layoutBarGraphPBF.Children.Add(m_barGraphPBF);
        }

        /// <summary>
        /// Fills two rows of labels. The first row shows how far the shown entry has moved from the
        /// start, or dashes when the start and last indices are equal. The second row shows the
        /// goal entry's own values in parentheses, with the same sign formatting.
        /// </summary>
        private void SetChallengeGoalDiff()
        {
            ClsChallengeWelveTraDataModel firstData = clsChallengeWelveTraDatas[m_nChallengeStartDatetimesIdx];
            ClsChallengeWelveTraDataModel changedData = clsChallengeWelveTraDatas[m_nWelveTraDatetimesIdx];
            // The final comparison reads the goal entry after the last index, the same one the
            // map and the bar graphs read, so the list must reach index last + 1.
            ClsChallengeWelveTraDataModel finalData = clsChallengeWelveTraDatas[m_nChallengeLastDatetimesIdx + 1];

            // Worked case: a shown WT of 70.4 and a start WT of 72.0 give about -1.6, which the
            // "0.0" format renders as -1.6. Values are parsed with the invariant culture but
            // formatted with the current one.
            float committedCompareWT = float.Parse(changedData.WT, CultureInfo.InvariantCulture) - float.Parse(firstData.WT, CultureInfo.InvariantCulture);
            float committedCompareSMM = float.Parse(changedData.SMM, CultureInfo.InvariantCulture) - float.Parse(firstData.SMM, CultureInfo.InvariantCulture);
            float committedCompareBFM = float.Parse(changedData.BFM, CultureInfo.InvariantCulture) - float.Parse(firstData.BFM, CultureInfo.InvariantCulture);
            float committedCompareBF = float.Parse(changedData.PBF, CultureInfo.InvariantCulture) - float.Parse(firstData.PBF, CultureInfo.InvariantCulture);

            string strCommittedCompareWT = committedCompareWT.ToString("0.0");
            string strCommittedCompareSMM = committedCompareSMM.ToString("0.0");
            string strCommittedCompareBFM = committedCompareBFM.ToString("0.0");
            string strCommittedCompareBF = committedCompareBF.ToString("0.0");

            if (m_nChallengeStartDatetimesIdx == m_nChallengeLastDatetimesIdx) // 챌린지 시작일과 마지막 일자가 같다.
            {
                strCommittedCompareWT = "-";
                strCommittedCompareSMM = "-";
                strCommittedCompareBFM = "-";
                strCommittedCompareBF = "-";
            }
            else
            {
                // A zero difference shows as -0.0 for weight, fat mass and percent fat, but as
                // +0.0 for muscle mass. Positive values get a + prefix. Weight and mass values go
                // through ConvertKgToFloat with the unit label appended; percent fat uses the
                // plain one-decimal string followed by %.
                strCommittedCompareWT = committedCompareWT == 0 ? ("-0.0" + ClsInterfaceSettings.getInstance().UnitKg) : committedCompareWT > 0 ? ("+" + new CommonUtils().ConvertKgToFloat(committedCompareWT, "0.0") + ClsInterfaceSettings.getInstance().UnitKg) : new CommonUtils().ConvertKgToFloat(committedCompareWT, "0.0") + ClsInterfaceSettings.getInstance().UnitKg;
                strCommittedCompareSMM = committedCompareSMM == 0 ? ("+0.0" + ClsInterfaceSettings.getInstance().UnitKg) : committedCompareSMM > 0 ? ("+" + new CommonUtils().ConvertKgToFloat(committedCompareSMM, "0.0") + ClsInterfaceSettings.getInstance().UnitKg) : new CommonUtils().ConvertKgToFloat(committedCompareSMM, "0.0") + ClsInterfaceSettings.getInstance().UnitKg;
                strCommittedCompareBFM = committedCompareBFM == 0 ? ("-0.0" + ClsInterfaceSettings.getInstance().UnitKg) : committedCompareBFM > 0 ? ("+" + new CommonUtils().ConvertKgToFloat(committedCompareBFM, "0.0") + ClsInterfaceSettings.getInstance().UnitKg) : new CommonUtils().ConvertKgToFloat(committedCompareBFM, "0.0") + ClsInterfaceSettings.getInstance().UnitKg;
                strCommittedCompareBF = committedCompareBF == 0 ? ("-0.0%") : committedCompareBF > 0 ? ("+" + strCommittedCompareBF + "%") : (strCommittedCompareBF + "%");
            }

            lblGoalWT.Text = strCommittedCompareWT;
            lblGoalSMM.Text = strCommittedCompareSMM;
            lblGoalBFM.Text = strCommittedCompareBFM;
            lblGoalPBF.Text = strCommittedCompareBF;

            // These are the goal entry's values themselves, not differences. A positive reading
            // such as 65.0 is therefore shown with a + prefix before the converted number and the
            // unit.
            float commitmentCompareWT = float.Parse(finalData.WT, CultureInfo.InvariantCulture);
            float commitmentCompareSMM = float.Parse(finalData.SMM, CultureInfo.InvariantCulture);
            float commitmentCompareBFM = float.Parse(finalData.BFM, CultureInfo.InvariantCulture);
            float commitmentCompareBF = float.Parse(finalData.PBF, CultureInfo.InvariantCulture);

            string strCommitmentCompareWT = commitmentCompareWT.ToString("0.0");
            string strCommitmentCompareSMM = commitmentCompareSMM.ToString("0.0");
            string strCommitmentCompareBFM = commitmentCompareBFM.ToString("0.0");
            string strCommitmentCompareBF = commitmentCompareBF.ToString("0.0");

            strCommitmentCompareWT = commitmentCompareWT == 0 ? ("-0.0" + ClsInterfaceSettings.getInstance().UnitKg) : commitmentCompareWT > 0 ? ("+" + new CommonUtils().ConvertKgToFloat(commitmentCompareWT, "0.0") + ClsInterfaceSettings.getInstance().UnitKg) : new CommonUtils().ConvertKgToFloat(commitmentCompareWT, "0.0") + ClsInterfaceSettings.getInstance().UnitKg;
            strCommitmentCompareSMM = commitmentCompareSMM == 0 ? ("+0.0" + ClsInterfaceSettings.getInstance().UnitKg) : commitmentCompareSMM > 0 ? ("+" + new CommonUtils().ConvertKgToFloat(commitmentCompareSMM, "0.0") + ClsInterfaceSettings.getInstance().UnitKg) : new CommonUtils().ConvertKgToFloat(commitmentCompareSMM, "0.0") + ClsInterfaceSettings.getInstance().UnitKg;
            strCommitmentCompareBFM = commitmentCompareBFM == 0 ? ("-0.0" + ClsInterfaceSettings.getInstance().UnitKg) : commitmentCompareBFM > 0 ? ("+" + new CommonUtils().ConvertKgToFloat(commitmentCompareBFM, "0.0") + ClsInterfaceSettings.getInstance().UnitKg) : new CommonUtils().ConvertKgToFloat(commitmentCompareBFM, "0.0") + ClsInterfaceSettings.getInstance().UnitKg;
            strCommitmentCompareBF = commitmentCompareBF == 0 ? ("-0.0%") : commitmentCompareBF > 0 ? ("+" + strCommitmentCompareBF + "%") : (strCommitmentCompareBF + "%");
            lblDiffWT.Text = "(" + strCommitmentCompareWT + ")";
            lblDiffSMM.Text = "(" + strCommitmentCompareSMM + ")";
            lblDiffBFM.Text = "(" + strCommitmentCompareBFM + ")";
            lblDiffPBF.Text = "(" + strCommitmentCompareBF + ")";
        }
        #endregion

        #region 객체소멸
        /// <summary>
        /// Guard that makes the cleanup run at most once; later Dispose calls return without doing
        /// anything.
        /// </summary>
        private Boolean disposedValue = false;

        /// <summary>
        /// Disposes the four graph controls and empties their layouts and the map grid. It then
        /// clears the resource dictionary and the main scroll view's subviews, drops the data list
        /// and the map input, and disposes the picker page.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                this.disposedValue = true;

                // dispose & null
                if (m_barGraphWT != null)
                {
                    m_barGraphWT.Dispose();
                    m_barGraphWT = null;
                }
                if (m_barGraphSMM != null)
                {
                    m_barGraphSMM.Dispose();
                    m_barGraphSMM = null;
                }
                if (m_barGraphBFM != null)
                {
                    m_barGraphBFM.Dispose();
                    m_barGraphBFM = null;
                }
                if (m_barGraphPBF != null)
                {
                    m_barGraphPBF.Dispose();
                    m_barGraphPBF = null;
                }

                GridOpenedWelveTraMap.Children.Clear();
                layoutBarGraphWT.Children.Clear();
                layoutBarGraphSMM.Children.Clear();
                layoutBarGraphBFM.Children.Clear();
                layoutBarGraphPBF.Children.Clear();

                /* Resource 객체에 대한 Dispose 및 null 처리 */
                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                    resourceDictionary = null;
                }

                CommonUtils.RemoveSubview(ScrollMainView, null);

                if (clsChallengeWelveTraDatas != null)
                {
                    clsChallengeWelveTraDatas.Clear();
                }
                clsChallengeWelveTraDatas = null;

                clsWelveTraMapData = null;

                if (m_SelectWelveTraResultPage != null)
                {
                    m_SelectWelveTraResultPage.Dispose();
                    m_SelectWelveTraResultPage = null;
                }

                btnZoomIn = null;
                btnZoomOut = null;
            }
        }

        // 삭제 가능한 패턴을 올바르게 구현하기 위해 추가된 코드입니다.
        public void Dispose()
        {
            // 이 코드를 변경하지 마세요. 위의 Dispose(bool disposing)에 정리 코드를 입력하세요.
            Dispose(true);
        }
        #endregion
    }
}
