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
    /// Match tab: the game's events (Eventos), or the message saying why there are none.
    /// It binds the JogoViewModel that JogoActivity shares among its tabs and refreshes from its
    /// menu.
    /// </summary>
    [MvxFragmentPresentation(ViewModelType = typeof(JogoViewModel))]
    [Register("englishfootball.droid.views.fragments.JogoEventosFragment")]
    [Android.Runtime.Preserve(AllMembers = true)]
    public class JogoEventosFragment : MvxFragment
    {
        public JogoViewModel _JogoViewModel
        {
            get { return (JogoViewModel)this.ViewModel; }
            set { this.ViewModel = value; }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.fragment_jogo_eventos_layout, null);

            return view;
        }
    }
}
