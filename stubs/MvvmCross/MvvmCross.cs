// Stand-in for MvvmCross (core), which no registry here serves: only the types and members that
// EnglishFootball names, written from their callers. Registration and the app start are done for
// real, in a small lazy-singleton container.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using MvvmCross.IoC;

namespace MvvmCross
{
    /// <summary>
    /// Keeps the app's registrations in one process-wide container, where each interface maps to an
    /// instance built lazily on first Resolve; an implementation registered under several
    /// interfaces is built once and shared among them.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;
        public bool Conditional;
    }

    /// <summary>The app's container: each registered interface resolves to one instance, built on first use.</summary>
    public static class Mvx
    {
        public static MvxIoCContainer IoCProvider { get; } = new MvxIoCContainer();
    }
}

namespace MvvmCross.IoC
{
    public class MvxIoCContainer
    {
        private readonly Dictionary<Type, Lazy<object>> _singletons = new Dictionary<Type, Lazy<object>>();

        public void RegisterLazySingleton(Type interfaceType, Func<object> constructor)
        {
            lock (_singletons) _singletons[interfaceType] = new Lazy<object>(constructor);
        }

        public T Resolve<T>() where T : class
        {
            // An unregistered type gives null here, whereas MvvmCross's Resolve throws.
            lock (_singletons) return _singletons.TryGetValue(typeof(T), out var lazy) ? (T)lazy.Value : null;
        }
    }

    public class MvxTypeRegistration
    {
        public Type ImplementationType { get; }
        public IEnumerable<Type> ServiceTypes { get; }

        public MvxTypeRegistration(Type implementationType, IEnumerable<Type> serviceTypes)
        {
            ImplementationType = implementationType;
            ServiceTypes = serviceTypes;
        }
    }

    public static class MvxTypeExtensions
    {
        public static IEnumerable<Type> EndingWith(this IEnumerable<Type> types, string suffix)
        {
            return types.Where(t => t.Name.EndsWith(suffix, StringComparison.Ordinal));
        }

        public static IEnumerable<MvxTypeRegistration> AsInterfaces(this IEnumerable<Type> types)
        {
            return types.Select(t => new MvxTypeRegistration(t, t.GetInterfaces()));
        }

        public static void RegisterAsLazySingleton(this IEnumerable<MvxTypeRegistration> registrations)
        {
            foreach (var registration in registrations)
            {
                var implementation = registration.ImplementationType;
                var shared = new Lazy<object>(() => Activator.CreateInstance(implementation));
                foreach (var serviceType in registration.ServiceTypes)
                    Mvx.IoCProvider.RegisterLazySingleton(serviceType, () => shared.Value);
            }
        }
    }
}

namespace MvvmCross.ViewModels
{
    public interface IMvxApplication
    {
        void Initialize();
        Type StartViewModelType { get; }
    }

    public abstract class MvxApplication : IMvxApplication
    {
        /// <summary>The view model type given to RegisterAppStart; the platform shows its view first.</summary>
        public Type StartViewModelType { get; private set; }

        public virtual void Initialize()
        {
        }

        /// <summary>The concrete classes of the application's assembly that have a public parameterless constructor.</summary>
        protected IEnumerable<Type> CreatableTypes()
        {
            return GetType().Assembly.GetTypes()
                .Where(t => t.IsClass && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null);
        }

        protected void RegisterAppStart<TViewModel>() where TViewModel : IMvxViewModel
        {
            StartViewModelType = typeof(TViewModel);
        }
    }

    public interface IMvxViewModel
    {
    }

    public abstract class MvxViewModel : IMvxViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Nothing here raises PropertyChanged, whereas MvvmCross's MvxViewModel has
        /// RaisePropertyChanged for this.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}

namespace MvvmCross.Converters
{
    public interface IMvxValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract class MvxValueConverter<TFrom> : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert((TFrom)value, targetType, parameter, culture);
        }

        protected abstract object Convert(TFrom value, Type targetType, object parameter, CultureInfo culture);
    }
}

namespace MvvmCross.Plugin.Color
{
    /// <summary>Converts a value to a System.Drawing.Color; the platform turns it into its own colour.</summary>
    public abstract class MvxColorValueConverter<TFrom> : MvvmCross.Converters.IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert((TFrom)value, parameter, culture);
        }

        protected abstract System.Drawing.Color Convert(TFrom value, object parameter, CultureInfo culture);
    }
}
