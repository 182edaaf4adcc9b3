using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// Response model for the paid challenge main screen. Lists and nested objects stay null unless
    /// the data supplies them.
    /// </summary>
    public class ChargedMainAPIModel
    {
        /// <summary>
        /// 챌린지 아이디
        /// </summary>
        public int ChallengeID { get; set; } = 0;

        /// <summary>
        /// 유저 장비 아이디
        /// </summary>
        public int CUID { get; set; } = 0;

        /// <summary>
        /// 챌린지 이름
        /// </summary>
        public string ChallengeName { get; set; }

        /// <summary>
        /// 닉네임
        /// </summary>
        public string NickName { get; set; }

        /// <summary>
        /// B2B 여부
        /// </summary>
        public bool IsB2B { get; set; } = false;

        /// <summary>
        /// 챌린지 시작 일자
        /// </summary>
        public string ChallengeStartDateString { get; set; }
        /// <summary>
        /// 챌린지 시작 일자
        /// </summary>
        public string ChallengeStartDateString2 { get; set; }

        /// <summary>
        /// 챌린지 종료 일자
        /// </summary>
        public string ChallengeEndDateString { get; set; }

        /// <summary>
        /// 오픈 채팅방 URL
        /// </summary>
        public string OpenChatUrl { get; set; }


        /// <summary>
        /// 질문 답변 URL
        /// </summary>
        public string QnAUrl { get; set; }
        
        /// <summary>
        /// 가이드 사용 여부
        /// </summary>
        public bool IsUseGuide { get; set; } = false;
        
        /// <summary>
        /// 가이드 안내 멘트
        /// </summary>
        public string GuideNoMessage { get; set; }

        /// <summary>
        /// 상단 대시보드
        /// </summary>
        public DashBoard DashBoard { get; set; }

        /// <summary>
        /// 캘린더 리스트
        /// </summary>
        public List<Calendar> Calendar { get; set; }

        /// <summary>
        /// 광고 배너
        /// </summary>
        public List<Banner> Banner { get; set; }

        /// <summary>
        /// 컨텐츠 모음
        /// </summary>
        public Contents Contents { get; set; }

        /// <summary>
        /// 오늘 날짜 (yy-MM-dd)
        /// </summary>
        public string ToDayString { get; set; }

        /// <summary>
        /// 메인 대시보드 이미지 버젼
        /// </summary>
        public int MainDashBoardImageVersion { get; set; } = 0;

        /// <summary>
        /// 메인 대시보드 이미지 URL
        /// </summary>
        public string MainDashBoardImage { get; set; }

        /// <summary>
        /// 메인 대시보드 텍스트 이미지 URL - 이달의 변화
        /// </summary>
        public string MainDashBoardTextImage { get; set; }

        /// <summary>
        /// 메인 대시보드 버튼 - 1 - 인증샷 공유 / 2 - 설문 
        /// </summary>
        public int MainDashBoardButton { get; set; } = 0;

        /// <summary>
        /// Only a flag for callers; nothing in this model acts on it.
        /// </summary>
        public bool IsRequireAppUpdate { get; set; } = false;

        public string CustomWatermark { get; set; }

        public List<WaterMarkModel> WaterMarkList { get; set; }

        /// <summary>
        /// 마이처방소 쿠폰 정보
        /// </summary>
        public CouponMain CouponInfo { get; set; }


        /// <summary>
        /// Extra link entries. Each one picks web view, out link, or RendingCode/RendingData
        /// through ViewCode.
        /// </summary>
        public List<ChallengeAdditionInfo> ChallengeAdditionInfoList { get; set; }



        /// <summary>
        /// Plain flag, not derived from the IsNewContent values in ChallengeContentList.
        /// </summary>
        public bool HasNewChallengeContent { get; set; } = false;

        public List<ChallengeContent> ChallengeContentList { get; set; }

        public string APIVersion { get; set; }

        /// <summary>
        /// 결과 인증 날짜 (yy-MM-dd)
        /// </summary>
        public string CertificateResultDateString { get; set; }

        /// <summary>
        /// 챌린지 진행 일차
        /// </summary>
        public int DayNum { get; set; } = 0;

        /// <summary>
        /// Separate from the IsToday flags on Calendar entries; the two are not kept in sync here.
        /// </summary>
        public bool IsToDay { get; set; } = false;

        public bool IsUseFinishNickName { get; set; } = false;

        public int MissionExecuteLimitTime { get; set; }
    }

    /// <summary>
    /// Declares PropertyChanged but never raises it, so bindings read each value only once.
    /// </summary>
    public class ChallengeAdditionInfo : System.ComponentModel.INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Typed as object so it can hold either a URL string or an image source.
        /// </summary>
        public object IconImageUrl { get; set; }

        public string Title { get; set; }
        public int ViewCode { get; set; } = 0;
        public string WebViewTitle { get; set; }
        public string WebViewUrl { get; set; }
        public string OutLinkURL { get; set; }


        public string RendingCode { get; set; }

        public string RendingData { get; set; }

        public bool IsNew { get; set; } = false;
    }

    /// <summary>
    /// Declares PropertyChanged but never raises it, so later changes do not refresh the UI.
    /// </summary>
    public class ChallengeContent : System.ComponentModel.INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public int ContentsIDX { get; set; } = 0;

        /// <summary>
        /// Typed as object, like IconImageUrl, so it can hold more than a plain string.
        /// </summary>
        public object ContentsMainAppImageURL { get; set; }

        public string ContentsTitle { get; set; }
        public int ViewCode { get; set; } = 0;
        public string RendingCode { get; set; }

        public string RendingData { get; set; }

        public string WebViewTitle { get; set; }
        public string WebViewUrl { get; set; }
        public string OutLinkURL { get; set; }


        public bool IsNewContent { get; set; } = false;
    }

    /// <summary>
    /// 마이처방소 쿠폰정보
    /// </summary>
    public class CouponMain : System.ComponentModel.INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 마이처방소 웹뷰 URL
        /// </summary>
        public string CouponWebViewUrl { get; set; }
        /// <summary>
        /// 쿠폰 금액 Text
        /// </summary>
        public string CouponPriceText { get; set; }
        /// <summary>
        /// 쿠폰 금액
        /// </summary>
        private double couponPrice = 0;
        /// <summary>
        /// The price text is built from the resource template premium_24 by replacing "#COUNT#".
        /// For example, 15000 becomes "15,000".
        /// </summary>
        public double CouponPrice
        {
            get => couponPrice;
            set
            {
                // Setting the same value again does nothing. Once CouponPriceText is set, a later
                // price cannot update it, because "#COUNT#" is already replaced.
                if (couponPrice != value)
                {
                    couponPrice = value;
                    if (string.IsNullOrEmpty(CouponPriceText))
                    {
                        CouponPriceText = AppResources.challenge_main_inchallenge_premium_24;
                    }

                    // The format "###,###,##0" uses thousands separators and rounds to a whole
                    // number, so 0 shows as "0".
                    CouponPriceText = CouponPriceText.Replace("#COUNT#", couponPrice.ToString("###,###,##0"));
                    PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(CouponPriceText)));
                }

            }
        }

        public bool IsNotification { get; set; } = false;
    }
}
