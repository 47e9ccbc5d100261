// Stand-in for Xamarin.Android's Android.App (Mono.Android): activities, run by the stand-in device in
// Android's lifecycle order; the application; services; the platform fragment, dialog fragment and
// fragment manager; AlertDialog; notifications and pending intents. Only what the app names.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.StandIn;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool NoHistory { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { }
    }

    public enum Result
    {
    }

    public class Application : Context
    {
        internal Application() { }

        /// <summary>The installed app's application context.</summary>
        public static Context Context => Device.Current?.Application;
    }

    public class Service : Context
    {
    }

    internal enum ActivityState { None, Created, Started, Resumed, Paused, Stopped, Restarted, Destroyed }

    public class Activity : Context
    {
        private FragmentManager _fragmentManager;

        public Intent Intent { get; internal set; }
        public Window Window { get; } = new();
        internal bool IsFinishing { get; set; }
        public MenuInflater MenuInflater { get; } = new();
        public LayoutInflater LayoutInflater => new(this);
        public FragmentManager FragmentManager => _fragmentManager ??= new FragmentManager(this);

        public string Title { get; set; }

        internal ActivityState State { get; private set; }
        internal bool NoHistory { get; set; }
        internal View ContentView { get; private set; }
        internal Menu OptionsMenu { get; set; }
        internal List<ShownDialog> Dialogs { get; } = new();

        /// <summary>The bindings an Mvx activity inflates its layout with (none for a plain activity).</summary>
        internal virtual BindingScope Bindings => null;

        public virtual void SetContentView(int layoutResID) =>
            ContentView = Inflater.Inflate(this, layoutResID, null, false, Bindings);

        public T FindViewById<T>(int id) where T : View => ContentView?.FindViewById<T>(id);

        public void Finish() => Device.Current.Finish(this);

        /// <summary>
        /// The request code is ignored and no result is ever delivered to OnActivityResult in this
        /// stub; Android delivers the started activity's result there.
        /// </summary>
        public virtual void StartActivityForResult(Intent intent, int requestCode) => StartActivity(intent);

        /// <summary>
        /// These bodies are empty, so an override that skips the base call goes unnoticed here;
        /// Android throws SuperNotCalledException in that case.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState) { }

        public virtual void OnBackPressed() => Finish();

        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        /// <summary>The device moves the activity to a lifecycle state by calling its callback.</summary>
        internal void Perform(ActivityState state)
        {
            State = state == ActivityState.Restarted ? ActivityState.Stopped : state;
            // OnCreate always gets a null bundle in this stub, while Android passes the saved
            // state when it recreates an activity.
            Action callback = state switch
            {
                ActivityState.Created => () => OnCreate(null),
                ActivityState.Started => OnStart,
                ActivityState.Restarted => OnRestart,
                ActivityState.Resumed => OnResume,
                ActivityState.Paused => OnPause,
                ActivityState.Stopped => OnStop,
                _ => () => { Dialogs.Clear(); OnDestroy(); },
            };
            Device.Current.Trace($"lifecycle: {GetType().Name} {state.ToString().ToLowerInvariant()}");
            callback();
        }
    }

    public class Fragment
    {
        public Activity Activity { get; internal set; }
        public Context Context => Activity;

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public void StartActivity(Intent intent) => Activity.StartActivity(intent);

        /// <summary>The fragment manager attaches the fragment to its activity and makes its view.</summary>
        internal View Create(Activity host, ViewGroup container)
        {
            Activity = host;
            return OnCreateView(new LayoutInflater(host), container, null);
        }
    }

    public class FragmentManager
    {
        internal Activity Host { get; }

        internal FragmentManager(Activity host) => Host = host;
    }

    public class DialogFragment : Fragment
    {
        private ShownDialog _shown;

        /// <summary>Shows the dialog over the manager's activity once the main loop gets to it.</summary>
        public void Show(FragmentManager manager, string tag) => Device.Current.Post(() => Device.Current.Guard(() =>
        {
            _shown = new ShownDialog(manager.Host, null, null) { Fragment = this };
            manager.Host.Dialogs.Add(_shown);
            _shown.Content = Create(manager.Host, null);
            Device.Current.Print($"dialog shown: {GetType().Name}");
        }));

        public void Dismiss() => _shown?.Dismiss();
    }

    public class AlertDialog
    {
        private readonly ShownDialog _dialog;

        private AlertDialog(ShownDialog dialog) => _dialog = dialog;

        public void Show()
        {
            _dialog.Host.Dialogs.Add(_dialog);
            Device.Current.Print($"dialog: {_dialog.Title}: {_dialog.Message} [{string.Join("] [", _dialog.Buttons.ConvertAll(b => b.Text))}]");
        }

        public class Builder
        {
            private readonly Context _context;
            private string _title, _message;
            private readonly List<DialogButton> _buttons = new();

            public Builder(Context context) => _context = context;

            public Builder SetTitle(string title) { _title = title; return this; }

            public Builder SetMessage(string message) { _message = message; return this; }

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                _buttons.Add(new DialogButton(text, () => handler?.Invoke(this, new DialogClickEventArgs())));
                return this;
            }

            public AlertDialog Create()
            {
                var dialog = new ShownDialog(_context as Activity ?? Device.Current.Top, _title, _message);
                dialog.Buttons.AddRange(_buttons);
                return new AlertDialog(dialog);
            }
        }
    }

    public class Notification
    {
        internal string Title, Text, ChannelId;
        internal PendingIntent ContentIntent;
        internal bool AutoCancel;

        public class BigTextStyle
        {
            /// <summary>
            /// The text is dropped in this stub; Android keeps it as the expanded notification
            /// body.
            /// </summary>
            public BigTextStyle BigText(string text) => this;
        }

        public class InboxStyle
        {
            /// <summary>
            /// Lines are dropped in this stub; Android adds each one to the inbox list.
            /// </summary>
            public InboxStyle AddLine(string line) => this;
        }
    }

    [Flags]
    public enum NotificationDefaults
    {
        Sound = 1,
    }

    public enum NotificationImportance
    {
        High = 4,
    }

    public class NotificationChannel
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { }
    }

    public class NotificationManager
    {
        private NotificationManager() { }

        public static NotificationManager FromContext(Context context) => new();

        /// <summary>
        /// Does nothing in this stub; on Android 8 and later a channel must be registered this way
        /// before notifications posted to it are shown.
        /// </summary>
        public void CreateNotificationChannel(NotificationChannel channel) { }

        public void Notify(int id, Notification notification) => Device.Current.Notify(id, notification);
    }

    [Flags]
    public enum PendingIntentFlags
    {
        Immutable = 0x04000000,
        UpdateCurrent = 0x08000000,
    }

    public class PendingIntent
    {
        internal Intent Intent { get; private init; }

        /// <summary>
        /// The request code and flags are ignored in this stub; Android uses them to tell pending
        /// intents apart and to update the extras of an existing one.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new() { Intent = intent };
    }
}

namespace Android.StandIn
{
    internal sealed record DialogButton(string Text, Action Click);

    /// <summary>A dialog shown over an activity: an AlertDialog (title, message, buttons) or a DialogFragment's view.</summary>
    internal sealed class ShownDialog
    {
        internal ShownDialog(App.Activity host, string title, string message)
        {
            Host = host;
            Title = title;
            Message = message;
        }

        internal App.Activity Host { get; }
        internal string Title { get; }
        internal string Message { get; }
        internal View Content { get; set; }
        internal App.Fragment Fragment { get; set; }
        internal List<DialogButton> Buttons { get; } = new();
        internal bool Cancelable => true;

        internal void Dismiss()
        {
            if (Host.Dialogs.Remove(this)) Device.Current.Trace("dialog dismissed");
        }
    }
}
