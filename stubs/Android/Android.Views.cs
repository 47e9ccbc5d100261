// Stand-in for Xamarin.Android's Android.Views (Mono.Android): plain views that hold their
// properties and raise Click when the device taps them; view groups; the layout and menu
// inflaters (reading the app's own XML); options menus; the window.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.StandIn;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    public class View
    {
        private readonly Dictionary<int, object> _tags = new();

        internal View() { }

        public int Id { get; set; }
        internal Context Context { get; set; }
        public ViewStates Visibility { get; set; }
        public string ContentDescription { get; set; }

        public event EventHandler Click;

        /// <summary>The android:id name and element name from the layout, for the device's commands and screen.</summary>
        internal string IdName { get; set; }
        internal string ClassName { get; set; }
        internal ViewGroup Parent { get; set; }
        internal Graphics.Color? Background { get; private set; }
        internal bool IsClickable => Click != null;

        internal void PerformClick() => Click?.Invoke(this, EventArgs.Empty);

        public void SetBackgroundColor(Graphics.Color color) => Background = color;

        public void SetTag(int key, object tag) => _tags[key] = tag;

        public object GetTag(int key) => _tags.TryGetValue(key, out var tag) ? tag : null;

        /// <summary>This view or the first descendant with the id (depth first); throws if it is not a T.</summary>
        public T FindViewById<T>(int id) where T : View
        {
            var view = Descendants().FirstOrDefault(v => v.Id == id && id != 0);
            if (view != null && view is not T)
                throw new InvalidCastException($"view {view.IdName} is a {view.ClassName}, not a {typeof(T).Name}");
            return (T)view;
        }

        internal virtual IEnumerable<View> Children => Enumerable.Empty<View>();

        /// <summary>The children on screen when this view is (a view pager shows one page).</summary>
        internal virtual IEnumerable<View> ShownChildren => Children;

        internal IEnumerable<View> Descendants() => Children.SelectMany(c => c.Descendants()).Prepend(this);

        internal IEnumerable<View> Shown() =>
            Visibility == ViewStates.Visible ? ShownChildren.SelectMany(c => c.Shown()).Prepend(this) : Enumerable.Empty<View>();

        /// <summary>The device's layout pass: view pagers make their pages, lists their rows.</summary>
        internal virtual void LayoutPass(Activity host)
        {
            foreach (var child in Children.ToList()) child.LayoutPass(host);
        }

        internal string Describe() => IdName != null ? $"{ClassName} {IdName}" : ClassName ?? GetType().Name;
    }

    public class ViewGroup : View
    {
        private readonly List<View> _children = new();

        internal ViewGroup() { }

        internal override IEnumerable<View> Children => _children;

        internal void AddView(View child)
        {
            child.Parent = this;
            _children.Add(child);
        }

        internal void RemoveAllViews() => _children.Clear();
    }

    public class LayoutInflater
    {
        private readonly Context _context;

        internal LayoutInflater(Context context) => _context = context;

        public View Inflate(int resource, ViewGroup root, bool attachToRoot) =>
            Inflater.Inflate(_context, resource, root, attachToRoot, null);
    }

    public class MenuInflater
    {
        internal MenuInflater() { }

        public void Inflate(int menuRes, IMenu menu) => Inflater.InflateMenu(menuRes, (Menu)menu);
    }

    public interface IMenu
    {
        IMenuItem FindItem(int id);
    }

    public interface IMenuItem
    {
        int ItemId { get; }

        IMenuItem SetTitle(string title);
    }

    internal sealed class Menu : IMenu
    {
        internal List<MenuItem> Items { get; } = new();

        public IMenuItem FindItem(int id) => Items.FirstOrDefault(i => i.ItemId == id);
    }

    internal sealed class MenuItem : IMenuItem
    {
        internal MenuItem(int itemId, string idName, string title)
        {
            ItemId = itemId;
            IdName = idName;
            Title = title;
        }

        public int ItemId { get; }
        internal string IdName { get; }
        internal string Title { get; private set; }

        public IMenuItem SetTitle(string title)
        {
            Title = title;
            return this;
        }
    }

    [Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 0x80,
        DrawsSystemBarBackgrounds = int.MinValue,
    }

    public class Window
    {
        internal Window() { }

        public void AddFlags(WindowManagerFlags flags) { }
    }
}
