// Stand-in for Mono.Android's Android.OS, Android.Util, Android.Runtime, Android.Net, Android.Media, Android.Provider and the Android
// root classes (no Android here): only the members this app calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.StandIn;

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            /// <summary>The device's secure settings; ANDROID_ID is 64 random bits made on first use and kept in the device's data folder.</summary>
            public static string GetString(Android.Content.ContentResolver resolver, string name)
            {
                if (name != AndroidId)
                {
                    return null;
                }
                var file = Path.Combine(StandInDevice.DataDir, "android-id");
                if (!File.Exists(file))
                {
                    Directory.CreateDirectory(StandInDevice.DataDir);
                    File.WriteAllText(file, Convert.ToHexString(Guid.NewGuid().ToByteArray(), 0, 8).ToLowerInvariant());
                }
                return File.ReadAllText(file);
            }
        }
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string PostNotifications = "android.permission.POST_NOTIFICATIONS";
        }
    }

    public sealed class Resource
    {
        public sealed class Attribute
        {
            public const int Enabled = 16842766;
            public const int StateChecked = 16842912;
        }
    }
}

namespace Android.OS
{
    public interface IParcelable
    {
    }

    public class Bundle : Java.Lang.Object, IParcelable
    {
        readonly Dictionary<string, object> _values;

        public Bundle() => _values = new Dictionary<string, object>();

        public Bundle(Bundle other) => _values = new Dictionary<string, object>(other._values);

        public ICollection<string> KeySet() => _values.Keys.ToList();

        public object Get(string key) => _values.TryGetValue(key, out var value) ? value : null;

        /// <summary>Null when the key is missing or holds no string.</summary>
        public string GetString(string key) => Get(key) as string;

        public bool GetBoolean(string key, bool defaultValue) => Get(key) is bool value ? value : defaultValue;

        public IParcelable GetParcelable(string key) => Get(key) as IParcelable;

        public void PutString(string key, string value) => _values[key] = value;

        public void PutBoolean(string key, bool value) => _values[key] = value;

        public void PutParcelable(string key, IParcelable value) => _values[key] = value;
    }

    public enum BuildVersionCodes
    {
        Froyo = 8,
        Tiramisu = 33,
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>The stand-in device runs Android 13.</summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
        }
    }

    public enum WakeLockFlags
    {
        Partial = 1,
    }

    public class PowerManager : Java.Lang.Object
    {
        public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag) => new WakeLock(tag);

        public class WakeLock : Java.Lang.Object
        {
            int _count;

            internal WakeLock(string tag) => Tag = tag;

            public string Tag { get; }

            public bool IsHeld => _count > 0;

            public void Acquire() => _count++;

            public void Release()
            {
                if (_count == 0)
                    throw new InvalidOperationException("WakeLock under-locked " + Tag);
                _count--;
            }
        }
    }

    public static class Environment
    {
        public static readonly string DirectoryDownloads = "Download";

        /// <summary>The device's shared storage is a folder under the device's data folder.</summary>
        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            var path = Path.Combine(StandInDevice.DataDir, "external", type);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            return new Java.IO.File(path);
        }
    }
}

namespace Android.Util
{
    public static class Log
    {
        public static int Debug(string tag, string msg) => Write("D", tag, msg);

        public static int Info(string tag, string msg) => Write("I", tag, msg);

        static int Write(string level, string tag, string msg)
        {
            System.Diagnostics.Trace.WriteLine($"{level}/{tag}: {msg}");
            // This stub returns only the message's length, while Android returns the number of
            // bytes written to the log, which includes the tag.
            return msg.Length;
        }
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
        public float Density { get; set; }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public static class ResourceIdManager
    {
        /// <summary>The stand-in's resource ids are the generated constants, so there is nothing to update.</summary>
        public static void UpdateIdValues()
        {
        }
    }

    public static class Extensions
    {
        /// <summary>
        /// This stub does only a managed cast, while Android's JavaCast asks the Java runtime and
        /// can wrap an object whose managed type doesn't implement TResult.
        /// </summary>
        public static TResult JavaCast<TResult>(this Java.Interop.IJavaPeerable instance) where TResult : class =>
            instance == null ? null : instance as TResult ?? throw new InvalidCastException($"{instance.GetType()} is not {typeof(TResult)}");
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        readonly string _text;
        readonly System.Uri _uri;

        Uri(string text)
        {
            _text = text;
            // A string that is not an absolute URI leaves _uri null, so Scheme, Host and Path give
            // null here, whereas Android's Uri.Parse still gives a path for a relative string.
            System.Uri.TryCreate(text, UriKind.Absolute, out _uri);
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);

        public string Scheme => _uri?.Scheme;

        public string Host => _uri?.Host;

        public string Path => _uri == null ? null : System.Uri.UnescapeDataString(_uri.AbsolutePath);

        public override string ToString() => _text;
    }
}

namespace Android.Net.Http
{
    public class SslError : Java.Lang.Object
    {
    }
}

namespace Android.Media
{
    public enum RingtoneType
    {
        Ringtone = 1,
        Notification = 2,
        Alarm = 4,
    }

    public static class RingtoneManager
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type) => Android.Net.Uri.Parse("content://settings/system/" + type switch
        {
            RingtoneType.Notification => "notification_sound",
            RingtoneType.Alarm => "alarm_alert",
            _ => "ringtone",
        });
    }
}

namespace Android.StandIn
{
    /// <summary>Runs Android callbacks on the device's main thread (on the caller's when no main thread runs).</summary>
    internal static class MainLoop
    {
        static bool Running => StandInMainThread.ManagedThreadId != -1;

        /// <summary>Later, as the device does with callbacks.</summary>
        internal static void Post(Action action)
        {
            if (Running)
                StandInMainThread.Post(action);
            else
                action();
        }

        /// <summary>Now when on the main thread, else queued to it.</summary>
        internal static void Run(Action action)
        {
            if (Running && !StandInMainThread.IsCurrent)
                StandInMainThread.Post(action);
            else
                action();
        }
    }
}
