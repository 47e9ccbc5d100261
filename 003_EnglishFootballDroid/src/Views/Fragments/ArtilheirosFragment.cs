/*
 * Inflates a data-bound layout for a fragment that MvvmCross presents for MainViewModel, and adds
 * no events or logic of its own.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Fragment = AndroidX.Fragment.App.Fragment;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using EnglishFootball.Core.ViewModel;

namespace EnglishFootball.Droid.Views.Fragments
{
    [MvxFragmentPresentation(ViewModelType = typeof(MainViewModel))]
    [Register("englishfootball.droid.views.fragments.ArtilheirosFragment")]
    [Android.Runtime.Preserve(AllMembers = true)]
    public class ArtilheirosFragment : MvxFragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // BindingInflate inflates the same view_classificacao_layout that EstatisticasFragment
            // uses, with no parent, and binds it to the fragment's view model.
            var view = this.BindingInflate(Resource.Layout.view_classificacao_layout, null);

            return view;
        }
    }
}
