namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// 팝업 알림 Model 객체
    /// </summary>
    public class NotiViewModel
    {
        /// <summary>
        /// 팝업보기
        /// </summary>
        public bool IsViewPopup { get; set; }

        /// <summary>
        /// 팝업닫기 버튼 보기
        /// </summary>
        public bool IsViewClose { get; set; }

        /// <summary>
        /// 팝업 타입
        /// </summary>
        public string PopupType { get; set; }

        /// <summary>
        /// NotiTitle
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// NotiContent
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Link 주소
        /// </summary>
        public string LinkUrl { get; set; }

        /// <summary>
        /// 버튼표시
        /// </summary>
        public bool IsViewButton { get; set; }

        /// <summary>
        /// 버튼내용
        /// </summary>
        public string ButtonText { get; set; }

        /// <summary>
        /// 버튼 Link 주소
        /// </summary>
        public string ButtonLinkUrl { get; set; }
    }
}
