/*
 * Runs the challenge selection page. The constructor builds a view model bound to the page,
 * forwards its loading, timeline-landing and web-view events through the page's own events, and
 * sets up item templates for two lists: applicable challenges and the user's challenges. When the
 * view model reports either collection changed, the matching list is refilled, and a background
 * thread asks the main thread to apply image bindings cell by cell. A tap on one of the user's
 * challenges is stored in the shared interface settings and sent out as a JSON tuple, and the back
 * button falls back to the first such challenge when nothing is selected.
 */
using RenvoVio.X.Base.UI;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Style;
using RenvoVio.X.Base.Interface;

using RenvoVio.X.Challenge.UI;
using RenvoVio.X.Challenge.UI.Base;

using RenvoVio.X.Base.Network;
using Newtonsoft.Json;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class SelectChallengeNewPage : ContentPage, IDisposable
    {

        #region Event

        /// <summary>
        /// Raised by the back button after any fallback selection has been sent, so listeners see
        /// evtChangeChallengeID before the page closes.
        /// </summary>
        public event EventHandler evtClose;
        /// <summary>
        /// Carries either an empty string or a JSON-serialized ChallengeInfoTuple of (id, name,
        /// icon image, empty string, type code), and is always raised with a null sender.
        /// </summary>
        public event EventHandler<string> evtChangeChallengeID;
   
        /// <summary>
        /// Declared for callers but not raised by any method here.
        /// </summary>
        public event EventHandler<ChallengeInfoModel> evtChallengeStart;
        /// <summary>
        /// Relays the view model's event of the same name unchanged, keeping the view model's
        /// sender.
        /// </summary>
        public event EventHandler<string[]> EvtTimeLineLanding;
        /// <summary>
        /// Relays the view model's web-view request for an applicable challenge, keeping the view
        /// model's sender.
        /// </summary>
        public event EventHandler<ApplicableChallengeModel> EvtChallengeTabWebView;

        #endregion   
        
        private ChallengeListMyView challengeListMyView; 
        private ChallengeListApplyView challengeListApplyView;
        private const string LANDING_CODE_CHALLENGE_MAIN = "CHALL_MAIN";
 
        /// <summary>
        /// Is created only by the parameterless constructor; with the landing-model constructor it
        /// stays null, and the back button and apply-cell handler check for null before using it.
        /// </summary>
        private SelectChallengeNewPageViewModel m_SelectChallengeNewPageViewModel;
        
        /// <summary>
        /// Written only when a challenge cell selection arrives through EvtSelectChallengeID.
        /// </summary>
        private string m_strClickChallengeID = "";
        /// <summary>
        /// An empty value or "0" means nothing is selected, which makes the back button send a
        /// fallback selection.
        /// </summary>
        private string m_strSelectedChallengeID = "";
        private string m_strSelectedChallengeTitle = "";
        private string m_strSelectedChallengeIconImage = "";

        /// <summary>
        /// Holds COMPETE only until OnAppearing or a selection replaces it with a stored or chosen
        /// type.
        /// </summary>
        private CHALLENGE_TYPE m_ChallengeTypeCode = CHALLENGE_TYPE.COMPETE;

        /// <summary>
        /// Stays null until SetChallengeApplyListView first runs, and that null check keeps the
        /// template from being rebuilt.
        /// </summary>
        private Func<object> m_DataTemplateApplyListView;
        private Func<object> m_DataTemplateMyListView;

        #region SelectChallengeNewPage
  
        /// <summary>
        /// 챌린지 메인 선택화면에서의 SelectChallengeNewPage()
        /// </summary>
        public SelectChallengeNewPage()
        {
            try
            {
                InitializeComponent();              

                // The view model receives the page itself, and its handlers are attached before
                // BindingContext is set, so no notification raised during binding is missed.
                m_SelectChallengeNewPageViewModel = new SelectChallengeNewPageViewModel(this);
                m_SelectChallengeNewPageViewModel.evtLoading += M_SelectChallengeNewPageViewModel_EvtLoading;
                m_SelectChallengeNewPageViewModel.EvtTimeLineLanding += M_SelectChallengeNewPageViewModel_EvtTimeLineLanding;
                m_SelectChallengeNewPageViewModel.EvtChallengeTabWebView += M_SelectChallengeNewPageViewModel_EvtChallengeTabWebView;
                m_SelectChallengeNewPageViewModel.PropertyChanged += M_SelectChallengeNewPageViewModel_PropertyChanged;

                BindingContext = m_SelectChallengeNewPageViewModel;

                // Templates are assigned here, before any ItemsSource arrives through
                // PropertyChanged, so every item the lists create uses these cells.
                SetChallengeApplyListView();
                SetChallengeMyListView();               
            }
            catch (Exception ex)
            {
                // Any construction failure hides the overlay and is logged instead of being thrown
                // to the caller that creates the page.
                this.SetIsLoading(false);
                ServerLog.ServerWriteLog(WelveTraEnums.CheckStatus.Exception.ToString(), "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 이전 화면에서 넘어오는 경우의 SelectChallengeNewPage()
        /// </summary>
        public SelectChallengeNewPage(ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                // Only loads the XAML: no view model, bindings or templates are set up, and the
                // landing model argument is not read.
                InitializeComponent();
            }
            catch (Exception ex)
            {
                this.SetIsLoading(false);
                ServerLog.ServerWriteLog(WelveTraEnums.CheckStatus.Exception.ToString(), "", ex.ToString(), "", "", "appdebug");
            }
        }

        #endregion
        

        protected override void OnAppearing()
        {
            base.OnAppearing();
           
            try
            {
                {
                    #region 최신 챌린지 정보 갱신
                    // Reads the shared settings singleton each time the page shows, so a selection
                    // made elsewhere while the page was hidden becomes the page's current
                    // selection.
                    var chall_ID = ClsInterfaceSettings.getInstance().ChallengeID;
                    if (string.IsNullOrEmpty(chall_ID))
                    {
                        chall_ID = "";
                    }

                    //최신 인터페이스 정보로 갱신
                    var title = ClsInterfaceSettings.getInstance().ChallengeTitle;
                    if (string.IsNullOrEmpty(title))
                    {
                        title = "";
                    }

                    // A null or empty setting is stored as "", which the back button then treats
                    // as nothing selected.
                    m_strSelectedChallengeID = chall_ID;
                    m_strSelectedChallengeTitle = title;
                    m_ChallengeTypeCode = ClsInterfaceSettings.getInstance().ChallengeTypeCode;
                    #endregion
                }
               
            }
            catch (Exception ex)
            {
                this.SetIsLoading(false);
                ServerLog.ServerWriteLog(WelveTraEnums.CheckStatus.Exception.ToString(), "", ex.ToString(), "", "", "appdebug");
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// Back btn Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Fallback runs only when no real challenge is selected: an empty ID or the
                // literal "0".
                if (string.IsNullOrEmpty(m_strSelectedChallengeID) || m_strSelectedChallengeID.Equals("0"))
                {
                    //첫 챌린지 화면호출(기본값설정)
                    string challengeInfo = "";
                    // Each link in this chain is checked, so with no view model or an empty list
                    // the event still fires but carries "" instead of JSON.
                    if(m_SelectChallengeNewPageViewModel != null && m_SelectChallengeNewPageViewModel.MyChallengeInfoList != null && m_SelectChallengeNewPageViewModel.MyChallengeInfoList.Count > 0)
                    {
                        // Builds the tuple from the first of the user's challenges, for example
                        // (its ID, its name, its icon, "", its type), with an empty fourth field.
                        challengeInfo = JsonConvert.SerializeObject(new ChallengeInfoTuple<string, string, string, string, CHALLENGE_TYPE>(m_SelectChallengeNewPageViewModel.MyChallengeInfoList[0].ChallengeID, m_SelectChallengeNewPageViewModel.MyChallengeInfoList[0].ChallengeName, m_SelectChallengeNewPageViewModel.MyChallengeInfoList[0].ChallengeIconImage, "", m_SelectChallengeNewPageViewModel.MyChallengeInfoList[0].ChallengeTypeCode));
                    }

                    evtChangeChallengeID?.Invoke(null, challengeInfo);
                }

                // Raised whether or not a fallback selection was sent.
                evtClose?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                this.SetIsLoading(false);
                ServerLog.ServerWriteLog(WelveTraEnums.CheckStatus.Exception.ToString(), "", ex.ToString(), "", "", "appdebug");
            }
        }

        #region View Event

        /// <summary>
        /// ChallengeView Cell Click Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EvtSelectChallengeID(object sender, ChallengeInfoModel e)
        {
            try
            {
                // Records the tapped challenge as both clicked and selected, so a later back press
                // skips the fallback.
                m_strClickChallengeID = e.ChallengeID;
                m_strSelectedChallengeID = e.ChallengeID;
                m_strSelectedChallengeTitle = e.ChallengeName;
                m_ChallengeTypeCode = e.ChallengeTypeCode;

                // An empty icon on the tapped challenge leaves the previous icon in place instead
                // of clearing it.
                if(!string.IsNullOrEmpty(e.ChallengeIconImage))
                {
                    m_strSelectedChallengeIconImage = e.ChallengeIconImage;
                }               
            }
            catch (Exception ex)
            {
                this.SetIsLoading(false);
                ServerLog.ServerWriteLog(WelveTraEnums.CheckStatus.Exception.ToString(), "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_SelectChallengeNewPageViewModel_EvtLoading(object sender, bool e)
        {
            try
            {
                // True shows the overlay and false hides it.
                this.SetIsLoading(e);
                if (!e)
                {                
                    // The header button is only re-enabled here when loading ends; a true value
                    // does not disable it.
                    btnHeaderLeft.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                this.SetIsLoading(false);
                ServerLog.ServerWriteLog(WelveTraEnums.CheckStatus.Exception.ToString(), "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_SelectChallengeNewPageViewModel_EvtTimeLineLanding(object sender, string[] e)
        {
            try
            {
                this.EvtTimeLineLanding?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                this.SetIsLoading(false);
                ServerLog.ServerWriteLog(WelveTraEnums.CheckStatus.Exception.ToString(), "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_SelectChallengeNewPageViewModel_EvtChallengeTabWebView(object sender, ApplicableChallengeModel e)
        {
            try
            {
                this.EvtChallengeTabWebView?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                this.SetIsLoading(false);
                ServerLog.ServerWriteLog(WelveTraEnums.CheckStatus.Exception.ToString(), "", ex.ToString(), "", "", "appdebug");
            }
        }

        #endregion

        // loading 표시
        public void SetIsLoading(bool bStatus)
        {
            try
            {
                // overlay is a XAML element, so the null check covers calls made before or during
                // InitializeComponent.
                if (this.overlay != null)
                {
                    this.overlay.IsVisible = bStatus;
                }
            }
            catch (Exception ex)
            {
                // On failure the overlay is forced hidden so a stuck overlay cannot block the
                // page.
                if (this.overlay != null)
                {
                    this.overlay.IsVisible = false;
                }

                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void SetChallengeApplyListView()
        {
            try
            {
                if (this.m_DataTemplateApplyListView == null)
                {
                    // DataTemplate calls this factory once per item, so each cell gets its own
                    // click subscription.
                    this.m_DataTemplateApplyListView = (() =>
                    {
                        var viewCell = new SelectChallengeNewApplyViewCell();
                        viewCell.EvtSelectChallengeNewApplyView_Clicked += SelectChallengeNewApplyViewCell_EvtSelectChallengeNewApplyView_Clicked;
                        // Each new cell overwrites the list's CellBindingModels with its own image
                        // bindings, so the list keeps the models of the latest cell built, and the
                        // background walk applies them to every child.
                        StackLayoutApplyChallengeList.CellBindingModels = viewCell.GetUrlImage();
                        return viewCell;
                    });

                    StackLayoutApplyChallengeList.ItemTemplate = new DataTemplate(this.m_DataTemplateApplyListView);
                }
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Hands an applicable-challenge tap to the view model, which may then raise the timeline
        /// or web-view events relayed above.
        /// </summary>
        private void SelectChallengeNewApplyViewCell_EvtSelectChallengeNewApplyView_Clicked(object sender, ApplicableChallengeModel e)
        {
            try
            {
                Console.WriteLine("SelectChallengeNewApplyViewCell_EvtSelectChallengeNewApplyView_Clicked");
                if (this.m_SelectChallengeNewPageViewModel != null)
                {
                    this.m_SelectChallengeNewPageViewModel.SetNewApplyView_Clicked(e);
                }
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Mirrors SetChallengeApplyListView for the user's challenge list, with a separate factory
        /// field and click handler.
        /// </summary>
        private void SetChallengeMyListView()
        {
            try
            {
                if (this.m_DataTemplateMyListView == null)
                {
                    this.m_DataTemplateMyListView = (() =>
                    {
                        var viewCell = new SelectChallengeNewMyViewCell();
                        viewCell.EvtSelectChallengeNewMyView_Clicked += SelectChallengeNewMyViewCell_EvtSelectChallengeNewMyView_Clicked;
                        StackLayoutMyChallengeList.CellBindingModels = viewCell.GetUrlImage();
                        return viewCell;
                    });

                    StackLayoutMyChallengeList.ItemTemplate = new DataTemplate(this.m_DataTemplateMyListView);
                }
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Unlike EvtSelectChallengeID, this handler does not touch the page's own selection
        /// fields; it writes the tapped challenge to the shared settings, which OnAppearing reads
        /// back later.
        /// </summary>
        private void SelectChallengeNewMyViewCell_EvtSelectChallengeNewMyView_Clicked(object sender, MyChallengeInfo e)
        {
            try
            {
                Console.WriteLine("SelectChallengeNewMyViewCell_EvtSelectChallengeNewMyView_Clicked");
                //최근 진행 챌린지 ID 저장
                var chall_ID = e.ChallengeID;
                if (string.IsNullOrEmpty(chall_ID))
                    chall_ID = "";

                // Stores the ID both in the in-memory settings singleton and in
                // Settings.GeneralSettingsChallengeID, with null turned into "" in both.
                ClsInterfaceSettings.getInstance().ChallengeID = chall_ID;
                Settings.GeneralSettingsChallengeID = chall_ID;
                ClsInterfaceSettings.getInstance().ChallengeTitle = e.ChallengeName;
                ClsInterfaceSettings.getInstance().ChallengeTypeCode = e.ChallengeTypeCode;
                ClsInterfaceSettings.getInstance().ChallengeIconImage = e.ChallengeIconImage;

                // The icon field takes the clicked challenge's icon, e.ChallengeIconImage.
                string challengeInfo = JsonConvert.SerializeObject(new ChallengeInfoTuple<string, string, string, string, CHALLENGE_TYPE>(chall_ID, ClsInterfaceSettings.getInstance().ChallengeTitle, e.ChallengeIconImage, "", ClsInterfaceSettings.getInstance().ChallengeTypeCode));
                // The JSON holds (ID, title, icon, "", type), with title and type read back from
                // the settings just written.
                evtChangeChallengeID?.Invoke(null, challengeInfo);
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_SelectChallengeNewPageViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // Property names are compared as literal strings, so they must match the view
                // model's property names exactly or the list is never refilled.
                if (e.PropertyName == "ApplicableChallengeList")
                {
                    #region ApplicableChallengeList
                    StackLayoutApplyChallengeList.ItemsSource = m_SelectChallengeNewPageViewModel.ApplicableChallengeList;

                    // The walk runs on a separate thread and posts each lookup to the main thread,
                    // so walking every child and binding model does not hold up the thread that
                    // assigned ItemsSource. It reads Children at the moment it runs, so any children
                    // added after that are not covered by this pass.
                    Thread thrFind = new Thread(() =>
                    {
                        // Lists with no binding models yet skip the walk entirely.
                        if (StackLayoutApplyChallengeList != null && StackLayoutApplyChallengeList.CellBindingModels != null)
                        {
                            for (int i = 0; i < StackLayoutApplyChallengeList.Children.Count; i++)
                            {
                                foreach (var cellBindingModel in StackLayoutApplyChallengeList.CellBindingModels)
                                {
                                    // Each lookup is posted to the main thread because it reads
                                    // and changes child views; the returned Task<Task<bool>> is
                                    // the outer task.
                                    Task<Task<bool>> result = Device.InvokeOnMainThreadAsync<Task<bool>>(() =>
                                    {
                                        // Children may have been removed by the time the posted
                                        // call runs, so an index past the end returns false
                                        // instead of throwing.
                                        if (i >= StackLayoutApplyChallengeList.Children.Count)
                                            return Task.FromResult(false);
                                        return new CommonUtils().SetFindBindingImage(StackLayoutApplyChallengeList.Children[i], cellBindingModel.vThisView, StackLayoutApplyChallengeList.Children[i].BindingContext, cellBindingModel.bindingPath);
                                    });
                                    // Blocks the worker until the main thread has started the
                                    // lookup and returned its inner task (not until that task
                                    // finishes); this keeps the captured loop index i from moving
                                    // on before the posted call reads it.
                                    result.Wait();
                                }
                            }
                        }
                    });
                    thrFind.Start();
                    #endregion
                }
                else if (e.PropertyName == "MyChallengeInfoList")
                {
                    #region MyChallengeInfoList
                    // Refilling the user's list is followed by a walk over both lists: first the
                    // applicable list, then the user's list.
                    StackLayoutMyChallengeList.ItemsSource = m_SelectChallengeNewPageViewModel.MyChallengeInfoList;

                    // Uses the same per-child, per-model pattern as the applicable branch, run one
                    // after the other on a single background thread.
                    Thread thrFind = new Thread(() =>
                    {
                        if (StackLayoutApplyChallengeList != null && StackLayoutApplyChallengeList.CellBindingModels != null)
                        {
                            for (int i = 0; i < StackLayoutApplyChallengeList.Children.Count; i++)
                            {
                                foreach (var cellBindingModel in StackLayoutApplyChallengeList.CellBindingModels)
                                {
                                    Task<Task<bool>> result = Device.InvokeOnMainThreadAsync<Task<bool>>(() =>
                                    {
                                        if (i >= StackLayoutApplyChallengeList.Children.Count)
                                            return Task.FromResult(false);
                                        return new CommonUtils().SetFindBindingImage(StackLayoutApplyChallengeList.Children[i], cellBindingModel.vThisView, StackLayoutApplyChallengeList.Children[i].BindingContext, cellBindingModel.bindingPath);
                                    });
                                    result.Wait();
                                }
                            }
                        }

                        // Covered only when the user's list has its own binding models, which its
                        // template factory sets when the first cell is built.
                        if (StackLayoutMyChallengeList != null && StackLayoutMyChallengeList.CellBindingModels != null)
                        {
                            for (int i = 0; i < StackLayoutMyChallengeList.Children.Count; i++)
                            {
                                foreach (var cellBindingModel in StackLayoutMyChallengeList.CellBindingModels)
                                {
                                    Task<Task<bool>> result = Device.InvokeOnMainThreadAsync<Task<bool>>(() =>
                                    {
                                        if (i >= StackLayoutMyChallengeList.Children.Count)
                                            return Task.FromResult(false);
                                        return new CommonUtils().SetFindBindingImage(StackLayoutMyChallengeList.Children[i], cellBindingModel.vThisView, StackLayoutMyChallengeList.Children[i].BindingContext, cellBindingModel.bindingPath);
                                    });
                                    result.Wait();
                                }
                            }
                        }
                    });
                    thrFind.Start();
                    #endregion
                }

            }
            catch (Exception ex)
            {
                // Any failure here hides the overlay and is logged; exceptions inside the
                // background threads are outside this catch.
                this.SetIsLoading(false);
                ServerLog.ServerWriteLog(WelveTraEnums.CheckStatus.Exception.ToString(), "", ex.ToString(), "", "", "appdebug");
            }
        }

        #region Dispose

        /// <summary>
        /// Set before cleanup begins, so a second Dispose call does nothing even if the first
        /// cleanup threw.
        /// </summary>
        bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;

                try
                {
                    // ResourceDictionary 리소스 해제.
                    if (challengeListApplyView != null)
                    {
                        // Disposed only if a view was assigned to the field.
                        challengeListApplyView.Dispose();
                    }

                    if (resourceDictionary != null)
                    {
                        // Clears the XAML resourceDictionary's entries before dropping the
                        // reference; null is assigned even when it was already null.
                        resourceDictionary.Clear();
                    }
                    resourceDictionary = null;
                }
                catch (Exception ex)
                {
                    ServerLog.ServerWriteLog(WelveTraEnums.CheckStatus.Exception.ToString(), "", ex.ToString(), "", "", "appdebug");
                }
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(disposing) above.
            Dispose(true);
        }

        #endregion
    }

}
