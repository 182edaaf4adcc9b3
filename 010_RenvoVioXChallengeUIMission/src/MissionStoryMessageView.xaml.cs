using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xfloc = RenvoVio.X.Base.Resource.Style.DefaultStyle;

using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Resource;
using ImageCircle.Forms.Plugin.Abstractions;

namespace RenvoVio.X.Challenge.UI.Mission
{	
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MissionStoryMessageView : ContentView, IDisposable
    {
        /// <summary>
        /// InitData runs before any BindingContext is assigned, so it binds nothing here; call it
        /// again after setting the context.
        /// </summary>
        public MissionStoryMessageView ()
		{
            InitializeComponent();
            InitData();
        }

        public void InitData()
        {
            // With no BindingContext the inner list keeps whatever context it already had.
            if (BindingContext != null)
            {
                listMissionStoryMessage.BindingContext = BindingContext;

            }
        }
        #region 자원 반환 처리
        private bool disposedValue;

        /// <summary>
        /// 자원 반환 처리.
        /// </summary>
        /// <param name="disposing">Releases Managed Resources When Dispose Method.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposedValue == false)
            {
                // Guards against repeated disposal.
                disposedValue = true;

                // Resource Dictionary Clear.
                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }

                resourceDictionary = null;

                // Layout에 자식 View가 남아 있을 수 있으므로 모두 제거하여 줍니다.
                listMissionStoryMessage.RemoveSubview();
            }
        }

        /// <summary>
        /// Disposes The Form And All Of Its Sub View.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
