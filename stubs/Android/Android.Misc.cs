// Stand-in for the smaller parts of Xamarin.Android (Mono.Android) that the app names:
// Android.Resource (framework ids), Android.OS (Bundle, Build: the device runs API 33),
// Android.Graphics (colours, bitmaps), Android.Net.Uri, Android.Runtime (attributes, resource id
// manager), Android.Webkit.WebView (prints the page it loads) and Java.Net's URL connection (a real
// HTTP GET).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using Android.StandIn;

namespace Android
{
    public static class Resource
    {
        public static class Id
        {
            /// <summary>The toolbar's up arrow.</summary>
            public const int Home = 16908332;
        }
    }
}

namespace Android.OS
{
    public class Bundle
    {
        private readonly Dictionary<string, string> _strings = new();

        public void PutString(string key, string value) => _strings[key] = value;

        public override string ToString() => string.Join(", ", _strings);
    }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
        }
    }

    public enum BuildVersionCodes
    {
        M = 23,
        O = 26,
        Tiramisu = 33,
    }
}

namespace Android.Graphics
{
    public readonly struct Color
    {
        private static readonly Dictionary<string, uint> Names = new(StringComparer.OrdinalIgnoreCase)
        {
            ["black"] = 0xFF000000, ["darkgray"] = 0xFF444444, ["gray"] = 0xFF888888, ["lightgray"] = 0xFFCCCCCC,
            ["white"] = 0xFFFFFFFF, ["red"] = 0xFFFF0000, ["green"] = 0xFF00FF00, ["blue"] = 0xFF0000FF,
            ["yellow"] = 0xFFFFFF00, ["cyan"] = 0xFF00FFFF, ["magenta"] = 0xFFFF00FF, ["transparent"] = 0,
        };

        private readonly uint _argb;

        internal Color(uint argb) => _argb = argb;

        /// <summary>"#RRGGBB", "#AARRGGBB" or a colour name, as Android's Color.parseColor reads them; anything else throws.</summary>
        public static Color ParseColor(string colorString)
        {
            if (colorString != null && colorString.StartsWith('#') && (colorString.Length == 7 || colorString.Length == 9)
                && uint.TryParse(colorString.AsSpan(1), NumberStyles.HexNumber, null, out var value))
                return new Color(colorString.Length == 7 ? value | 0xFF000000 : value);
            if (colorString != null && Names.TryGetValue(colorString, out var named)) return new Color(named);
            throw new ArgumentException("Unknown color: " + colorString);
        }

        public static implicit operator int(Color color) => unchecked((int)color._argb);

        public override string ToString() => (_argb >> 24) == 0xFF ? $"#{_argb & 0xFFFFFF:X6}" : $"#{_argb:X8}";
    }

    public class Bitmap
    {
        internal Bitmap() { }
    }

    public static class BitmapFactory
    {
        /// <summary>
        /// Any id gives an empty bitmap here, while Android decodes the resource and returns null
        /// when it cannot.
        /// </summary>
        public static Bitmap DecodeResource(Content.Res.Resources res, int id) => new();

        /// <summary>
        /// The stream is never read; Android reads it and gives null for data it cannot decode.
        /// </summary>
        public static Bitmap DecodeStream(Stream stream) => new();
    }
}

namespace Android.Net
{
    public class Uri
    {
        private readonly string _text;

        private Uri(string text) => _text = text;

        public static Uri Parse(string uriString) => new(uriString ?? throw new ArgumentNullException(nameof(uriString)));

        public override string ToString() => _text;
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { }
    }

    public static class ResourceIdManager
    {
        /// <summary>Resource ids here are the generated constants already; nothing to update.</summary>
        public static void UpdateIdValues() { }
    }
}

namespace Android.Webkit
{
    public class WebView : Views.View
    {
        internal WebView() { }

        internal string Url { get; private set; }

        public WebSettings Settings { get; } = new();

        public void SetWebViewClient(WebViewClient client) { }

        public void LoadUrl(string url)
        {
            Url = url;
            Device.Current.Print("web page: " + url);
        }
    }

    public class WebSettings
    {
        internal WebSettings() { }

        public bool JavaScriptEnabled { get; set; }
    }

    /// <summary>Keeps links inside the web view; the stand-in follows no links.</summary>
    public class WebViewClient
    {
    }
}

namespace Java.Net
{
    public class URL
    {
        private readonly System.Uri _uri;

        public URL(string spec) => _uri = new System.Uri(spec);

        public URLConnection OpenConnection() => new HttpURLConnection(_uri);
    }

    public class URLConnection : IDisposable
    {
        public bool DoInput { get; set; }

        public virtual void Connect() { }

        public virtual Stream InputStream => Stream.Null;

        public void Dispose() { }
    }

    /// <summary>Fetches the URL with a blocking GET on Connect, as the Java class does on the calling thread.</summary>
    public class HttpURLConnection : URLConnection
    {
        private readonly System.Uri _uri;
        private byte[] _body;

        internal HttpURLConnection(System.Uri uri) => _uri = uri;

        public override void Connect()
        {
            using var client = new HttpClient();
            using var response = client.GetAsync(_uri).GetAwaiter().GetResult();
            // Any status outside 2xx throws here, inside Connect. Java's connect does not check
            // the status; there, getInputStream throws for error codes.
            if (!response.IsSuccessStatusCode) throw new IOException($"{(int)response.StatusCode} for {_uri}");
            _body = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Reading before Connect throws here, while Java's getInputStream connects first. Each
        /// read gives a fresh stream over the same fetched body.
        /// </summary>
        public override Stream InputStream => new MemoryStream(_body ?? throw new IOException("not connected"));
    }
}
