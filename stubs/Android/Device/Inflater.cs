// Part of the stand-in device (Android's LayoutInflater and MenuInflater at work): builds stand-in
// views from the app's own layout XML (element name to view class, android:id to Resource.Id,
// android:text, android:visibility, android:src, android:checked, <include>) and hands each
// local:MvxBind to the binding scope it inflates for; reads menu XML into menu items.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.Views;

namespace Android.StandIn
{
    internal static class Inflater
    {
        private static readonly Dictionary<string, Func<View>> Views = new(StringComparer.OrdinalIgnoreCase)
        {
            ["View"] = () => new View(),
            ["ViewGroup"] = () => new ViewGroup(),
            ["LinearLayout"] = () => new LinearLayout(),
            ["RelativeLayout"] = () => new RelativeLayout(),
            ["FrameLayout"] = () => new FrameLayout(),
            ["ScrollView"] = () => new ScrollView(),
            ["NestedScrollView"] = () => new AndroidX.Core.Widget.NestedScrollView(),
            ["CardView"] = () => new AndroidX.CardView.Widget.CardView(),
            ["TextView"] = () => new TextView(),
            ["Button"] = () => new Button(),
            ["ImageView"] = () => new ImageView(),
            ["Switch"] = () => new Switch(),
            ["ProgressBar"] = () => new ProgressBar(),
            ["WebView"] = () => new Webkit.WebView(),
            ["ListView"] = () => new ListView(),
            ["MvxListView"] = () => new MvxListView(),
            ["MvxCachedImageView"] = () => new FFImageLoading.Cross.MvxCachedImageView(),
            ["SwipeRefreshLayout"] = () => new AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout(),
            ["ViewPager"] = () => new AndroidX.ViewPager.Widget.ViewPager(),
            ["TabLayout"] = () => new Google.Android.Material.Tabs.TabLayout(),
            ["Toolbar"] = () => new AndroidX.AppCompat.Widget.Toolbar(),
            ["AdView"] = () => new Gms.Ads.AdView(),
        };

        /// <summary>Inflates a layout; with a scope, its MvxBind bindings are applied from the scope's data context.</summary>
        internal static View Inflate(Context context, int layoutId, ViewGroup root, bool attachToRoot, BindingScope scope)
        {
            var device = Device.Current;
            var view = Build(context, device.Resources.Xml("Layout", layoutId).Root, scope);
            if (root != null && attachToRoot) root.AddView(view);
            // Unlike Android's LayoutInflater, which returns the root when root is not null and
            // attachToRoot is true, this stub always returns the inflated view itself.
            return view;
        }

        private static View Build(Context context, XElement element, BindingScope scope)
        {
            var resources = Device.Current.Resources;
            var name = element.Name.LocalName;
            if (name == "include")
            {
                var layout = AppResources.RefName(Attr(element, "layout"));
                var included = Build(context, resources.Xml("Layout", resources.Id("Layout", layout)).Root, scope);
                SetId(included, Attr(element, "id"));
                if (Attr(element, "visibility") is string shown) included.Visibility = Enum.Parse<ViewStates>(shown, true);
                return included;
            }

            name = name.Substring(name.LastIndexOf('.') + 1);
            // An element name with no entry in the table becomes a plain ViewGroup or View in this
            // stub, where Android's LayoutInflater throws an InflateException for a class it
            // cannot load.
            var view = Views.TryGetValue(name, out var make) ? make() : element.HasElements ? new ViewGroup() : new View();
            view.Context = context;
            view.ClassName = name;
            SetId(view, Attr(element, "id"));
            if (Attr(element, "visibility") is string visibility) view.Visibility = Enum.Parse<ViewStates>(visibility, true);
            if (view is TextView text && Attr(element, "text") is string literal) text.Text = literal;
            if (view is CompoundButton compound && Attr(element, "checked") is string isChecked) compound.Checked = bool.Parse(isChecked);
            if (view is ImageView image && Attr(element, "src") is string src) image.Image = AppResources.RefName(src);
            if (view is MvxListView list)
                list.Adapter = new MvxAdapter(context, scope) { ItemTemplateId = resources.Id("Layout", AppResources.RefName(Attr(element, "MvxItemTemplate"))) };

            if (view is ViewGroup group)
                foreach (var child in element.Elements())
                    group.AddView(Build(context, child, scope));

            if (Attr(element, "MvxBind") is string bind)
            {
                if (scope != null) scope.Add(view, bind);
                else Device.Current.Warn($"layout {name} has MvxBind but is inflated without bindings");
            }
            return view;
        }

        private static void SetId(View view, string id)
        {
            if (id == null) return;
            view.IdName = AppResources.RefName(id);
            view.Id = Device.Current.Resources.Id("Id", view.IdName);
        }

        /// <summary>An attribute by local name, in the android or app namespace (tools: attributes are ignored).</summary>
        private static string Attr(XElement element, string localName) =>
            (string)element.Attributes().FirstOrDefault(a => a.Name.LocalName == localName && a.Name.NamespaceName != "http://schemas.android.com/tools");

        internal static void InflateMenu(int menuId, Menu menu)
        {
            var resources = Device.Current.Resources;
            // Items in nested menus all land in the one menu here, whereas Android's MenuInflater
            // puts a submenu's items into a SubMenu of their parent item.
            foreach (var item in resources.Xml("Menu", menuId).Root.Descendants().Where(e => e.Name.LocalName == "item"))
            {
                var idName = AppResources.RefName(Attr(item, "id"));
                menu.Items.Add(new MenuItem(resources.Id("Id", idName), idName, Attr(item, "title")));
            }
        }
    }
}
