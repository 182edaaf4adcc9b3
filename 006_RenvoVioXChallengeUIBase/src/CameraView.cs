/*
 * A Forms view whose state is exchanged through bindable properties and public delegates. Callers
 * trigger camera work by invoking the Action fields, and the reporting side calls OnMediaSaved and
 * OnChangedSize. OnMediaSaved stores the poster path, file name and byte count before running
 * SaveCommand. OnChangedSize stores the lens-facing state before raising EvntOnChangedSize.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Base
{
    public class CameraView : View
    {
        #region Action

        /// <summary>
        /// These are plain delegate fields, null until assigned, so invoking one before assignment
        /// throws; Dispose here is one of these delegates, not an IDisposable method.
        /// </summary>
        public System.Action StartRecording;
        public System.Action ReOpenCamera;
        public System.Action StopRecording;
        public System.Action ReverseCamera;
        public System.Action Dispose;
        #endregion


        #region Event

        public event System.EventHandler<Size> EvntOnChangedSize;

        #endregion

        /// <summary>
        /// Adds nothing to the base layout; within this class, size changes reach listeners only
        /// through OnChangedSize.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
        }

        #region Bindable

        /// <summary>
        /// Defaults to CameraOptions.Rear when no value is bound.
        /// </summary>
        public static readonly BindableProperty CameraProperty =
            BindableProperty.Create(
                nameof(Camera),
                typeof(CameraOptions),
                typeof(CameraView),
                CameraOptions.Rear);

        public CameraOptions Camera
        {
            get { return (CameraOptions)GetValue(CameraProperty); }
            set { SetValue(CameraProperty, value); }
        }
        public static readonly BindableProperty FilenameProperty = BindableProperty.Create<CameraView, string>(
            s => s.Filename, null);

        public string Filename
        {
            get { return (string)GetValue(FilenameProperty); }
            set { SetValue(FilenameProperty, value); }
        }

        public static readonly BindableProperty PosterPathProperty = BindableProperty.Create<CameraView, string>(
            s => s.PosterPath, null);

        public string PosterPath
        {
            get { return (string)GetValue(PosterPathProperty); }
            set { SetValue(PosterPathProperty, value); }
        }

        public static readonly BindableProperty TotalBytesProperty = BindableProperty.Create<CameraView, long>(s => s.TotalBytes, 0);

        public long TotalBytes
        {
            get { return (long)GetValue(TotalBytesProperty); }
            set { SetValue(TotalBytesProperty, value); }
        }

        public static readonly BindableProperty SaveCommandProperty = BindableProperty.Create<CameraView, ICommand>(p => p.SaveCommand, null);

        public ICommand SaveCommand
        {
            get { return (ICommand)GetValue(SaveCommandProperty); }
            set { SetValue(SaveCommandProperty, value); }
        }

        public static readonly BindableProperty EncodingIdProperty = BindableProperty.Create<CameraView, int>(
            s => s.EncodingId, 0);

        public int EncodingId
        {
            get { return (int)GetValue(EncodingIdProperty); }
            set { SetValue(EncodingIdProperty, value); }
        }

        /// <summary>
        /// Holds whatever int OnChangedSize is given; its meaning is set by the caller.
        /// </summary>
        public static readonly BindableProperty LensFacingStateProperty = BindableProperty.Create<CameraView, int>(
        s => s.LensFacingState, 0);

        public int LensFacingState
        {
            get { return (int)GetValue(LensFacingStateProperty); }
            set { SetValue(LensFacingStateProperty, value); }
        }

        #endregion

        /// <summary>
        /// The three properties are written before SaveCommand runs, so the command can read the
        /// new Filename, PosterPath and TotalBytes; isLandscape is passed as the command parameter.
        /// SaveCommand must be set first, or Execute is called on null and throws.
        /// </summary>
        public void OnMediaSaved(string mediaPath, string posterPath, bool isLandscape, long totalBytes)
        {
            base.SetValue(PosterPathProperty, posterPath);
            base.SetValue(FilenameProperty, mediaPath);
            base.SetValue(TotalBytesProperty, totalBytes);

            SaveCommand.Execute(isLandscape);
        }

        /// <summary>
        /// LensFacingState is updated first, so EvntOnChangedSize handlers see the new value; the
        /// event itself carries only the size.
        /// </summary>
        public void OnChangedSize(Size size, int nLensFacingState)
        {
            LensFacingState = nLensFacingState;
            this.EvntOnChangedSize?.Invoke(this, size);
        }
    }
}
