// Stand-in for Xamarin.Forms.Forms of Xamarin.Forms.Platform.Android: Init makes Forms run headless
// (Device.PlatformServices, Device.Info, the idiom, the system resources, one UI thread) instead of on a device.
using System.Collections.Generic;
using HeadlessAndroid;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        static readonly object gate = new object();

        public static bool IsInitialized { get; private set; }

        /// <summary>The context of the first Init (a plain one when Init got none).</summary>
        public static Android.Content.Context Context { get; private set; }

        /// <summary>Safe to call more than once and from any thread; context and bundle may be null.</summary>
        public static void Init(Android.Content.Context activity, Android.OS.Bundle bundle)
        {
            lock (gate)
            {
                if (IsInitialized)
                    return;
                Context = activity ?? Android.App.Application.Context;
                UiThread.Start();
                Device.PlatformServices = new HeadlessPlatformServices();
                Device.Info = new HeadlessDeviceInfo();
                Device.SetIdiom(TargetIdiom.Phone);
                Device.SetFlags(new List<string>());
                DependencyService.Register<ISystemResourcesProvider, HeadlessSystemResourcesProvider>();
                Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
                Screen.Attach();
                IsInitialized = true;
            }
        }
    }
}
