using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Input;
using RenvoVio.X.Base.Network;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Main
{
    /// <summary>
    /// Page model of the custom camera page. The CameraView binds its Filename (two-way) and
    /// SaveCommand here: when the camera has saved a photo, SaveCommand reads the file and raises
    /// EventCapturePhoto with its bytes.
    /// </summary>
    public class CameraPageModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<byte[]> EventCapturePhoto;

        public object Context { get; private set; }

        private string m_strFilename;
        public string Filename
        {
            get { return m_strFilename; }
            set
            {
                m_strFilename = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Filename)));
            }
        }

        public ICommand SaveCommand { get; private set; }

        public CameraPageModel(object context)
        {
            Context = context;
            SaveCommand = new Command(OnSaved);
        }

        private void OnSaved(object isLandscape)
        {
            try
            {
                if (string.IsNullOrEmpty(Filename) || !File.Exists(Filename))
                {
                    return;
                }
                EventCapturePhoto?.Invoke(this, File.ReadAllBytes(Filename));
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
    }

    /// <summary>
    /// Page model of the body-contest camera page: the same capture flow as CameraPageModel.
    /// </summary>
    public class BodyContestCameraPageModel : CameraPageModel
    {
        public BodyContestCameraPageModel(object context) : base(context)
        {
        }
    }
}
