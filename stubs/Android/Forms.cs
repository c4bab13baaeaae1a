// Stand-in for the Forms Android platform (Xamarin.Forms.Platform.Android), which needs Android:
// Forms.Init gives Forms core the services that the platform gives it on a phone.
using Android.App;
using Android.OS;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        /// <summary>
        /// The file that keeps Application.Properties, as the app's storage on Android does.
        /// </summary>
        internal static string PropertyStorePath = "app-properties.xml";

        internal static PropertyStore Store { get; private set; }

        public static void Init(Activity activity, Bundle bundle)
        {
            Device.PlatformServices = new AndroidPlatformServices();
            Device.Info = new PhoneInfo();
            // The idiom is fixed to Phone here, whereas the Android platform picks Tablet or Phone
            // from the screen's width.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            DependencyService.RegisterSingleton<IDeserializer>(Store = new PropertyStore(PropertyStorePath));
        }
    }

    class AndroidPlatformServices : IPlatformServices
    {
        /// <summary>
        /// Always false in this stub; on Android it is true off the main looper's thread.
        /// </summary>
        public bool IsInvokeRequired => false;

        /// <summary>
        /// Fixed to Light, whereas Android reads the system's night mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// The caller's thread stands for the main thread, so the action runs at once.
        /// </summary>
        public void BeginInvokeOnMainThread(Action action) => action();

        public Ticker CreateTicker() => throw new NotSupportedException("The stand-in draws nothing, so it runs no animation.");

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input)
        {
            using (var md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "");
            }
        }

        public string GetMD5Hash(string input) => GetHash(input);

        /// <summary>
        /// Android's sizes in scaled pixels.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException("The stand-in has no network.");

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("The stand-in has no isolated storage.");

        public void OpenUriAction(Uri uri)
        {
        }

        /// <summary>
        /// The callback runs on thread-pool threads of a System.Threading.Timer here, not on
        /// Android's main thread as it does on the platform.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                if (!callback())
                    timer.Dispose();
            }, null, interval, interval);
        }

        public void QuitApplication()
        {
        }

        /// <summary>
        /// Always an empty size here; the platform measures the native view.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
    }

    /// <summary>
    /// A phone held upright.
    /// </summary>
    class PhoneInfo : DeviceInfo
    {
        public PhoneInfo()
        {
            CurrentOrientation = DeviceOrientation.Portrait;
        }

        /// <summary>
        /// Fixed screen values, whereas Android reads them from the device's display.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    class SystemResourcesProvider : ISystemResourcesProvider
    {
        /// <summary>
        /// An empty dictionary here; the platform fills it with the Device.Styles styles.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>
    /// Keeps Application.Properties in a file, typed as they were stored.
    /// </summary>
    class PropertyStore : IDeserializer
    {
        readonly string path;
        readonly DataContractSerializer serializer = new DataContractSerializer(typeof(Dictionary<string, object>));
        int saves;

        public PropertyStore(string path)
        {
            this.path = path;
        }

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            lock (serializer)
            {
                if (!File.Exists(path))
                    return Task.FromResult<IDictionary<string, object>>(null);

                using (var stream = File.OpenRead(path))
                {
                    return Task.FromResult<IDictionary<string, object>>((Dictionary<string, object>)serializer.ReadObject(stream));
                }
            }
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            lock (serializer)
            {
                // Written beside it first, so that a process ending meanwhile leaves the old file whole.
                var temp = path + ".tmp";
                using (var stream = File.Create(temp))
                {
                    serializer.WriteObject(stream, new Dictionary<string, object>(properties));
                }
                File.Move(temp, path, true);
                saves++;
                Monitor.PulseAll(serializer);
            }
            return Task.CompletedTask;
        }

        public int Saves
        {
            get { lock (serializer) return saves; }
        }

        /// <summary>
        /// Waits until more than <paramref name="count"/> saves are done and no other follows for
        /// a tenth of a second, at most the given time.
        /// </summary>
        public void WaitForSaves(int count, TimeSpan timeout)
        {
            var end = DateTime.UtcNow + timeout;
            lock (serializer)
            {
                while (saves <= count)
                {
                    var left = end - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero || !Monitor.Wait(serializer, left))
                        return;
                }
                while (DateTime.UtcNow < end && Monitor.Wait(serializer, TimeSpan.FromMilliseconds(100)))
                {
                }
            }
        }
    }
}
