// Stand-in for the Java side of Mono.Android (Java.Lang, Java.Util, Java.Net, Java.IO), not on this machine: only the members this app calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Java.Interop
{
    public interface IJavaPeerable : IDisposable
    {
    }
}

namespace Java.Lang
{
    /// <summary>Base of every bound Java class.</summary>
    public class Object : Java.Interop.IJavaPeerable
    {
        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            if (IsDisposed)
                return;
            IsDisposed = true;
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public interface IIterable : IEnumerable
    {
    }

    public class Runtime : Object
    {
        static readonly Runtime Instance = new Runtime();

        public static Runtime GetRuntime() => Instance;

        /// <summary>The stand-in's "Java" heap is the .NET heap.</summary>
        public void Gc()
        {
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
        }
    }
}

namespace Java.Util
{
    public class ArrayList : Java.Lang.Object, Java.Lang.IIterable
    {
        readonly List<object> _items = new List<object>();

        public ArrayList(ICollection c)
        {
            foreach (var item in c)
                _items.Add(item);
        }

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }

    public class Locale : Java.Lang.Object
    {
        readonly System.Globalization.CultureInfo _culture;

        Locale(System.Globalization.CultureInfo culture) => _culture = culture;

        public static Locale Default => new Locale(System.Globalization.CultureInfo.CurrentCulture);

        /// <summary>The two-letter region of the locale, or "" when it names none.</summary>
        public string Country
        {
            get
            {
                var name = _culture.Name;
                return name.Contains('-') ? new System.Globalization.RegionInfo(name).TwoLetterISORegionName : "";
            }
        }
    }

    public class TimeZone : Java.Lang.Object
    {
        TimeZone(string id) => ID = id;

        public static TimeZone Default
        {
            get
            {
                var local = TimeZoneInfo.Local;
                // Java names zones by their IANA id.
                if (!local.HasIanaId && TimeZoneInfo.TryConvertWindowsIdToIanaId(local.Id, out var iana))
                    return new TimeZone(iana);
                return new TimeZone(local.Id == "Local" ? "UTC" : local.Id);
            }
        }

        public string ID { get; }
    }
}

namespace Java.Net
{
    public class URL : Java.Lang.Object
    {
        readonly Uri _uri;

        public URL(string spec)
        {
            // Any absolute URI is accepted here, even one whose scheme has no protocol handler,
            // whereas java.net.URL throws MalformedURLException ("unknown protocol") for those.
            if (!Uri.TryCreate(spec, UriKind.Absolute, out _uri))
                throw new MalformedURLException(spec);
        }

        public override string ToString() => _uri.OriginalString;
    }

    public class MalformedURLException : Exception
    {
        public MalformedURLException(string spec) : base("no protocol: " + spec)
        {
        }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public static readonly string Separator = "/";

        /// <summary>
        /// Path.GetFullPath resolves "." and ".." segments, so this path is already normalized,
        /// whereas Java's getAbsolutePath keeps them and only getCanonicalPath resolves them.
        /// </summary>
        public File(string path) => AbsolutePath = System.IO.Path.GetFullPath(path);

        public string AbsolutePath { get; }

        public override string ToString() => AbsolutePath;
    }
}
