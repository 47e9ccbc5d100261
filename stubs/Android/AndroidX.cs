// Stand-in for the Xamarin AndroidX and Material bindings the app names: AppCompat (activity,
// action bar, toolbar), CardView, Core (NotificationCompat, NestedScrollView), Fragment (fragment,
// manager, pager adapter), ViewPager, SwipeRefreshLayout and Material's TabLayout. A view pager
// makes the current page and its neighbours in the device's layout pass, as ViewPager does.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.StandIn;
using Android.Views;
using Android.Widget;

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Activity
    {
        private AndroidX.Fragment.App.FragmentManager _supportFragmentManager;

        public ActionBar SupportActionBar { get; private set; }

        public AndroidX.Fragment.App.FragmentManager SupportFragmentManager => _supportFragmentManager ??= new(this);

        /// <summary>
        /// The toolbar is not used, and each call makes a new action bar over the activity;
        /// AppCompat wraps the given toolbar.
        /// </summary>
        public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) => SupportActionBar = new ActionBar(this);
    }

    public class ActionBar
    {
        private readonly Activity _activity;

        internal ActionBar(Activity activity) => _activity = activity;

        internal bool HomeAsUp { get; private set; }

        /// <summary>The activity's title (the app sets no other).</summary>
        internal string Title => _activity.Title;

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => HomeAsUp = showHomeAsUp;
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class Toolbar : ViewGroup
    {
        internal Toolbar() { }
    }
}

namespace AndroidX.CardView.Widget
{
    public class CardView : ViewGroup
    {
        internal CardView() { }
    }
}

namespace AndroidX.Core.Widget
{
    internal class NestedScrollView : ViewGroup
    {
    }
}

namespace AndroidX.Core.App
{
    public class NotificationCompat
    {
        public const int PriorityMax = 2;

        public class Builder
        {
            private readonly Notification _notification = new();

            public Builder(Context context) { }

            public Builder(Context context, string channelId) => _notification.ChannelId = channelId;

            public Builder SetContentTitle(string title) { _notification.Title = title; return this; }
            public Builder SetContentText(string text) { _notification.Text = text; return this; }
            public Builder SetContentIntent(PendingIntent intent) { _notification.ContentIntent = intent; return this; }
            public Builder SetAutoCancel(bool autoCancel) { _notification.AutoCancel = autoCancel; return this; }
            public Builder SetChannelId(string channelId) { _notification.ChannelId = channelId; return this; }
            /// <summary>
            /// This setter and the ones below it return the builder without storing anything, so
            /// the built notification has no priority, defaults, icons, group or style, unlike
            /// Android's.
            /// </summary>
            public Builder SetPriority(int priority) => this;
            public Builder SetDefaults(int defaults) => this;
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetLargeIcon(Bitmap icon) => this;
            public Builder SetGroup(string groupKey) => this;
            public Builder SetGroupSummary(bool isGroupSummary) => this;
            public Builder SetShowWhen(bool show) => this;
            public Builder SetStyle(Style style) => this;

            /// <summary>
            /// The same notification object comes back on every call, while Android builds a new
            /// notification each time.
            /// </summary>
            public Notification Build() => _notification;
        }

        public abstract class Style
        {
        }

        public class BigPictureStyle : Style
        {
            public BigPictureStyle BigPicture(Bitmap b) => this;

            public BigPictureStyle SetSummaryText(string cs) => this;
        }
    }
}

namespace AndroidX.Fragment.App
{
    public class Fragment : Android.App.Fragment
    {
    }

    public class FragmentManager : Android.App.FragmentManager
    {
        internal FragmentManager(Activity host) : base(host) { }
    }

    /// <summary>Each page is the fragment GetItem makes for its position, attached to the pager's activity.</summary>
    public abstract class FragmentPagerAdapter : AndroidX.ViewPager.Widget.PagerAdapter
    {
        /// <summary>
        /// The fragment manager is ignored, and each page is made fresh by GetItem; Android's
        /// adapter adds fragments through that manager and reuses one it already holds.
        /// </summary>
        protected FragmentPagerAdapter(FragmentManager fm) { }

        public abstract Fragment GetItem(int position);

        internal override View MakePage(Activity host, ViewGroup container, int position) => GetItem(position).Create(host, container);
    }
}

