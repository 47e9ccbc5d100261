using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using EnglishFootball.Core.ViewModel;

namespace EnglishFootball.Droid.Views.Fragments
{
    /// <summary>
    /// Match tab: the score and status of the game (Jogo) and the two teams side by side in the
    /// table (Comparativo).
    /// It binds the JogoViewModel that JogoActivity shares among its tabs and refreshes from its
    /// menu.
    /// </summary>
    [MvxFragmentPresentation(ViewModelType = typeof(JogoViewModel))]
    [Register("englishfootball.droid.views.fragments.JogoComparativoFragment")]
    [Android.Runtime.Preserve(AllMembers = true)]
    public class JogoComparativoFragment : MvxFragment
    {
        public JogoViewModel _JogoViewModel
        {
            get { return (JogoViewModel)this.ViewModel; }
            set { this.ViewModel = value; }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.fragment_jogo_comparativo_layout, null);

            return view;
        }
    }
}
