using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using EnglishFootball.Core.Model;

namespace EnglishFootball.Droid.Adapters
{
    /// <summary>
    /// Team list of ListaTimesActivity and DialogEscolhaTime: one row per team with its crest and
    /// name, in the order of the given list, so a row position indexes that list.
    /// </summary>
    public class CustomListAdapter : BaseAdapter<Time>
    {
        private readonly Activity _context;
        private readonly List<Time> _times;

        public CustomListAdapter(Activity context, List<Time> times)
        {
            _context = context;
            _times = times;
        }

        public override Time this[int position] => _times[position];

        public override int Count => _times.Count;

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.view_lista_times_item, parent, false);
            var time = _times[position];

            view.FindViewById<TextView>(Resource.Id.txtNomeTime).Text = time.N;

            try
            {
                // The crest is found by name among the drawables, as SettingsActivity does; a
                // name with no drawable leaves the row without a crest.
                int idImage = (int)typeof(Resource.Drawable).GetField(time.Escudo).GetValue(null);
                view.FindViewById<ImageView>(Resource.Id.imgEscudo).SetImageResource(idImage);
            }
            catch (System.Exception) { }

            return view;
        }
    }
}
