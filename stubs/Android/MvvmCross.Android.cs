// Stand-in for MvvmCross's Android platform (MvvmCross.Platforms.Android, MvvmCross.Droid.Support.V4
// and .V7.AppCompat, MvvmCross.Binding, MvvmCross.Plugin.Color's Android part): the setup and splash
// screen that start the app, activities and fragments holding a ViewModel whose layouts are
// inflated with bindings (BindingInflate, SetContentView), MvxListView and MvxAdapter, and the
// lifecycle-event types the app's activities declare. Only what the app names.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Reflection;
using Android.StandIn;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.ViewModels;
using Activity = Android.App.Activity;
using Bundle = Android.OS.Bundle;
using Context = Android.Content.Context;
using Intent = Android.Content.Intent;
using View = Android.Views.View;
using ViewGroup = Android.Views.ViewGroup;

namespace MvvmCross.Core
{
    /// <summary>
    /// Starts the app from a registered Setup and binds the layouts of activities, fragments and
    /// list rows to their view models through BindingScope and Inflater. Unlike MvvmCross, whose
    /// parameter and event-args classes expose the values they are built with, MvxValueEventArgs,
    /// MvxStartActivityForResultParameters and MvxActivityResultParameters here drop their
    /// constructor arguments, so a handler of these events receives no value.
    /// </summary>
    public abstract class MvxSetup
    {
        internal static Type RegisteredSetupType { get; private set; }

        /// <summary>Names the Setup class that the splash screen runs.</summary>
        public static void RegisterSetupType<TMvxSetup>(params Assembly[] assemblies) where TMvxSetup : MvxSetup, new() =>
            RegisteredSetupType = typeof(TMvxSetup);

        protected abstract IMvxApplication CreateApp();

        /// <summary>CreateApp, then the app's Initialize (registrations and the start view model).</summary>
        internal IMvxApplication StartApp()
        {
            var app = CreateApp();
            app.Initialize();
            return app;
        }
    }
}

namespace MvvmCross.Platforms.Android.Core
{
    public abstract class MvxAndroidSetup : MvvmCross.Core.MvxSetup
    {
    }

    public class MvxAndroidSetup<TApplication> : MvxAndroidSetup where TApplication : class, IMvxApplication, new()
    {
        protected override IMvxApplication CreateApp() => new TApplication();
    }
}

namespace MvvmCross.Platforms.Android.Views
{
    /// <summary>Runs the registered Setup when created and, once resumed, shows the start view model's activity.</summary>
    public class MvxSplashScreenActivity : Activity
    {
        private readonly int _resourceId;

        protected MvxSplashScreenActivity(int resourceId = 0) => _resourceId = resourceId;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            if (_resourceId != 0) SetContentView(_resourceId);
        }

        protected override void OnResume()
        {
            base.OnResume();
            Device.Current.StartMvvmCross(this);
        }
    }
}

namespace MvvmCross.Platforms.Android.Views.Base
{
    public interface IMvxEventSourceActivity
    {
        event EventHandler DisposeCalled;
        event EventHandler<MvvmCross.Base.MvxValueEventArgs<Bundle>> CreateWillBeCalled;
        event EventHandler<MvvmCross.Base.MvxValueEventArgs<Bundle>> CreateCalled;
        event EventHandler DestroyCalled;
        event EventHandler<MvvmCross.Base.MvxValueEventArgs<Intent>> NewIntentCalled;
        event EventHandler ResumeCalled;
        event EventHandler PauseCalled;
        event EventHandler StartCalled;
        event EventHandler RestartCalled;
        event EventHandler StopCalled;
        event EventHandler<MvvmCross.Base.MvxValueEventArgs<Bundle>> SaveInstanceStateCalled;
        event EventHandler<MvvmCross.Base.MvxValueEventArgs<MvxStartActivityForResultParameters>> StartActivityForResultCalled;
        event EventHandler<MvvmCross.Base.MvxValueEventArgs<MvxActivityResultParameters>> ActivityResultCalled;
    }

    public class MvxStartActivityForResultParameters
    {
        public MvxStartActivityForResultParameters(Intent intent, int requestCode) { }
    }

    public class MvxActivityResultParameters
    {
        public MvxActivityResultParameters(int requestCode, global::Android.App.Result resultCode, Intent data) { }
    }
}

namespace MvvmCross.Base
{
    public interface IMvxDisposeSource
    {
        event EventHandler DisposeCalled;
    }

    public class MvxValueEventArgs<T> : EventArgs
    {
        public MvxValueEventArgs(T value) { }
    }

    public static class MvxDelegateExtensions
    {
        public static void Raise(this EventHandler eventHandler, object sender) => eventHandler?.Invoke(sender, EventArgs.Empty);

        public static void Raise<T>(this EventHandler<MvxValueEventArgs<T>> eventHandler, object sender, T value) =>
            eventHandler?.Invoke(sender, new MvxValueEventArgs<T>(value));
    }
}

namespace MvvmCross.Droid.Support.V7.AppCompat
{
    /// <summary>Its layout is inflated with bindings to ViewModel; setting ViewModel later re-binds it.</summary>
    public class MvxAppCompatActivity : AndroidX.AppCompat.App.AppCompatActivity
    {
        private readonly BindingScope _bindings = new();

