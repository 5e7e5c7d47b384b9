// Stand-in for the phone: what Android's Xamarin.Forms platform gives the app (platform services,
// system resources, an animation ticker and main-thread dispatch), with no screen of its own.
using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace EthCord.Host
{
    public class Platform : IPlatformServices, ISystemResourcesProvider
    {
        /// <summary>
        /// The phone's main thread: UI work runs while holding this lock.
        /// </summary>
        public static readonly object MainThread = new object();

        public static void Init()
        {
            Device.PlatformServices = new Platform();
            DependencyService.Register<ISystemResourcesProvider, Platform>();
        }

        public bool IsInvokeRequired => !Monitor.IsEntered(MainThread);

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action)
        {
            lock (MainThread)
                action();
        }

        public Ticker CreateTicker() => new FrameTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        // Android's sizes in sp.
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Small => 14,
            NamedSize.Medium => 17,
            NamedSize.Large => 22,
            _ => 14
        };

        public Color GetNamedColor(string name) => Color.Default;

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();

        public IResourceDictionary GetSystemResources() => new ResourceDictionary();

        // Not used by the app.
        public string GetHash(string input) => throw new NotSupportedException();
        public string GetMD5Hash(string input) => throw new NotSupportedException();
        public Task<System.IO.Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) => throw new NotSupportedException();
        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
        public void QuitApplication() => throw new NotSupportedException();
    }

    /// <summary>
    /// Drives Forms' animations at about 60 frames a second on the main thread.
    /// </summary>
    class FrameTicker : Ticker
    {
        readonly Timer timer;

        public FrameTicker()
        {
            timer = new Timer(_ => { lock (Platform.MainThread) SendSignals(); });
        }

        protected override void EnableTimer() => timer.Change(0, 16);

        protected override void DisableTimer() => timer.Change(Timeout.Infinite, Timeout.Infinite);
    }
}
