// The stand-in device (the phone itself; no library counterpart): it installs one app assembly,
// launches its MainLauncher activity, runs activity and fragment lifecycles in Android's order
// across a back stack on its main loop, and does what a user does (tap, list row, menu, tab,
// switch, pull to refresh, back, open a notification) and what Firebase does (a token, push
// delivery). What a phone would show is printed to its output and recorded for tests.
using System;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross.Converters;

namespace Android.StandIn
{
    /// <summary>A notification posted by the app, as the shade shows it.</summary>
    public sealed record PostedNotification(int Id, string Channel, string Title, string Text, Intent Intent, bool AutoCancel);

    /// <summary>A registration the app made with the notification hub.</summary>
    public sealed record HubRegistration(string Hub, string Token, IReadOnlyList<string> Tags);

    public sealed partial class Device : IDisposable
    {
        private readonly MainLoop _loop;
        private readonly TextWriter _output;
        private readonly object _lock = new();
        private readonly HashSet<string> _warned = new();
        private readonly List<Activity> _stack = new();
        private readonly List<PostedNotification> _notifications = new();
        private MvvmCross.ViewModels.IMvxApplication _mvxApp;

        /// <summary>The device the stand-in libraries talk to (one at a time per process).</summary>
        public static Device Current { get; private set; }

        internal Assembly App { get; }
        internal AppResources Resources { get; }
        internal Application Application { get; } = new();
        internal Dictionary<string, IMvxValueConverter> Converters { get; } = new();

        /// <summary>Also print lifecycle steps and analytics events.</summary>
        public bool Verbose { get; set; }

        /// <summary>Installs the app assembly; output receives what the phone shows (null: record only).</summary>
        public Device(Assembly app, TextWriter output = null)
        {
            IdleTracker.Start();
            App = app;
            _output = output;
            Resources = new AppResources(app);
            Current = this;
            _loop = new MainLoop(Crash, Layout);
        }

        public void Dispose()
        {
            _loop.Dispose();
            if (Current == this) Current = null;
        }

        // ---- what the phone showed, for tests -------------------------------------------------

        public List<string> Log { get; } = new();
        public List<string> Toasts { get; } = new();
        public List<string> OpenedLinks { get; } = new();
        public List<string> Shares { get; } = new();
        public List<string> Emails { get; } = new();
        public List<string> AdRequests { get; } = new();
        public List<HubRegistration> HubRegistrations { get; } = new();
        public List<Exception> Crashes { get; } = new();
        public IReadOnlyList<PostedNotification> Notifications { get { lock (_lock) return _notifications.ToList(); } }

        /// <summary>The activity on top of the back stack (null once the app has closed).</summary>
        public Activity CurrentActivity => _loop.Invoke(() => Top);

        internal Activity Top => _stack.LastOrDefault(a => a.State != ActivityState.Destroyed);

        internal bool IsMainThread => _loop.IsMainThread;

        internal void Post(Action action) => _loop.Post(_ => action(), null);

        internal void Print(string line)
        {
            lock (_lock)
            {
                Log.Add(line);
                _output?.WriteLine(line);
            }
        }

        internal void Trace(string line)
        {
            if (Verbose) Print(line);
        }

        internal void Warn(string message)
        {
            lock (_lock) if (!_warned.Add(message)) return;
            Print("device: " + message);
        }

        private void Crash(Exception e)
        {
            lock (_lock) Crashes.Add(e);
            var where = e.StackTrace?.Split('\n').FirstOrDefault(l => !l.Contains(" System.") && !l.Contains(" Android.")) ?? "";
            Print($"app crashed: {e.GetType().Name}: {e.Message} {where.Trim()}");
        }