        public IMvxViewModel ViewModel
        {
            get => (IMvxViewModel)_bindings.DataContext;
            set => _bindings.DataContext = value;
        }

        internal override BindingScope Bindings => _bindings;

        /// <summary>As MvvmCross does, an activity created without a view model gets a new one of its type.</summary>
        protected override void OnCreate(Bundle bundle)
        {
            ViewModel ??= NewViewModel();
            base.OnCreate(bundle);
        }

        internal virtual IMvxViewModel NewViewModel() => null;
    }

    public class MvxAppCompatActivity<TViewModel> : MvxAppCompatActivity where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }

        internal override IMvxViewModel NewViewModel() => Activator.CreateInstance<TViewModel>();
    }
}

namespace MvvmCross.Droid.Support.V4
{
    public class MvxFragment : AndroidX.Fragment.App.Fragment
    {
        private readonly BindingScope _bindings = new();

        public IMvxViewModel ViewModel
        {
            get => (IMvxViewModel)_bindings.DataContext;
            set => _bindings.DataContext = value;
        }

        public MvvmCross.Binding.BindingContext.IMvxBindingContext BindingContext => _bindings;

        /// <summary>Inflates the layout with bindings to ViewModel.</summary>
        public View BindingInflate(int resourceId, ViewGroup viewGroup) =>
            Inflater.Inflate(Activity, resourceId, viewGroup, viewGroup != null, _bindings);
    }
}

namespace MvvmCross.Platforms.Android.Presenters.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class MvxFragmentPresentationAttribute : Attribute
    {
        public Type ViewModelType { get; set; }
    }
}

namespace MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingContext
    {
    }

    public class MvxTaskBasedBindingContext : IMvxBindingContext, IDisposable
    {
        /// <summary>
        /// Dispose is empty here, whereas MvvmCross's binding context clears its bindings when it
        /// is disposed.
        /// </summary>
        public void Dispose() { }
    }
}

namespace MvvmCross.Platforms.Android.Binding.BindingContext
{
    public interface IMvxAndroidBindingContext : MvvmCross.Binding.BindingContext.IMvxBindingContext
    {
    }
}

namespace MvvmCross.Platforms.Android.Binding.Views
{
    /// <summary>Makes one row per item of ItemsSource from the item template, bound to the item.</summary>
    public class MvxAdapter : global::Android.Widget.BaseAdapter
    {
        private readonly Context _context;
        private IEnumerable _itemsSource;

        /// <summary>
        /// The binding context argument is dropped here, whereas MvvmCross's MvxAdapter keeps it as
        /// its BindingContext.
        /// </summary>
        public MvxAdapter(Context context, IMvxAndroidBindingContext bindingContext) => _context = context;

        internal int ItemTemplateId { get; set; }

        internal IEnumerable ItemsSource
        {
            get => _itemsSource;
            set
            {
                if (_itemsSource is INotifyCollectionChanged old) old.CollectionChanged -= OnCollectionChanged;
                _itemsSource = value;
                if (value is INotifyCollectionChanged observable) observable.CollectionChanged += OnCollectionChanged;
                NotifyDataSetChanged();
            }
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => NotifyDataSetChanged();

        private object Item(int position)
        {
            foreach (var item in _itemsSource)
                if (position-- == 0) return item;
            return null;
        }

        public override int Count
        {
            get
            {
                int count = 0;
                if (_itemsSource != null) foreach (var _ in _itemsSource) count++;
                return count;
            }
        }

        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent) =>
            GetBindableView(convertView, Item(position), parent, ItemTemplateId);

        protected virtual View GetBindableView(View convertView, object dataContext, ViewGroup parent, int templateId)
        {
            // Each call inflates and binds a new row and ignores convertView, whereas MvvmCross's
            // MvxAdapter rebinds a recycled list item view when one is passed in.
            var bindings = new BindingScope();
            var view = Inflater.Inflate(_context, templateId, null, false, bindings);
            bindings.DataContext = dataContext;
            return view;
        }
    }

    /// <summary>A list whose rows its MvxAdapter makes from ItemsSource; a replacing MvxAdapter takes over the items and template.</summary>
    public class MvxListView : global::Android.Widget.ListView
    {
        private IEnumerable _itemsSource;
        private int _templateId;

        internal MvxListView() { }

        public IEnumerable ItemsSource
        {
            get => _itemsSource;
            set
            {
                _itemsSource = value;
                if (Adapter is MvxAdapter adapter) adapter.ItemsSource = value;
            }
        }

        internal override void AdapterChanged(global::Android.Widget.BaseAdapter old)
        {
            if (Adapter is not MvxAdapter adapter) return;
            if (adapter.ItemTemplateId == 0) adapter.ItemTemplateId = _templateId;
            else _templateId = adapter.ItemTemplateId;
            adapter.ItemsSource = _itemsSource;
        }
    }
}

namespace MvvmCross.IoC
{
    public class MvxPropertyInjector
    {
    }
}

namespace MvvmCross.Plugin.Color.Platforms.Android
{
    public static class MvxAndroidColorExtensions
    {
        /// <summary>The platform colour of a System.Drawing.Color that a colour converter returns.</summary>
        public static global::Android.Graphics.Color ToNativeColor(this System.Drawing.Color color) =>
            new((uint)color.ToArgb());
    }
}
