// Stand-in for Xamarin.Android's Android.Widget (Mono.Android): text views, buttons and switches
// (CheckedChange fires whenever Checked changes, as on Android), images, progress bars, layouts,
// list views whose rows come from their adapter, base adapters, and toasts (printed by the device).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.StandIn;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        private string _text = "";

        internal TextView() { }

        public string Text
        {
            get => _text;
            set
            {
                // Setting the same text again raises no TextChanged here, but Android's setText
                // notifies its text watchers even when the text is equal.
                if (_text == value) return;
                _text = value ?? "";
                TextChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public string Hint { get; set; }

        public event EventHandler TextChanged;

        internal Graphics.Color? TextColor { get; private set; }

        public void SetTextColor(Graphics.Color color) => TextColor = color;
    }

    public class CheckedTextView : TextView
    {
        internal CheckedTextView() { }
    }

    public class Button : TextView
    {
        internal Button() { }
    }

    public class CompoundButton : Button
    {
        private bool _checked;

        internal CompoundButton() { }

        public bool Checked
        {
            get => _checked;
            set
            {
                if (_checked == value) return;
                _checked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs());
            }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public class CheckedChangeEventArgs : EventArgs
        {
            internal CheckedChangeEventArgs() { }
        }
    }

    public class CheckBox : CompoundButton
    {
        internal CheckBox() { }
    }

    public class Switch : CompoundButton
    {
        internal Switch() { }
    }

    public class ProgressBar : View
    {
        internal ProgressBar() { }
    }

    public class SeekBar : ProgressBar
    {
        internal SeekBar() { }

        public int Progress { get; set; }

        /// <summary>No device command drags a seek bar.</summary>
        public event EventHandler ProgressChanged { add { } remove { } }
    }

    public class ImageView : View
    {
        internal ImageView() { }

        /// <summary>The drawable name (or image file) shown.</summary>
        internal string Image { get; set; }

        public void SetImageResource(int resId) => Image = Device.Current.Resources.Name("Drawable", resId) ?? resId.ToString();
    }

    public class LinearLayout : ViewGroup
    {
        internal LinearLayout() { }
    }

    internal class RelativeLayout : ViewGroup
    {
    }

    internal class FrameLayout : ViewGroup
    {
    }

    internal class ScrollView : FrameLayout
    {
    }

    public class AdapterView : ViewGroup
    {
        internal AdapterView() { }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        internal void PerformItemClick(int position) =>
            ItemClick?.Invoke(this, new ItemClickEventArgs(position));

        public class ItemClickEventArgs : EventArgs
        {
            internal ItemClickEventArgs(int position) => Position = position;

            public int Position { get; }
        }
    }

    /// <summary>Its rows are the adapter's views, made again in the device's layout pass after the adapter or its data changes.</summary>
    public class ListView : AdapterView
    {
        private BaseAdapter _adapter;
        private bool _stale;

        internal ListView() { }

        public BaseAdapter Adapter
        {
            get => _adapter;
            set
            {
                var old = _adapter;
                if (old != null) old.Changed -= MarkStale;
                _adapter = value;
                if (value != null) value.Changed += MarkStale;
                AdapterChanged(old);
                MarkStale();
            }
        }

        internal IReadOnlyList<View> Rows => Children.ToList();

        internal virtual void AdapterChanged(BaseAdapter old) { }

        private void MarkStale() => _stale = true;

        internal override void LayoutPass(Activity host)
        {
            if (_stale)
            {
                _stale = false;
                RemoveAllViews();
                // Every position gets a row, each made with a null convertView, while Android's
                // ListView makes only the visible rows and recycles them.
                for (int i = 0; i < (_adapter?.Count ?? 0); i++) AddView(_adapter.GetView(i, null, this));
            }
            base.LayoutPass(host);
        }
    }

    public abstract class BaseAdapter
    {
        public abstract int Count { get; }

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual int GetItemViewType(int position) => 0;

        internal void NotifyDataSetChanged() => Changed?.Invoke();

        internal event Action Changed;
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }

    public enum ToastLength
    {
        Short = 0,
    }

    public class Toast
    {
        private readonly string _text;

        private Toast(string text) => _text = text;

        /// <summary>
        /// The context and duration are ignored; the device only records and prints the text.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new(text);

        public void Show() => Device.Current.Record(Device.Current.Toasts, _text, "toast: " + _text);
    }
}
