using RenvoVio.X.Base.Resource.Resx;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Mission.Model
{
    /// <summary>
    /// API : SetMissionComplete 
    /// </summary>
    public class MissionCompleteModel
    {
        #region Property

        /// <summary>
        /// 미션전체목록
        /// </summary>
        public List<MissionDetailModel> Result { get; set; }
        #endregion
    }

    /// <summary>
    /// One mission entry as returned by the server, together with display state derived from it.
    /// The badge and profile setters fill in the image sources as a side effect.
    /// </summary>
    public class MissionDetailModel : INotifyPropertyChanged
    {


        #region Property

        /// <summary>
        /// 사용자 CUID
        /// </summary>
        public string CUID { get; set; }

        /// <summary>
        /// 챌린지 ID
        /// </summary>
        public string ChallengeID { get; set; }

        /// <summary>
        /// 미션 라이브러리 ID
        /// </summary>
        public string MissionLibraryID { get; set; }

        /// <summary>
        /// 미션 이름
        /// </summary>
        public string MissionName { get; set; }

        /// <summary>
        /// 미션 설명
        /// </summary>
        public string MissionDescription { get; set; }

        /// <summary>
        /// 미션 구분 (quest: 일반, premission: 사전미션, action: 실천미션)
        /// </summary>
        public string MissionCategory { get; set; }

        /// <summary>
        /// 미션 날짜
        /// </summary>
        public string MissionDate { get; set; }

        /// <summary>
        /// 미션 주차
        /// </summary>
        public string MissionWeek { get; set; }

        /// <summary>
        /// 미션 시간
        /// </summary>
        public string MissionTime { get; set; }

        /// <summary>
        /// 미션 시간 화면 표시용 (시간에 맞는 문구로 변경)
        /// </summary>
        public string DefaultMissionTime { get; set; }

        /// <summary>
        /// 미션 완료내용
        /// </summary>
        public string DiaryContents { get; set; }

        /// <summary>
        /// 미션 증빙이미지1
        /// </summary>
        public string DiaryImage1 { get; set; }

        /// <summary>
        /// 미션 증빙이미지1 (Thumbnail)
        /// </summary>
        public string DiaryImage1_Thumbnail { get; set; }

        /// <summary>
        /// 미션 증빙이미지2
        /// </summary>
        public string DiaryImage2 { get; set; }

        /// <summary>
        /// 미션 증빙이미지2 (Thumbnail)
        /// </summary>
        public string DiaryImage2_Thumbnail { get; set; }

        /// <summary>
        /// 다이어리 존재 여부 (Y/N)
        /// </summary>
        public bool IsExistDiary { get; set; }

        /// <summary>
        /// Backing store for IsCompleted. Only IsCompleted raises change notification; all other
        /// properties are plain auto-properties.
        /// </summary>
        private bool isCompleted { get; set; }

        /// <summary>
        /// 미션 완료 체크 여부 (T/F)
        /// </summary>
        public bool IsCompleted
        {
            get
            {
                return isCompleted;
            }
            set
            {
                // Change notification is raised only when the value actually changes.
                if (value != isCompleted)
                {
                    isCompleted = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// 스토리 ID
        /// </summary>
        public string StoryCUID { get; set; }

        /// <summary>
        /// 작성자 이미지 (URL)
        /// </summary>
        public string ProfileImage { get; set; }

        /// <summary>
        /// 닉네임
        /// </summary>
        public string NickName { get; set; }

        /// <summary>
        /// 미션 스토리 내용
        /// </summary>
        public string MissionStoryContents { get; set; }

        /// <summary>
        /// 신규 스토리인지 여부
        /// </summary>
        public bool IsNew { get; set; }

        /// <summary>
        /// 미션 수행의 전체 개수
        /// </summary>
        public string MissionTotalCount { get; set; }

        /// <summary>
        /// 미션 수행 중에서 완료한 개수
        /// </summary>
        public string MissionCompleteCount { get; set; }

        /// <summary>
        /// 미션 진행율 (완료개수/전체개수)
        /// </summary>
        public string MissionRate { get; set; }

        /// <summary>
        /// 미션 연속횟수 (Min(MissionDate) 에서 Max(MissionDate)까지 MissionDate는 0시부터 24시까지를 나타내며, Complete_Count가 1 이상인 경우의 DATE 연속횟수)
        /// </summary>
        public string MissionContinueCount { get; set; }

        /// <summary>
        /// 사전미션추가여부
        /// </summary>
        public bool IsAddMission { get; set; }

        /// <summary>
        /// 오늘 미션인지 여부 (DateKind == "Today")
        /// </summary>
        public bool IsCheckable { get; set; }

        /// <summary>
        /// 이전 or 다음 날짜가 있는지 여부 (DateKind == "ExistNext" || DateKIind == "ExistBoth")
        /// </summary>
        public bool IsExistNext { get; set; }

        /// <summary>
        /// 미션 상태 (Success/Fail/Ongoing)
        /// </summary>
        public string MissionStatus { get; set; }

        /// <summary>
        /// 미션 날짜 상태 (Today/ExistNext/ExistPrevious/ExistBoth)
        /// </summary>
        public string DateKind { get; set; }

        /// <summary>
        /// 로그 코드 (Start_Attend, Quest_Start)
        /// </summary>
        public string LogCode { get; set; }

        /// <summary>
        /// 이하 뱃지
        /// </summary>
        public bool IsBadge1 { get; set; }
        public bool IsBadge2 { get; set; }
        public bool IsBadge3 { get; set; }

        /// <summary>
        /// 이하 뱃지_마이
        /// </summary>
        public bool IsBadge1_My { get; set; }
        public bool IsBadge2_My { get; set; }
        public bool IsBadge3_My { get; set; }

        /// <summary>
        /// 이하 뱃지
        /// </summary>
        public ImageSource ImageSourceBadge1 { get; set; }
        public ImageSource ImageSourceBadge2 { get; set; }
        public ImageSource ImageSourceBadge3 { get; set; }

        /// <summary>
        /// 이하 뱃지_마이
        /// </summary>
        public ImageSource ImageSourceBadge1_My { get; set; }
        public ImageSource ImageSourceBadge2_My { get; set; }
        public ImageSource ImageSourceBadge3_My { get; set; }

        #region 마이 정보

        /// <summary>
        /// 랭킹 뱃지
        /// </summary>
        public string RankingBadge { get; set; }

        /// <summary>
        /// 근육 뱃지
        /// </summary>
        public string SMM_Badge { get; set; }

        /// <summary>
        /// 지방 뱃지
        /// </summary>
        public string BFM_Badge { get; set; }

        /// <summary>
        /// 랭킹 뱃지
        /// </summary>
        public string RankingBadge_My { get; set; }

        /// <summary>
        /// 근육 뱃지
        /// </summary>
        public string SMM_Badge_My { get; set; }

        /// <summary>
        /// 지방 뱃지
        /// </summary>
        public string BFM_Badge_My { get; set; }

        /// <summary>
        /// 프로필 이미지
        /// </summary>
        public ImageSource ImageSourceProfileImage_My { get; set; }

        private string _ProfileImage_My;
        /// <summary>
        /// 프로필 이미지
        /// </summary>
        public string ProfileImage_My
        { get
            {
                return _ProfileImage_My;
            }
            set
            {
                // A null value is ignored and the previous image is kept. An empty string clears
                // the image and shows the default one instead.
                if (value == null) { return; }

                _ProfileImage_My = value;

                // Only a value starting with "http" is treated as an image URL. Any other value
                // shows the default image.
                if (!String.IsNullOrEmpty(_ProfileImage_My) && _ProfileImage_My.IndexOf("http") == 0)
                {
                    IsShowImage_My = true;
                    IsShowDefaultImage_My = false;

                    // Cached for 10 days (TimeSpan(10,0,0,0)). new Uri throws if the text starting
                    // with http is not a valid absolute URI.
                    ImageSourceProfileImage_My = new UriImageSource
                    {
                        Uri = new Uri(_ProfileImage_My),
                        CachingEnabled = true,
                        CacheValidity = new TimeSpan(10, 0, 0, 0)
                    };
                }
                else
                {
                    IsShowImage_My = false;
                    IsShowDefaultImage_My = true;

                    ImageSourceProfileImage_My = null;
                }
            } }

        /// <summary>
        /// 닉네임
        /// </summary>
        public string NickName_My { get; set; }

        /// <summary>
        /// 이미지 노출 여부
        /// </summary>
        public bool IsShowImage_My { get; set; }

        /// <summary>
        /// 기본 이미지 노출 여부
        /// </summary>
        public bool IsShowDefaultImage_My { get; set; }

        #endregion

        #region 초기설정
        /// <summary>
        /// Mission entries start as not added (IsAddMission false).
        /// </summary>
        public MissionDetailModel()
        {
           
            this.IsAddMission = false;
        }

        #endregion

        private List<string> _badgeList;
        public List<string> BadgeList
        {
            get
            {
                return _badgeList;
            }
            set
            {
                // A null list is ignored, so the previous badges stay. An empty list hides all
                // three badges.
                if (value == null) { return; }
                _badgeList = value;

                // Only the first three URLs are shown; any further entries are ignored. Each entry
                // must be an absolute URI, otherwise new Uri throws inside the setter.
                if(_badgeList.Count > 0)
                {
                    IsBadge1 = true;
                    ImageSourceBadge1 = new UriImageSource
                    {
                        Uri = new Uri(_badgeList[0]),
                        CachingEnabled = true,
                        CacheValidity = new TimeSpan(10, 0, 0, 0)
                    };
                }
                else
                {
                    IsBadge1 = false;
                    ImageSourceBadge1 = null;
                }

                if (_badgeList.Count > 1)
                {
                    IsBadge2 = true;
                    ImageSourceBadge2 = new UriImageSource
                    {
                        Uri = new Uri(_badgeList[1]),
                        CachingEnabled = true,
                        CacheValidity = new TimeSpan(10, 0, 0, 0)
                    };
                }
                else
                {
                    IsBadge2 = false;
                    ImageSourceBadge2 = null;
                }

                if (_badgeList.Count > 2)
                {
                    IsBadge3 = true;
                    ImageSourceBadge3 = new UriImageSource
                    {
                        Uri = new Uri(_badgeList[2]),
                        CachingEnabled = true,
                        CacheValidity = new TimeSpan(10, 0, 0, 0)
                    };
                }
                else
                {
                    IsBadge3 = false;
                    ImageSourceBadge3 = null;
                }
            }
        }

        private List<string> _badgeList_My;
        public List<string> BadgeList_My
        {
            get
            {
                return _badgeList_My;
            }
            set
            {
                // Same rules as BadgeList, applied to the _My badge set.
                if (value == null) { return; }
                _badgeList_My = value;

                if (_badgeList_My.Count > 0)
                {
                    IsBadge1_My = true;
                    ImageSourceBadge1_My = new UriImageSource
                    {
                        Uri = new Uri(_badgeList_My[0]),
                        CachingEnabled = true,
                        CacheValidity = new TimeSpan(10, 0, 0, 0)
                    };
                }
                else
                {
                    IsBadge1_My = false;
                    ImageSourceBadge1_My = null;
                }

                if (_badgeList_My.Count > 1)
                {
                    IsBadge2_My = true;
                    ImageSourceBadge2_My = new UriImageSource
                    {
                        Uri = new Uri(_badgeList_My[1]),
                        CachingEnabled = true,
                        CacheValidity = new TimeSpan(10, 0, 0, 0)
                    };
                }
                else
                {
                    IsBadge2_My = false;
                    ImageSourceBadge2_My = null;
                }

                if (_badgeList_My.Count > 2)
                {
                    IsBadge3_My = true;
                    ImageSourceBadge3_My = new UriImageSource
                    {
                        Uri = new Uri(_badgeList_My[2]),
                        CachingEnabled = true,
                        CacheValidity = new TimeSpan(10, 0, 0, 0)
                    };
                }
                else
                {
                    IsBadge3_My = false;
                    ImageSourceBadge3_My = null;
                }
            }
        }

        #endregion

        #region NotifyPropertyChanged

        /// <summary>
        /// proeprty 변경 이벤트 핸들러 Event Handler
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the name of the calling property, so the setter passes no
        /// argument.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // null체크
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
