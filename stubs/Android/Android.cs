// Stand-in for Mono.Android and Xamarin.Forms' Android platform (not served here): just what the head calls,
// with Forms.Init giving Xamarin.Forms a platform; Screen.cs plays the phone's screen in the console.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Activity
    {
        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState)
        {
        }

        internal void Create()
        {
            OnCreate(null);
        }
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        public void LoadApplication(Application application)
        {
            // This stub only sets Application.Current, while the Android LoadApplication also
            // builds and shows native views for the MainPage.
            Application.Current = application;
        }
    }

    class PlatformServices : IPlatformServices, ISystemResourcesProvider
    {
        public bool IsInvokeRequired => !global::Android.App.Screen.Instance.OnMainThread;
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public void BeginInvokeOnMainThread(Action action) => global::Android.App.Screen.Instance.Post(_ => action(), null);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size == NamedSize.Default ? 14 : 8 + 2 * (int)size;
        public Color GetNamedColor(string name) => Color.Default;
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
        public void OpenUriAction(Uri uri) { }
        public void QuitApplication() => Environment.Exit(0);
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        public Ticker CreateTicker() => throw new NotSupportedException();
        public string GetHash(string input) => throw new NotSupportedException();
        public string GetMD5Hash(string input) => throw new NotSupportedException();
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        /// <summary>
        /// StartTimer throws here, whereas Xamarin.Forms on Android runs the callback at each
        /// interval until it returns false.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
    }
}

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void Init(global::Android.App.Activity activity, global::Android.OS.Bundle bundle)
        {
            var services = new Platform.Android.PlatformServices();
            Device.PlatformServices = services;
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(services);
        }
    }
}
