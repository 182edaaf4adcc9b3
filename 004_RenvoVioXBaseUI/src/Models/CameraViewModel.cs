/*
 * Plain data holders for a camera mission screen. CameraViewModel has only auto-properties and
 * raises no change events. It keeps the mission texts, the photo in several separate forms (image
 * source, URL, full and thumbnail bytes, Xamarin Image, SkiaSharp bitmap), layout sizes, flags for
 * the comment, expert-question and checklist parts, watermark settings and mission identifiers.
 * WaterMarkModel gives one watermark entry's use code, location code and image URL. No code here
 * links these values, so callers must keep related ones consistent, such as the bytes and their
 * sizes.
 */
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Forms;

namespace RenvoVio.X.Base.UI.Models
{
    public class CameraViewModel
    {
        public string CameraMissionTitle { get; set; }
        public string CameraMissionLinkTitle { get; set; }
        public string CameraMissionComment { get; set; }
        public string CameraMissionQuestionToExpert { get; set; }
        public DateTime CameraMissionCurTime { get; set; }
        public string CameraMissionTime { get; set; }
        public ImageSource PhotoImage { get; set; }
        public string PhotoImageURL { get; set; }
        /// <summary>
        /// Full and thumbnail bytes are stored apart from ImageSize and ThumbImageSize. Nothing
        /// here keeps the byte arrays and those sizes in step.
        /// </summary>
        public byte[] PhotoImageData { get; set; }
        public byte[] PhotoImageThumbData { get; set; }
        public int ImageSize { get; set; }
        public int ThumbImageSize { get; set; }
        public Image Photo { get; set; }
        public SKBitmap PhotoBitmap { get; set; }
        public double CameraMissionWidth { get; set; }
        public Size CameraViewSize { get; set; }
        public bool IsUseComment { get; set; }
        public bool IsUseQuestionToExpert { get; set; }
        public string Comment { get; set; }
        public string QuestionToExpert { get; set; }
        /// <summary>
        /// Typed as object, so it can hold any value and callers must cast it.
        /// </summary>
        public object CommentIcon { get; set; }
        public string CachePath { get; set; }
        public bool IsViewCheckList { get; set; }
        public bool IsOpenCheckList { get; set; }
        public string ChallengeMissionCertificateTitle { get; set; } // 미션인증이미지 sub title  
        public bool IsBusyImage { get; set; }

        public string CustomWatermark { get; set; }
        public List<WaterMarkModel> WaterMarkList { get; set; }        
        public string MissionType { get; set; }
        public string MissionCode { get; set; }

        public int ChallengeID { get; set; }
        public int CUID { get; set; }
    }

    /// <summary>
    /// Each entry in CameraViewModel.WaterMarkList is one of these. It declares
    /// INotifyPropertyChanged, but its auto-properties have no setter logic.
    /// </summary>
    public class WaterMarkModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public int WaterMarkUseCode { get; set; } //number    /* 사용용도 코드(1:권한획득, 2:미션인증) */
        public int WaterMarkLocationCode { get; set; } //number    /* 위치코드(1:좌상단,2:우상단,3:좌하단,4:우하단) */
        public string WaterMarkImageURL { get; set; } //string    /* 사용용도:미션인증 사용 이미지 URL */
    }
}
