// The stand-in device, continued: what the user and Firebase do to the app. Each command runs on
// the main loop as the phone would deliver it, then waits until the app is idle again. A command
// that cannot be done (no such view shown) throws InvalidOperationException to the caller; an
// exception thrown by the app's own code is printed and recorded as a crash.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Firebase.Messaging;
using Google.Android.Material.Tabs;

namespace Android.StandIn
{
    public sealed partial class Device
    {
        /// <summary>The view with this id name in the current activity or its dialogs (shown ones first), or null.</summary>
        public View FindView(string idName) => _loop.Invoke(() =>
        {
            Layout();
            var roots = Top == null ? new List<View>() : Top.Dialogs.Select(d => d.Content).Reverse().Append(Top.ContentView).Where(v => v != null).ToList();
            return roots.SelectMany(r => r.Shown()).FirstOrDefault(v => v.IdName == idName)
                ?? roots.SelectMany(r => r.Descendants()).FirstOrDefault(v => v.IdName == idName);
        });

        public T FindView<T>(string idName) where T : View => (T)FindView(idName);

        /// <summary>The rows of the shown list with this id name (or of the first shown list), each as the screen shows it.</summary>
        public IReadOnlyList<string> ListRows(string listIdName = null) => _loop.Invoke(() =>
        {
            Layout();
            var list = listIdName != null ? Shown<ListView>(listIdName) : Single<ListView>("list");
            return list.Rows.Select(ScreenWriter.Row).ToList();
        });

        /// <summary>Taps a shown view by id name (the tap reaches the nearest clickable view, a switch toggles), or a dialog button by its text.</summary>
        public void Tap(string idName) => Command(() =>
        {
            var dialog = Top?.Dialogs.LastOrDefault();
            if (dialog?.Buttons.FirstOrDefault(b => string.Equals(b.Text, idName, StringComparison.OrdinalIgnoreCase)) is DialogButton button)
            {
                Guard(() => button.Click());
                dialog.Dismiss();
                return;
            }
            var view = Shown<View>(idName);
            if (view is CompoundButton toggle)
            {
                Guard(() => toggle.Checked = !toggle.Checked);
                return;
            }
            for (var target = view; target != null; target = target.Parent)
                if (target.IsClickable)
                {
                    Guard(() => target.PerformClick());
                    return;
                }
            Print($"device: tapped {idName}; nothing reacts to it");
        });

        /// <summary>Taps row index (from 0) of the shown list with this id name, or of the only shown list.</summary>
        public void TapRow(string listIdName, int index) => Command(() =>
        {
            var list = listIdName != null ? Shown<ListView>(listIdName) : Single<ListView>("list");
            if (index < 0 || index >= list.Rows.Count)
                throw new InvalidOperationException($"{list.Describe()} has {list.Rows.Count} rows; there is no row {index}");
            Guard(() => list.PerformItemClick(index));
        });

        public void TapRow(int index) => TapRow(null, index);

        /// <summary>Chooses an options menu item by id name; "home" (or "up") is the toolbar's up arrow.</summary>
        public void ChooseMenu(string idName) => Command(() =>
        {
            var top = Top ?? throw new InvalidOperationException("no app on screen");
            MenuItem item;
            if (idName is "home" or "up")
            {
                if (top is not AndroidX.AppCompat.App.AppCompatActivity { SupportActionBar.HomeAsUp: true })
                    throw new InvalidOperationException($"{top.GetType().Name} shows no up arrow");
                item = new MenuItem(Resource.Id.Home, "home", "Up");
            }
            else
            {
                item = top.OptionsMenu?.Items.FirstOrDefault(i => i.IdName == idName)
                    ?? throw new InvalidOperationException($"{top.GetType().Name}'s menu has no item {idName} (it has: {string.Join(", ", top.OptionsMenu?.Items.Select(i => i.IdName) ?? new string[0])})");
            }
            Guard(() => top.OnOptionsItemSelected(item));
        });

        /// <summary>Selects tab index (from 0) of the shown tab layout.</summary>
        public void SwitchTab(int index) => Command(() =>
        {
            var tabs = Single<TabLayout>("tab layout");
            if (tabs.GetTabAt(index) == null) throw new InvalidOperationException($"there is no tab {index}");
            Guard(() => tabs.Select(index));
        });

        /// <summary>Flips the shown switch with this id name.</summary>
        public void Flip(string switchIdName) => Command(() =>
        {
            var toggle = Shown<CompoundButton>(switchIdName);
            Guard(() => toggle.Checked = !toggle.Checked);
        });

        /// <summary>Pulls down the shown swipe-refresh layout (by id name, or the first shown one).</summary>
        public void PullToRefresh(string idName = null) => Command(() =>
        {
            var swipe = idName != null ? Shown<SwipeRefreshLayout>(idName) : Single<SwipeRefreshLayout>("pull-to-refresh view");
            Guard(swipe.Pull);
        });

