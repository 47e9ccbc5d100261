// Part of the stand-in for MvvmCross's Android binding (MvvmCross.Binding / MvxAndroidBindingContext):
// the one-way bindings of local:MvxBind. Each binding sets a view property from a (dotted) source
// path of its data context, through a value converter named in it, and again on each
// PropertyChanged of an object along the path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Android.Views;
using Android.Widget;
using MvvmCross.Converters;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Plugin.Color.Platforms.Android;

namespace Android.StandIn
{
    /// <summary>A data context and the bindings of the views inflated with it.</summary>
    internal sealed class BindingScope : IMvxAndroidBindingContext
    {
        private readonly List<Binding> _bindings = new();
        private object _dataContext;

        public object DataContext
        {
            get => _dataContext;
            set
            {
                _dataContext = value;
                foreach (var binding in _bindings) binding.Attach(value);
            }
        }

        internal void Add(View target, string spec)
        {
            foreach (var part in spec.Split(';').Select(p => p.Trim()).Where(p => p.Length > 0))
            {
                var binding = Binding.Parse(target, part);
                if (binding == null) continue;
                _bindings.Add(binding);
                binding.Attach(_dataContext);
            }
        }

        internal void Clear()
        {
            foreach (var binding in _bindings) binding.Attach(null);
            _bindings.Clear();
        }
    }

    internal sealed class Binding
    {
        /// <summary>
        /// Only two shapes are read: a target property with a dotted source path, or a target
        /// property with one converter call holding a path and an optional parameter. MvvmCross's
        /// binding syntax also takes modes, fallback values and nested expressions; here those fail
        /// to match and are skipped with a warning.
        /// </summary>
        private static readonly Regex Spec = new(@"^(\w+)\s+(?:(\w+)\s*\(\s*([\w.]*)\s*(?:,\s*'?([^')]*)'?\s*)?\)|([\w.]*))$");

        private readonly View _target;
        private readonly string _property;
        private readonly string[] _path;
        private readonly string _converter;
        private readonly object _parameter;
        private readonly List<(INotifyPropertyChanged Source, PropertyChangedEventHandler Handler)> _subscriptions = new();
        private object _context;

        private Binding(View target, string property, string path, string converter, object parameter)
        {
            _target = target;
            _property = property;
            _path = string.IsNullOrEmpty(path) || path == "." ? Array.Empty<string>() : path.Split('.');
            _converter = converter;
            _parameter = parameter;
        }

        /// <summary>"Text Name", "Visibility ControlVisibility(IsWorking)", "Text Conv(Path, 1)".</summary>
        internal static Binding Parse(View target, string spec)
        {
            var m = Spec.Match(spec);
            if (!m.Success)
            {
                Device.Current?.Warn($"cannot read binding \"{spec}\" on {target.Describe()}");
                return null;
            }
            return m.Groups[2].Success && m.Groups[2].Value.Length > 0
                ? new Binding(target, m.Groups[1].Value, m.Groups[3].Value, m.Groups[2].Value, m.Groups[4].Success ? m.Groups[4].Value : null)
                : new Binding(target, m.Groups[1].Value, m.Groups[5].Value, null, null);
        }

        internal void Attach(object context)
        {
            foreach (var (source, handler) in _subscriptions) source.PropertyChanged -= handler;
            _subscriptions.Clear();
            _context = context;
            if (context == null) return;

            object current = context;
            foreach (var segment in _path)
            {
                if (current is INotifyPropertyChanged observable)
                {
                    var name = segment;
                    PropertyChangedEventHandler handler = (s, e) =>
                    {
                        if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name) Changed();
                    };
                    observable.PropertyChanged += handler;
                    _subscriptions.Add((observable, handler));
                }
                current = current == null ? null : Get(current, segment);
            }
            Apply(current);
        }

        private void Changed()
        {
            var device = Device.Current;
            if (device == null || device.IsMainThread) Attach(_context);
            else device.Post(() => Attach(_context));
        }

        internal static object Get(object source, string name)
        {
            for (var type = source.GetType(); type != null; type = type.BaseType)
            {
                var property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null && property.GetIndexParameters().Length == 0) return property.GetValue(source);
            }
            return null;
        }

        private void Apply(object value)
        {
            var device = Device.Current;
            if (_converter != null)
            {
                IMvxValueConverter converter = null;
                if (device?.Converters.TryGetValue(_converter, out converter) != true)
                {
                    device?.Warn($"no value converter named {_converter} (binding {_property} on {_target.Describe()})");
                    return;
                }
                try { value = converter.Convert(value, typeof(object), _parameter, CultureInfo.CurrentUICulture); }
                catch (Exception) { return; } // MvvmCross leaves the target unset when a converter fails
            }
            try { Set(_target, _property, value); }
            catch (Exception e) { device?.Warn($"binding {_property} on {_target.Describe()}: {e.Message}"); }
        }

        private static void Set(View target, string property, object value)
        {
            switch (property)
            {
                case "Text" when target is TextView text:
                    text.Text = value?.ToString() ?? "";
                    break;
                case "TextColor" when target is TextView text:
                    if (value is System.Drawing.Color color) text.SetTextColor(color.ToNativeColor());
                    else if (value is Graphics.Color native) text.SetTextColor(native);
                    else if (value is string s) text.SetTextColor(Graphics.Color.ParseColor(s));
                    break;
                case "Visibility":
                    if (value is ViewStates state) target.Visibility = state;
                    else if (value is bool visible) target.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
                    else if (value is string name && Enum.TryParse<ViewStates>(name, true, out var parsed)) target.Visibility = parsed;
                    break;
                // The button is only ever set from the source: flipping it writes nothing back,
                // unlike MvvmCross, where Checked on a compound button binds two-way by default.
                case "Checked" when target is CompoundButton button:
                    button.Checked = Convert.ToBoolean(value);
                    break;
                case "Refreshing" when target is AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout swipe:
                    swipe.Refreshing = Convert.ToBoolean(value);
                    break;
                case "ItemsSource" when target is MvvmCross.Platforms.Android.Binding.Views.MvxListView list:
                    list.ItemsSource = value as IEnumerable;
                    break;
                case "DrawableName" when target is ImageView image:
                    image.Image = (value as string)?.Replace("res:", "");
                    break;
                case "ImagePath" when target is FFImageLoading.Cross.MvxCachedImageView cached:
                    cached.ImagePath = value as string;
                    break;
                // Any target property not listed above fails and is reported as a warning, whereas
                // MvvmCross falls back to setting a public property of that name by reflection.
                default:
                    throw new NotSupportedException($"the stand-in cannot bind {property} on a {target.GetType().Name}");
            }
        }
    }
}