        /// <summary>Runs app code on the main thread; an exception it throws is the app's crash, not the caller's.</summary>
        internal void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Crash(e); }
        }

        // ---- idle -------------------------------------------------------------------------------

        /// <summary>
        /// Waits until the main loop has no queued or running work and the app has no pending
        /// awaits (async methods, delays, HTTP calls), as the task events report them.
        /// </summary>
        public bool WaitIdle(TimeSpan? timeout = null)
        {
            if (IsMainThread) throw new InvalidOperationException("WaitIdle on the main thread would never return");
            var clock = Stopwatch.StartNew();
            var limit = timeout ?? TimeSpan.FromSeconds(30);
            for (int quiet = 0; quiet < 3; Thread.Sleep(5))
            {
                quiet = _loop.Outstanding == 0 && IdleTracker.PendingCount(_loop) == 0 ? quiet + 1 : 0;
                if (clock.Elapsed > limit)
                {
                    Warn($"app still busy after {limit.TotalSeconds:0}s: {IdleTracker.Describe(_loop)}");
                    return false;
                }
            }
            return true;
        }

        /// <summary>Runs code on the main thread (as the app would) and waits until the app is idle.</summary>
        public void Run(Action action)
        {
            _loop.Invoke(() => Guard(action));
            WaitIdle();
        }

        public T Run<T>(Func<T> func)
        {
            var result = _loop.Invoke(func);
            WaitIdle();
            return result;
        }

        private void Command(Action action)
        {
            _loop.Invoke(() => { Layout(); action(); });
            WaitIdle();
        }

        // ---- start ------------------------------------------------------------------------------

        /// <summary>Taps the app's icon: starts the activity marked MainLauncher, then waits until idle.</summary>
        public void Launch()
        {
            var launcher = App.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                ?? throw new InvalidOperationException("the app has no activity marked MainLauncher");
            _loop.Invoke(() =>
            {
                Print($"device: launching {Resources.PackageName} ({launcher.Name})");
                Firebase.Iid.FirebaseInstanceId.Instance.EnsureToken(this);
                StartActivity(Application, new Intent(Application, launcher));
            });
            WaitIdle();
        }

        /// <summary>MvvmCross's start: runs the registered Setup once, then shows the view of the start view model.</summary>
        internal void StartMvvmCross(Activity splash)
        {
            if (_mvxApp == null)
            {
                var setupType = MvvmCross.Core.MvxSetup.RegisteredSetupType
                    ?? throw new InvalidOperationException("no Setup registered with MvxSetup.RegisterSetupType");
                var setup = (MvvmCross.Core.MvxSetup)Activator.CreateInstance(setupType);
                _mvxApp = setup.StartApp();
                foreach (var type in _mvxApp.GetType().Assembly.GetTypes().Where(t => typeof(IMvxValueConverter).IsAssignableFrom(t)
                             && !t.IsAbstract && t.Name.EndsWith("Converter") && t.GetConstructor(Type.EmptyTypes) != null))
                    Converters[type.Name.Substring(0, type.Name.Length - "Converter".Length)] = (IMvxValueConverter)Activator.CreateInstance(type);
            }
            var viewModel = _mvxApp.StartViewModelType ?? throw new InvalidOperationException("the app registered no start view model");
            var view = FindView(viewModel) ?? throw new InvalidOperationException($"no activity shows {viewModel.Name}");
            splash.StartActivity(new Intent(splash, view));
        }

        /// <summary>MvvmCross's lookup: the activity whose generic view model argument is the type, else the one named XView for XViewModel.</summary>
        private Type FindView(Type viewModel)
        {
            var activities = App.GetTypes().Where(t => typeof(Activity).IsAssignableFrom(t) && !t.IsAbstract).ToList();
            bool Shows(Type t)
            {
                for (; t != null; t = t.BaseType)
                    if (t.IsGenericType && t.GetGenericArguments().Contains(viewModel)) return true;
                return false;
            }
            var name = viewModel.Name.EndsWith("ViewModel") ? viewModel.Name.Substring(0, viewModel.Name.Length - "Model".Length) : viewModel.Name;
            return activities.FirstOrDefault(Shows) ?? activities.FirstOrDefault(t => t.Name == name);
        }

        // ---- activities -------------------------------------------------------------------------

        /// <summary>Context.StartActivity: an explicit intent is started on the main loop; a link, share or e-mail is shown.</summary>
        internal void StartActivity(Context from, Intent intent)
        {
            if (intent.Component == null)
            {
                ShowImplicit(intent);
                return;
            }
            if (!typeof(Activity).IsAssignableFrom(intent.Component))
                throw new ActivityNotFoundException($"{intent.Component.Name} is not an activity");
            Post(() => Guard(() => Open(intent)));
        }

        private void ShowImplicit(Intent intent)
        {
            var target = intent.Action == Intent.ActionChooser ? intent.Target : intent;
            if (target.Action == Intent.ActionView)
                Record(OpenedLinks, target.Data.ToString(), "opened link: " + target.Data);
            else if (target.Action == Intent.ActionSend && target.MimeType is not (null or "text/plain" or "message/rfc822"))
                Print("chooser: no app can perform this action (type " + target.MimeType + ")");
            else if (target.Action == Intent.ActionSend && target.GetStringArrayExtra(Intent.ExtraEmail) is string[] to)
                Record(Emails, string.Join(", ", to), $"e-mail: to {string.Join(", ", to)}, subject \"{target.GetStringExtra(Intent.ExtraSubject)}\"");
            else if (target.Action == Intent.ActionSend)
                Record(Shares, target.GetStringExtra(Intent.ExtraText), "share: " + target.GetStringExtra(Intent.ExtraText));
            else
                throw new ActivityNotFoundException("no activity handles " + target.Action);
        }

        private void Open(Intent intent)
        {
            if (intent.Flags.HasFlag(ActivityFlags.ClearTop))
            {
                var index = _stack.FindLastIndex(a => a.GetType() == intent.Component && a.State != ActivityState.Destroyed);
                if (index >= 0)
                    foreach (var above in _stack.Skip(index)) above.IsFinishing = true;
            }
            var previous = Top;
            if (previous?.State == ActivityState.Resumed) previous.Perform(ActivityState.Paused);

            var activity = (Activity)Activator.CreateInstance(intent.Component);
            var attribute = intent.Component.GetCustomAttribute<ActivityAttribute>();
            activity.Intent = intent;
            activity.NoHistory = attribute?.NoHistory == true;
            activity.Title = attribute?.Label ?? Resources.Label ?? intent.Component.Name;
            _stack.Add(activity);
            activity.Perform(ActivityState.Created);
            activity.Perform(ActivityState.Started);
            activity.Perform(ActivityState.Resumed);

            foreach (var below in _stack.Where(a => a != activity && a.State is ActivityState.Paused or ActivityState.Started).ToList())
            {
                below.Perform(ActivityState.Stopped);
                if (below.IsFinishing || below.NoHistory) Destroy(below);
            }
            foreach (var finishing in _stack.Where(a => a != activity && a.IsFinishing).ToList()) Destroy(finishing);
        }

        /// <summary>Activity.Finish: the activity leaves the stack on the main loop; the one below comes back.</summary>
        internal void Finish(Activity activity)
        {
            activity.IsFinishing = true;
            Post(() => Guard(() =>
            {
                if (!_stack.Contains(activity)) return;
                var wasTop = activity == Top;
                if (activity.State == ActivityState.Resumed) activity.Perform(ActivityState.Paused);
                _stack.Remove(activity);
                if (wasTop && Top is Activity below && below.State != ActivityState.Resumed)
                {
                    if (below.State == ActivityState.Stopped)
                    {
                        below.Perform(ActivityState.Restarted);
                        below.Perform(ActivityState.Started);
                    }
                    below.Perform(ActivityState.Resumed);
                }
                Destroy(activity);
            }));
        }

        private void Destroy(Activity activity)
        {
            if (activity.State is ActivityState.Resumed) activity.Perform(ActivityState.Paused);
            if (activity.State is ActivityState.Paused or ActivityState.Started) activity.Perform(ActivityState.Stopped);
            if (activity.State != ActivityState.Destroyed) activity.Perform(ActivityState.Destroyed);
            _stack.Remove(activity);
            if (_stack.Count == 0) Print("device: the app has no activity left (home screen)");
        }

        /// <summary>The layout pass after each piece of main-loop work: options menus, view pager pages, list rows.</summary>
        private void Layout()
        {
            var top = Top;
            if (top == null || top.State != ActivityState.Resumed) return;
            if (top.OptionsMenu == null)
            {
                top.OptionsMenu = new Menu();
                top.OnCreateOptionsMenu(top.OptionsMenu);
            }
            foreach (var root in top.Dialogs.Select(d => d.Content).Append(top.ContentView).Where(v => v != null).ToList())
                root.LayoutPass(top);
        }
    }
}
