// Stand-in for Xamarin.Android's Android.Content, Android.Content.PM and Android.Content.Res
// (Mono.Android): contexts (backed by the stand-in device), intents with extras, the package
// manager (version from the app's AndroidManifest.xml) and resources (ids from the app's Resource
// class; the device is in day mode).
using System;
using System.Collections.Generic;
using Android.Content.PM;
using Android.Content.Res;
using Android.StandIn;

namespace Android.Content
{
    public class Context
    {
        public virtual Resources Resources { get; } = new();
        public virtual Context ApplicationContext => App.Application.Context;
        public virtual PackageManager PackageManager { get; } = new();
        public virtual string PackageName => Device.Current.Resources.PackageName;

        /// <summary>
        /// The theme id is ignored here, while on Android this applies that theme to the context.
        /// </summary>
        public virtual void SetTheme(int resid) { }

        public virtual void StartActivity(Intent intent) => Device.Current.StartActivity(this, intent);
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x04000000,
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        internal const string ActionChooser = "android.intent.action.CHOOSER";
        internal const string ExtraText = "android.intent.extra.TEXT";

        private readonly Dictionary<string, object> _extras = new();

        public Intent(Context packageContext, Type type) => Component = type;

        public Intent(string action, Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(string action) => Action = action;

        internal Type Component { get; }
        internal string Action { get; }
        internal Net.Uri Data { get; }
        internal ActivityFlags Flags { get; private set; }
        internal string MimeType { get; private set; }
        internal Intent Target { get; private init; }

        public Intent PutExtra(string name, string value) { _extras[name] = value; return this; }

        public Intent PutExtra(string name, string[] value) { _extras[name] = value; return this; }

        public string GetStringExtra(string name) => _extras.TryGetValue(name, out var value) ? value as string : null;

        internal string[] GetStringArrayExtra(string name) => _extras.TryGetValue(name, out var value) ? value as string[] : null;

        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }

        public Intent SetType(string type) { MimeType = type; return this; }

        /// <summary>
        /// The title is dropped here, while Android stores it in the chooser intent as its title
        /// extra.
        /// </summary>
        public static Intent CreateChooser(Intent target, string title) => new(ActionChooser) { Target = target };
    }

    public class ActivityNotFoundException : Exception
    {
        internal ActivityNotFoundException(string message) : base(message) { }
    }

    public class DialogClickEventArgs : EventArgs
    {
        internal DialogClickEventArgs() { }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Portrait = 1,
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400,
    }

    public class PackageManager
    {
        internal PackageManager() { }

        /// <summary>
        /// Both arguments are ignored, so any package name gives this app's version code; Android
        /// throws NameNotFoundException for a package that is not installed.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            var app = Device.Current.Resources;
            return new PackageInfo { VersionCode = app.VersionCode };
        }
    }

    public class PackageInfo
    {
        public int VersionCode { get; internal set; }
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        internal Resources() { }

        public Configuration Configuration { get; } = new();
    }

    public class Configuration
    {
        internal Configuration() { }

        public UiMode UiMode => UiMode.TypeNormal | UiMode.NightNo;
    }

    [Flags]
    public enum UiMode
    {
        TypeNormal = 0x01,
        NightNo = 0x10,
        NightYes = 0x20,
        NightMask = 0x30,
    }
}
