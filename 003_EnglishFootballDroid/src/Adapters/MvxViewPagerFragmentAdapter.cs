using System;
using System.Collections.Generic;
using Android.Content;
using AndroidX.Fragment.App;
using MvvmCross.Droid.Support.V4;
using MvvmCross.ViewModels;

namespace EnglishFootball.Droid.Adapters
{
    /// <summary>
    /// Pager adapter for the tabbed screens. Each page is a new fragment of the listed type that
    /// receives the listed view model, so tabs sharing one view model show the same data.
    /// </summary>
    [Android.Runtime.Preserve(AllMembers = true)]
    public class MvxViewPagerFragmentAdapter : FragmentPagerAdapter
    {
        /// <summary>
        /// One tab: the fragment type to create, the tab title and the view model it binds.
        /// </summary>
        public class FragmentInfo
        {
            public Type FragmentType { get; set; }
            public string Title { get; set; }
            public IMvxViewModel ViewModel { get; set; }
        }

        private readonly Context _context;
        private readonly List<FragmentInfo> _fragments;

        public MvxViewPagerFragmentAdapter(Context context, FragmentManager fragmentManager, List<FragmentInfo> fragments)
            : base(fragmentManager)
        {
            _context = context;
            _fragments = fragments;
        }

        public override int Count => _fragments.Count;

        /// <summary>
        /// The position follows the order of the list given to the constructor.
        /// </summary>
        public override Fragment GetItem(int position)
        {
            var fragmentInfo = _fragments[position];
            var fragment = (MvxFragment)Activator.CreateInstance(fragmentInfo.FragmentType);
            fragment.ViewModel = fragmentInfo.ViewModel;
            return fragment;
        }

        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            return new Java.Lang.String(_fragments[position].Title ?? string.Empty);
        }
    }
}