namespace AndroidX.ViewPager.Widget
{
    public abstract class PagerAdapter
    {
        public abstract int Count { get; }

        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;

        internal abstract View MakePage(Activity host, ViewGroup container, int position);
    }

    public class ViewPager : ViewGroup
    {
        private readonly Dictionary<int, View> _pages = new();
        private PagerAdapter _adapter;
        private int _current;

        internal ViewPager() { }

        internal event Action<int> PageChanged;

        public PagerAdapter Adapter
        {
            get => _adapter;
            set
            {
                _adapter = value;
                _pages.Clear();
                RemoveAllViews();
                _current = 0;
            }
        }

        internal int CurrentItem
        {
            get => _current;
            set
            {
                // Any value is accepted here, with no clamping to the adapter's range as Android's
                // setCurrentItem does.
                if (_current == value) return;
                _current = value;
                PageChanged?.Invoke(value);
            }
        }

        internal override IEnumerable<View> ShownChildren => _pages.TryGetValue(_current, out var page) && page != null ? new[] { page } : Enumerable.Empty<View>();

        /// <summary>Makes the current page and its neighbours (ViewPager's default offscreen limit of 1).</summary>
        internal override void LayoutPass(Activity host)
        {
            // Pages, once made, stay in the pager here, while Android destroys those beyond the
            // offscreen limit.
            for (int position = Math.Max(0, _current - 1); _adapter != null && position <= Math.Min(_adapter.Count - 1, _current + 1); position++)
            {
                if (_pages.ContainsKey(position)) continue;
                _pages[position] = null;
                var page = _adapter.MakePage(host, this, position);
                _pages[position] = page;
                if (page != null) AddView(page);
            }
            base.LayoutPass(host);
        }
    }
}

namespace AndroidX.SwipeRefreshLayout.Widget
{
    public class SwipeRefreshLayout : ViewGroup
    {
        internal SwipeRefreshLayout() { }

        public bool Refreshing { get; set; }

        public event EventHandler Refresh;

        public void SetColorSchemeColors(params int[] colors) { }

        /// <summary>The user's pull: the spinner shows and Refresh is raised.</summary>
        internal void Pull()
        {
            Refreshing = true;
            Refresh?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Google.Android.Material.Tabs
{
    /// <summary>After SetupWithViewPager, one tab per page titled by the adapter; selecting a tab shows its page.</summary>
    public class TabLayout : ViewGroup
    {
        private readonly List<Tab> _tabs = new();
        private AndroidX.ViewPager.Widget.ViewPager _pager;

        internal TabLayout() { }

        public event EventHandler<TabSelectedEventArgs> TabSelected;

        internal IReadOnlyList<Tab> Tabs => _tabs;
        internal int SelectedPosition { get; private set; }

        public void SetupWithViewPager(AndroidX.ViewPager.Widget.ViewPager viewPager)
        {
            _pager = viewPager;
            _tabs.Clear();
            for (int i = 0; i < (viewPager.Adapter?.Count ?? 0); i++)
                _tabs.Add(new Tab(i, viewPager.Adapter.GetPageTitleFormatted(i)?.ToString()));
            SelectedPosition = viewPager.CurrentItem;
            // Each call adds another handler, and the previous pager keeps its handler; Android
            // removes its listener from the old pager first.
            viewPager.PageChanged += position => Select(position);
        }

        public Tab GetTabAt(int index) => index >= 0 && index < _tabs.Count ? _tabs[index] : null;

        internal void Select(int position)
        {
            if (position == SelectedPosition) return;
            SelectedPosition = position;
            if (_pager != null) _pager.CurrentItem = position;
            TabSelected?.Invoke(this, new TabSelectedEventArgs(_tabs[position]));
        }

        public sealed class Tab
        {
            internal Tab(int position, string text)
            {
                Position = position;
                Text = text;
            }

            public int Position { get; }
            internal string Text { get; }
            internal string IconName { get; private set; }

            public Tab SetIcon(int resId)
            {
                IconName = Device.Current.Resources.Name("Drawable", resId);
                return this;
            }
        }

        public class TabSelectedEventArgs : EventArgs
        {
            internal TabSelectedEventArgs(Tab tab) => Tab = tab;

            public Tab Tab { get; }
        }
    }
}
