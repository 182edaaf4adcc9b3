namespace RenvoVio.X.Base.Network.Models
{
    public class ServerWriteLogModel
    {
        /// <summary>
        /// Typed object so it serializes whatever ID type the settings hold.
        /// </summary>
        public object UID { get; set; }

        public string AppName { get; set; }

        public string AppVersion { get; set; } // 앱버전
        
        public string OSType { get; set; } // ios 또는 android 체크

        public string OSVersion { get; set; } // OS버전

        /// <summary>
        /// Device-local time, formatted as "yyyy-MM-dd HH:mm:ss" with a 24-hour hour.
        /// </summary>
        public string OSDatetimes { get; set; } // 자신의 디바이스 현재시간

        public string NowView { get; set; } // 현재 진행하던 뷰

        public string State { get; set; } // 이벤트 진행 상태

        /// <summary>
        /// Defaults to the Xamarin version when no URL is given.
        /// </summary>
        public string Url { get; set; } // 연결되는 서버 url

        public string Data { get; set; } // 넘어가는 데이터

        public string ErrorMsg { get; set; } // 에러발생시 에러 메시지

        public string AppType { get; set; } // AppType (HOME, CS, Enter)

        public string PhoneModel { get; set; } // PhoneModel
    }
}