        /// <summary>The back key: closes a cancelable dialog, else the activity's OnBackPressed.</summary>
        public void Back() => Command(() =>
        {
            var top = Top ?? throw new InvalidOperationException("no app on screen");
            if (top.Dialogs.LastOrDefault() is ShownDialog dialog)
            {
                if (dialog.Cancelable) Guard(dialog.Dismiss);
                return;
            }
            Guard(top.OnBackPressed);
        });

        /// <summary>The home key, then the app again from recent apps: the shown activity is paused and stopped, then restarted and resumed.</summary>
        public void LeaveAndReturn() => Command(() =>
        {
            var top = Top ?? throw new InvalidOperationException("no app on screen");
            Guard(() =>
            {
                foreach (var state in new[] { ActivityState.Paused, ActivityState.Stopped, ActivityState.Restarted, ActivityState.Started, ActivityState.Resumed })
                    top.Perform(state);
            });
        });

        /// <summary>Delivers a data push message to the app's FirebaseMessagingService, on a background thread as Firebase does.</summary>
        public void DeliverPush(IDictionary<string, string> data) =>
            Deliver(new RemoteMessage(new Dictionary<string, string>(data), null), string.Join(", ", data.Select(p => p.Key + "=" + p.Value)));

        /// <summary>Delivers a notification push message (a body only).</summary>
        public void DeliverPushNotification(string body) =>
            Deliver(new RemoteMessage(new Dictionary<string, string>(), body), "notification \"" + body + "\"");

        private void Deliver(RemoteMessage message, string what) => Command(() =>
        {
            var service = ServiceType(typeof(FirebaseMessagingService));
            Print("device: push message " + what);
            Task.Run(() => Guard(() => ((FirebaseMessagingService)Activator.CreateInstance(service)).OnMessageReceived(message)));
        });

        /// <summary>Firebase made a token for this install: the app's instance id service hears of it on a background thread.</summary>
        internal void TokenRefreshed()
        {
            var service = App.GetTypes().FirstOrDefault(t => typeof(Firebase.Iid.FirebaseInstanceIdService).IsAssignableFrom(t) && !t.IsAbstract);
            if (service != null)
                Task.Run(() => Guard(() => ((Firebase.Iid.FirebaseInstanceIdService)Activator.CreateInstance(service)).OnTokenRefresh()));
        }

        private Type ServiceType(Type baseType) =>
            App.GetTypes().FirstOrDefault(t => baseType.IsAssignableFrom(t) && !t.IsAbstract)
            ?? throw new InvalidOperationException("the app has no " + baseType.Name);

        /// <summary>Opens notification index (from 0, as Notifications lists them): starts its intent.</summary>
        public void OpenNotification(int index) => Command(() =>
        {
            PostedNotification notification;
            lock (_lock)
            {
                if (index < 0 || index >= _notifications.Count) throw new InvalidOperationException($"there is no notification {index}");
                notification = _notifications[index];
                if (notification.AutoCancel) _notifications.RemoveAt(index);
            }
            Print($"device: opened notification \"{notification.Title}\"");
            Guard(() => StartActivity(Application, notification.Intent));
        });

        internal void Notify(int id, Notification notification)
        {
            int index;
            lock (_lock)
            {
                _notifications.RemoveAll(n => n.Id == id);
                _notifications.Add(new PostedNotification(id, notification.ChannelId, notification.Title, notification.Text, notification.ContentIntent?.Intent, notification.AutoCancel));
                index = _notifications.Count - 1;
            }
            Print($"notification [{index}] ({notification.ChannelId}): {notification.Title}: {notification.Text}");
        }

        internal void Record(List<string> record, string value, string line)
        {
            lock (_lock) record.Add(value);
            Print(line);
        }

        internal void RegisterWithHub(string hub, string token, string[] tags)
        {
            lock (_lock) HubRegistrations.Add(new HubRegistration(hub, token, tags.ToList()));
            Print($"hub registration ({hub}): tags {string.Join(", ", tags)}");
        }

        /// <summary>The screen as text: activity, toolbar title, tabs, shown views with text and state, list rows, dialogs.</summary>
        public string Screen() => _loop.Invoke(() =>
        {
            Layout();
            return ScreenWriter.Render(Top, Notifications.Count);
        });

        // ---- lookups among shown views ------------------------------------------------------------

        /// <summary>The top dialog's view if one is shown (dialogs are modal), else the activity's.</summary>
        private IEnumerable<View> Roots()
        {
            var top = Top;
            if (top == null) yield break;
            if (top.Dialogs.LastOrDefault() is ShownDialog dialog)
            {
                if (dialog.Content != null) yield return dialog.Content;
                yield break;
            }
            if (top.ContentView != null) yield return top.ContentView;
        }

        private T Shown<T>(string idName) where T : View
        {
            var view = Roots().SelectMany(r => r.Shown()).FirstOrDefault(v => v.IdName == idName)
                ?? throw new InvalidOperationException($"no view {idName} is shown");
            return view as T ?? throw new InvalidOperationException($"{idName} is a {view.ClassName}, not a {typeof(T).Name}");
        }

        private T Single<T>(string what) where T : View =>
            Roots().SelectMany(r => r.Shown()).OfType<T>().FirstOrDefault() ?? throw new InvalidOperationException($"no {what} is shown");
    }
}
