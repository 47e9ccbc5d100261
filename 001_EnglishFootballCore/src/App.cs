/*
 * Configures the MvvmCross application by registering every creatable type ending in Service as a
 * lazy singleton behind its interfaces, then starting at MainViewModel.
 */
using EnglishFootball.Core.ViewModel;
using MvvmCross.IoC;
using MvvmCross.ViewModels;
using MvvmCross;

namespace EnglishFootball.Core
{
    [MvvmCross.Preserve(AllMembers = true)]
    public class App : MvxApplication
    {
        public override void Initialize()
        {
            CreatableTypes()
              .EndingWith("Service")
              .AsInterfaces()
              .RegisterAsLazySingleton();

            RegisterAppStart<MainViewModel>();
        }


    }
}
