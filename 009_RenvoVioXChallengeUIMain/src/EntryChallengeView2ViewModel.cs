/*
 * Drives a goal-selection screen. It posts the current challenge goal model to the
 * recommended-goal endpoint, replaces that model with the response, and turns the response into
 * labels, radio-button state and five projection bar graphs. The constructor sends the first
 * request, and each radio command goes through OnRadioButtonChanged, which sets a new GoalCode and
 * requests again. On the main thread a response is handled in a fixed order: SetGraph rebuilds the
 * graphs, EvtUpdateChallengeGoal hands the new model to the owner, then ReloadViews fills the
 * text. Properties have private setters and raise nothing themselves, so the view learns of
 * changes only through OnPropertyChanged with an empty name.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.WelveTra;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.ComponentModel;
using System.Net.Http;
using System.Text;
using System.Windows.Input;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Main
{
    /// <summary>
    /// 동반도전 님들에게 목표 정하기 뷰 모델 
    /// </summary>
    public class EntryChallengeView2ViewModel : INotifyPropertyChanged
    {
        #region 필드/속성들
        // URLs
        private const String URL_GET_CHALLENGE_RECOMEND_GOAL = "GetChallengeRecomendGoal";

        // UI
        private Page page;

        #region 프로퍼티 
        /// <summary>
        /// Holds the radio and description flags that ReloadRadioButton copies into this
        /// view-model's own properties; the bound properties below mirror it instead of being bound
        /// to it.
        /// </summary>
        public EntryChallengeView2Model EntryChallengeView2Model { get; private set; }

        /// <summary>
        /// Each command calls OnRadioButtonChanged with a fixed index: 0 for BFM, 1 for SMM and 2
        /// for SMM_BFM.
        /// </summary>
        public ICommand CommandSelectBFMGoal { get; private set; }
        public ICommand CommandSelectSMMGoal { get; private set; }
        public ICommand CommandSelectBFMSMMGoal { get; private set; }

        public String LblPeriod { get; private set; }             // 기간: 19.10.21 ~ 19.11.21 (4주)
        public String LblSelectGoalDesc { get; private set; }     // 설명글

        // 라디오버튼 선택 여부
        public bool RdoGoalBFM_isSelected { get; private set; }
        public bool RdoGoalSMM_isSelected { get; private set; }
        public bool RdoGoalBFMSMM_isSelected { get; private set; }

        // # 라디오버튼 설명글
        // 지방 감량
        public bool RdoGoalBFMDesc_isVisible { get; private set; }
        public bool RdoGoalSMMDesc_isVisible { get; private set; }
        public bool RdoGoalBFMSMMDesc_isVisible { get; private set; }

        // # 추천목표 설명
        // 지방감량 / 근육증가
        public bool PnlRecommendGoalBFM { get; private set; }
        /// <summary>
        /// Like the BFM flag above, this flag and the next are set only in ReloadViews, and only
        /// while all three are false, so once a response with a known goal code has set one, they
        /// stay fixed.
        /// </summary>
        public bool PnlRecommendGoalSMM { get; private set; }
        public bool PnlRecommendGoalBFMSMM { get; private set; }

        /// <summary>
        /// Signed goal differences built in ReloadViews, e.g. a DiffSMM of "1.2" becomes "+1.2kg".
        /// </summary>
        public String LblGoalWT { get; private set; }
        public String LblGoalSMM { get; private set; }
        public String LblGoalBFM { get; private set; }
        public String LblGoalPBF { get; private set; }
        public String LblGoalDesc { get; private set; }

        /// <summary>
        /// Only SetGraph changes these collections, removing its previous instance before adding a
        /// new one, so each holds at most one BarGraphProjection.
        /// </summary>
        public ObservableCollection<View> layoutBarGraphWT { get; private set; }
        public ObservableCollection<View> layoutBarGraphSMM { get; private set; }
        public ObservableCollection<View> layoutBarGraphBFM { get; private set; }
        public ObservableCollection<View> layoutBarGraphBMI { get; private set; }
        public ObservableCollection<View> layoutBarGraphPBF { get; private set; }
        #endregion

        /// <summary>
        /// The attribute targets the delegate field behind the event, so serializing the object
        /// skips its subscribers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Set to true when a request starts and back to false once its response is handled; it
        /// raises no change notice of its own.
        /// </summary>
        public bool IsBusy { get; private set; }

        /// <summary>
        /// Raised on the main thread with the freshly deserialized goal model, after the graphs are
        /// rebuilt and before the labels are; the sender is always null.
        /// </summary>
        public event EventHandler<ChallengeGoalModel> EvtUpdateChallengeGoal;
        /// <summary>
        /// Assigned from the constructor argument instead of subscribed to, so it starts with
        /// exactly that handler; it is raised with true when a radio choice starts a request and
        /// with false after each handled response.
        /// </summary>
        public event EventHandler<bool> EvtIsLoading;

        #region 모델
        /// <summary>
        /// Supplies ChallengeWeek for the period and description text; it is not reassigned after
        /// construction.
        /// </summary>
        ChallengeInfoModel challengeInfoModel;
        /// <summary>
        /// Serialized as the request body and replaced by each successful response, so a later
        /// request carries the server's last values plus the GoalCode set by OnRadioButtonChanged.
        /// </summary>
        ChallengeGoalModel challengeGoalModel;

        #endregion

        #region 그래프
        // 목표도달 그래프
        BarGraphProjection barGraphWT;
        /// <summary>
        /// These fields, with barGraphWT above, keep the instance last added to each collection so
        /// SetGraph can remove that exact view before adding a new one.
        /// </summary>
        BarGraphProjection barGraphSMM;
        BarGraphProjection barGraphBFM;
        BarGraphProjection barGraphBMI;
        BarGraphProjection barGraphPBF;
        #endregion

        #endregion

        /// <summary>
        /// Copies the delegate to a local first, so a subscriber removed between the check and the
        /// call cannot cause a null invocation.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region 생성자
        /// <summary>
        /// Sets up the commands, empty graph collections and all-false radio state, then starts the
        /// first recommendation request before returning. Because that request completes
        /// asynchronously, a caller can still subscribe to EvtUpdateChallengeGoal after
        /// construction, but must do so before the response is handled.
        /// </summary>
        public EntryChallengeView2ViewModel(Page page, ChallengeInfoModel challengeInfoModel, ChallengeGoalModel challengeGoalModel, EventHandler<bool> EvtIsLoading)
        {
            this.page = page;

            this.challengeInfoModel = challengeInfoModel;
            this.challengeGoalModel = challengeGoalModel;
            this.EvtIsLoading = EvtIsLoading;

            // command
            this.CommandSelectBFMGoal = new Command(ActionClickGoalBFM);
            this.CommandSelectSMMGoal = new Command(ActionClickGoalSMM);
            this.CommandSelectBFMSMMGoal = new Command(ActionClickGoalBFMSMM);

            this.layoutBarGraphWT = new ObservableCollection<View>();
            this.layoutBarGraphSMM = new ObservableCollection<View>();
            this.layoutBarGraphBFM = new ObservableCollection<View>();
            this.layoutBarGraphBMI = new ObservableCollection<View>();
            this.layoutBarGraphPBF = new ObservableCollection<View>();

            // ==================================
            // 라디오버튼 선택
            this.RdoGoalBFM_isSelected = false;
            this.RdoGoalSMM_isSelected = false;
            this.RdoGoalBFMSMM_isSelected = false;

            // 라디오버튼 설명글
            // 지방 감량
            this.RdoGoalBFMDesc_isVisible = false;
            this.RdoGoalSMMDesc_isVisible = false;
            this.RdoGoalBFMSMMDesc_isVisible = false;
            // ==================================

            this.EntryChallengeView2Model = new EntryChallengeView2Model(
                                                    challengeInfoModel,
                                                    challengeGoalModel,
                                                    false, false, false,
                                                    false, false, false
                                                );

            // getChallengeRecomendGoal
            GetChallengeRecomendGoal();
        }
        #endregion


        // ============================================================
        // 목표 선택 라디오 버튼 이벤트
        private void ActionClickGoalBFM()
        {
            OnRadioButtonChanged(0);
        }

        private void ActionClickGoalSMM()
        {
            OnRadioButtonChanged(1);
        }

        private void ActionClickGoalBFMSMM()
        {
            OnRadioButtonChanged(2);
        }
        // # 현재는 view쪽에서 라디오버튼 이벤트 핸들러를 실행하도록 퍼블릭으로
        // ============================================================

        #region 뷰로직 (이벤트)
        // 라디오버튼 이벤트
        public void OnRadioButtonChanged(int idxSelectedRadio)
        {
            // Signals loading before the request; the matching false comes from the response
            // handler.
            EvtIsLoading(null, true);

            // Indexes 0, 1 and 2 map to the goal codes BFM, SMM and SMM_BFM; any other index
            // changes no flag or code but still resends the current model.
            switch (idxSelectedRadio)
            {
                // 지방 감량
                case 0:
                    // 라디오버튼 상태
                    EntryChallengeView2Model.RdoGoalBFM_isSelected = true;
                    EntryChallengeView2Model.RdoGoalSMM_isSelected = false;
                    EntryChallengeView2Model.RdoGoalBFMSMM_isSelected = false;

                    // Get Challenge Goal
                    challengeGoalModel.GoalCode = "BFM";
                    break;
                // 근육 증가
                case 1:
                    EntryChallengeView2Model.RdoGoalBFM_isSelected = false;
                    EntryChallengeView2Model.RdoGoalSMM_isSelected = true;
                    EntryChallengeView2Model.RdoGoalBFMSMM_isSelected = false;

                    // Get Challenge Goal
                    challengeGoalModel.GoalCode = "SMM";
                    break;
                // 지방감량 + 근육증가
                case 2:
                    EntryChallengeView2Model.RdoGoalBFM_isSelected = false;
                    EntryChallengeView2Model.RdoGoalSMM_isSelected = false;
                    EntryChallengeView2Model.RdoGoalBFMSMM_isSelected = true;

                    // Get Challenge Goal
                    challengeGoalModel.GoalCode = "SMM_BFM";
                    break;
            }
            
            // The request runs asynchronously, so ReloadRadioButton below copies the flags just
            // set here, not anything from the response. A click changes only the selected flags;
            // description visibility keeps whatever ReloadViews last set.
            GetChallengeRecomendGoal();
            ReloadRadioButton();

            OnPropertyChanged(""); // default shows all properties may be changed
        }

        /// <summary>
        /// Copies the six flags from EntryChallengeView2Model into the bound properties without
        /// raising notifications; callers raise OnPropertyChanged afterwards.
        /// </summary>
        private void ReloadRadioButton()
        {
            RdoGoalBFM_isSelected = EntryChallengeView2Model.RdoGoalBFM_isSelected;
            RdoGoalSMM_isSelected = EntryChallengeView2Model.RdoGoalSMM_isSelected;
            RdoGoalBFMSMM_isSelected = EntryChallengeView2Model.RdoGoalBFMSMM_isSelected;

            RdoGoalBFMDesc_isVisible = EntryChallengeView2Model.RdoGoalBFMDesc_isVisible;
            RdoGoalSMMDesc_isVisible = EntryChallengeView2Model.RdoGoalSMMDesc_isVisible;
            RdoGoalBFMSMMDesc_isVisible = EntryChallengeView2Model.RdoGoalBFMSMMDesc_isVisible;
        }
        #endregion

        // ============================================================
        // API
        // ============================================================

        #region API로직
        #region getChallengeRecomendGoal

        private void GetChallengeRecomendGoal()
        {
            // 로딩중
            IsBusy = true;

            // Serializes the current goal model, including any GoalCode just chosen, as a UTF-8
            // JSON body.
            HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(challengeGoalModel),
                                                Encoding.UTF8,
                                                "Application/json");

            GetChallengeRecomendGoal(httpContent);
        }

        /// ChallengeRecomendGoal
        public async void GetChallengeRecomendGoal(HttpContent httpContent)
        {
            // Being async void, this cannot be awaited: code after a call runs before the response
            // arrives.
            Network network = new Network();
            string uri = URL_GET_CHALLENGE_RECOMEND_GOAL;
            ResponseCode result = await network.HttpRequestAPI(uri, httpContent, "challenge_v3", 10000d);
            if (result.IsSuccess == true)
            {
                // Json Data to ChallengeGoalModel 
                String jsonData = JsonConvert.SerializeObject(result.Data);
                // Round-trips result.Data through JSON to turn whatever object the network layer
                // returned into a ChallengeGoalModel; this new instance replaces the field used by
                // the next request.
                challengeGoalModel = (ChallengeGoalModel)JsonConvert.DeserializeObject(jsonData, typeof(ChallengeGoalModel));

                // The graphs are views, so they are created and added on the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // Order matters: if SetGraph, the event or ReloadViews throws (for
                        // instance on a number or date that fails to parse), the later steps are
                        // skipped and the message appears in an alert titled with the endpoint
                        // name, but the loading state below is still cleared.
                        SetGraph(challengeGoalModel);
                        EvtUpdateChallengeGoal(null, challengeGoalModel);
                        ReloadViews();
                    }
                    catch(Exception ex)
                    {
                        page.DisplayAlert(URL_GET_CHALLENGE_RECOMEND_GOAL, ex.Message, "확인");
                    }
                    IsBusy = false;
                    EvtIsLoading(null, false);

                    OnPropertyChanged(""); // default shows all properties may be changed

                    return;
                });
            }
            else
            {
                // On failure the current model stays as it was, and no graph or label is touched.
                IsBusy = false;
                EvtIsLoading(null, false);
                await page.DisplayAlert("목표데이터 불러오기 실패", "실패", "확인");
            }
        }
        #endregion

        // ※ challengeInfoModel이 empty해결한 후, models set
        private void ReloadViews()
        {
            // Runs only after a successful response, filling text from the new challengeGoalModel
            // and from challengeInfoModel.
            LblSelectGoalDesc = challengeGoalModel.RecommendMent;

            // Period (ex: 개인/그룹도전기간: 19.10.21 ~ 19.11.21 (n주))
            DateTime startDate = DateTime.ParseExact(challengeGoalModel.ChallengeStartDate, "yyyy-MM-dd", null);
            // ParseExact throws unless the string matches yyyy-MM-dd exactly, and the exception
            // reaches the catch in the response handler.
            String strYYMMDD_start = startDate.ToString("yy.MM.dd");
            DateTime endDate = DateTime.ParseExact(challengeGoalModel.ChallengeEndDate, "yyyy-MM-dd", null);
            String strYYMMDD_end = endDate.ToString("yy.MM.dd");

            // 개인/그룹도전기간: #START_DATE# ~ #END_DATE# (#WEEK#주);
            String Message = AppResources.challenge_main_entrychallengepage_9;
            // Fills the three placeholders of the localized template; the week count comes from
            // challengeInfoModel, not from the response.
            Message = Message.Replace("#START_DATE#", strYYMMDD_start);
            Message = Message.Replace("#END_DATE#", strYYMMDD_end);
            Message = Message.Replace("#WEEK#", challengeInfoModel.ChallengeWeek);

            LblPeriod = Message;

            // 추천목표 목록 ==================================

            if (!(PnlRecommendGoalBFM || PnlRecommendGoalSMM || PnlRecommendGoalBFMSMM))
            {
                // radio button
                switch (challengeGoalModel.GoalCode)
                {
                    // This block runs only while all three panel flags are false, so it sets
                    // radio, description and panel state from the server's goal code on the first
                    // response with a known code. An unknown code leaves every flag false, so the
                    // block runs again on the next response.
                    case "BFM": //지방 감량
                        EntryChallengeView2Model.RdoGoalBFM_isSelected = true;
                        EntryChallengeView2Model.RdoGoalSMM_isSelected = false;
                        EntryChallengeView2Model.RdoGoalBFMSMM_isSelected = false;

                        EntryChallengeView2Model.RdoGoalBFMDesc_isVisible = true;
                        EntryChallengeView2Model.RdoGoalSMMDesc_isVisible = false;
                        EntryChallengeView2Model.RdoGoalBFMSMMDesc_isVisible = false;

                        PnlRecommendGoalBFM = true;
                        PnlRecommendGoalSMM = false;
                        PnlRecommendGoalBFMSMM = false;
                        break;
                    case "SMM": // 근육 증가
                        EntryChallengeView2Model.RdoGoalBFM_isSelected = false;
                        EntryChallengeView2Model.RdoGoalSMM_isSelected = true;
                        EntryChallengeView2Model.RdoGoalBFMSMM_isSelected = false;

                        EntryChallengeView2Model.RdoGoalBFMDesc_isVisible = false;
                        EntryChallengeView2Model.RdoGoalSMMDesc_isVisible = true;
                        EntryChallengeView2Model.RdoGoalBFMSMMDesc_isVisible = false;

                        PnlRecommendGoalBFM = false;
                        PnlRecommendGoalSMM = true;
                        PnlRecommendGoalBFMSMM = false;
                        break;
                    case "SMM_BFM": // 지방감량 + 근육증가
                        EntryChallengeView2Model.RdoGoalBFM_isSelected = false;
                        EntryChallengeView2Model.RdoGoalSMM_isSelected = false;
                        EntryChallengeView2Model.RdoGoalBFMSMM_isSelected = true;

                        EntryChallengeView2Model.RdoGoalBFMDesc_isVisible = false;
                        EntryChallengeView2Model.RdoGoalSMMDesc_isVisible = false;
                        EntryChallengeView2Model.RdoGoalBFMSMMDesc_isVisible = true;

                        PnlRecommendGoalBFM = false;
                        PnlRecommendGoalSMM = false;
                        PnlRecommendGoalBFMSMM = true;
                        break;
                }

                // Pushes the flags just set into the bound properties.
                ReloadRadioButton();
            }

            // ==================================

            float diffWT = float.Parse(challengeGoalModel.DiffWT, CultureInfo.InvariantCulture);
            // These Diff strings are parsed with the invariant culture, so the server's decimal
            // point is read as '.' whatever the device locale.
            float diffSMM = float.Parse(challengeGoalModel.DiffSMM, CultureInfo.InvariantCulture);
            float diffBFM = float.Parse(challengeGoalModel.DiffBFM, CultureInfo.InvariantCulture);
            float diffPBF = float.Parse(challengeGoalModel.DiffPBF, CultureInfo.InvariantCulture);

            // Rounds to one decimal place, e.g. -2.26 gives "-2.3"; the separator follows the
            // current culture.
            String tempStrWT = String.Format("{0:0.0}", diffWT);
            String tempStrSMM = String.Format("{0:0.0}", diffSMM);
            String tempStrBFM = String.Format("{0:0.0}", diffBFM);
            String tempStrPBF = String.Format("{0:0.0}", diffPBF);

            // Positive values get an explicit '+', negatives keep the '-' from the format, and
            // exactly zero gets a fixed sign per item: '-' for WT, BFM and PBF, '+' for SMM. For
            // example diffWT = -2.26 gives "-2.3kg" and diffSMM = 0 gives "+0.0kg".
            LblGoalWT = (diffWT == 0) ? "-0.0kg" : ((diffWT > 0) ? "+" + tempStrWT + "kg" : tempStrWT + "kg");
            LblGoalSMM = (diffSMM == 0) ? "+0.0kg" : ((diffSMM > 0) ? "+" + tempStrSMM + "kg" : tempStrSMM + "kg");
            LblGoalBFM = (diffBFM == 0) ? "-0.0kg" : ((diffBFM > 0) ? "+" + tempStrBFM + "kg" : tempStrBFM + "kg");
            LblGoalPBF = (diffPBF == 0) ? "-0.0%" : ((diffPBF > 0) ? "+" + tempStrPBF + "%" : tempStrPBF + "%");

            // Only #WEEK# is replaced in this template.
            String MessageDesc = AppResources.challenge_main_entrychallengepage_20;
            MessageDesc = MessageDesc.Replace("#WEEK#", challengeInfoModel.ChallengeWeek);
            LblGoalDesc = MessageDesc;

            // OnPropertyChanged
            OnPropertyChanged("");
        }


        /// <summary>
        /// Replaces the five graph views with new BarGraphProjection instances built from the
        /// response's current and goal values.
        /// </summary>
        private void SetGraph(ChallengeGoalModel challengeGoalModel)
        {
            // Graph check
            if (layoutBarGraphWT.Count > 0)
            {
                // Removes the instance SetGraph added last time; since nothing else adds to these
                // collections, a non-empty collection holds exactly that instance.
                layoutBarGraphWT.Remove(barGraphWT);
            }
            // Graph check
            if (layoutBarGraphSMM.Count > 0)
            {
                layoutBarGraphSMM.Remove(barGraphSMM);
            }
            // Graph check
            if (layoutBarGraphBFM.Count > 0)
            {
                layoutBarGraphBFM.Remove(barGraphBFM);
            }
            // Graph check
            if (layoutBarGraphBMI.Count > 0)
            {
                layoutBarGraphBMI.Remove(barGraphBMI);
            }
            // Graph check
            if (layoutBarGraphPBF.Count > 0)
            {
                layoutBarGraphPBF.Remove(barGraphPBF);
            }

            // barGraph
            // WT
            var wt = Single.Parse(challengeGoalModel.WT);
            // Single.Parse uses the current culture here, so these strings must match the device
            // locale's number format. Any field that fails to parse throws after the old graphs
            // were removed and before a new one is added, leaving the collections empty.
            var wt_g = Single.Parse(challengeGoalModel.WT_Goal);
            var pWt = Single.Parse(challengeGoalModel.PWT);
            var pWt_g = Single.Parse(challengeGoalModel.PWT_Goal);
            // SMM
            var smm = Single.Parse(challengeGoalModel.SMM);
            var smm_g = Single.Parse(challengeGoalModel.SMM_Goal);
            var pSmm = Single.Parse(challengeGoalModel.PSMM);
            var pSmm_g = Single.Parse(challengeGoalModel.PSMM_Goal);
            // BFM
            var bfm = Single.Parse(challengeGoalModel.BFM);
            var bfm_g = Single.Parse(challengeGoalModel.BFM_Goal);
            var ffm = Single.Parse(challengeGoalModel.PFATNEW);
            var ffm_g = Single.Parse(challengeGoalModel.PFATNEW_Goal);
            // BMI
            var bmi = Single.Parse(challengeGoalModel.BMI);
            var bmi_g = Single.Parse(challengeGoalModel.BMI_Goal);
            // BFP
            var pbf = Single.Parse(challengeGoalModel.PBF);
            var pbf_g = Single.Parse(challengeGoalModel.PBF_Goal);

            bool isSI;
            // Country code "1" selects non-SI units; every other code selects SI.
            if (Settings.GeneralSettingsCountryCode.Equals("1"))
            {
                isSI = false;
            }
            else
            {
                isSI = true;
            }


            // BMI and PBF have no separate second pair, so their values are passed twice; only PBF
            // gets the gender from the response, while the others get "M".
            barGraphWT = new BarGraphProjection(wt, wt_g, pWt, pWt_g, BarGraphProjection.WelveTraItem.WT, isSI, "M");
            barGraphSMM = new BarGraphProjection(smm, smm_g, pSmm, pSmm_g, BarGraphProjection.WelveTraItem.SMM, isSI, "M");
            barGraphBFM = new BarGraphProjection(bfm, bfm_g, ffm, ffm_g, BarGraphProjection.WelveTraItem.BFM, isSI, "M");
            barGraphBMI = new BarGraphProjection(bmi, bmi_g, bmi, bmi_g, BarGraphProjection.WelveTraItem.BMI, isSI, "M");
            barGraphPBF = new BarGraphProjection(pbf, pbf_g, pbf, pbf_g, BarGraphProjection.WelveTraItem.PBF, isSI, challengeGoalModel.Gender);

            // Adding to the observable collections notifies any bound layout, which then shows the
            // new graph.
            layoutBarGraphWT.Add(barGraphWT);
            layoutBarGraphSMM.Add(barGraphSMM);
            layoutBarGraphBFM.Add(barGraphBFM);
            layoutBarGraphBMI.Add(barGraphBMI);
            layoutBarGraphPBF.Add(barGraphPBF);
        }
        #endregion
    }
}
