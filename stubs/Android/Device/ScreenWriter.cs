// Part of the stand-in device (the phone's display): the shown screen as text. The activity and its
// toolbar title, the tabs, then each shown view with its id name: texts, images, switch states,
// list rows (one line each, "index: text | text"), web pages, the ad banner, then any dialog.
using System.Linq;
using System.Text;
using Android.App;
using Android.Views;
using Android.Widget;

namespace Android.StandIn
{
    internal static class ScreenWriter
    {
        internal static string Render(Activity top, int notifications)
        {
            if (top == null) return "(home screen: the app is not running)";
            var sb = new StringBuilder();
            var bar = (top as AndroidX.AppCompat.App.AppCompatActivity)?.SupportActionBar;
            var title = bar != null ? bar.Title : top.Title;
            sb.AppendLine($"== {top.GetType().Name}: {title}{(bar?.HomeAsUp == true ? "  (menu home = up arrow)" : "")}");
            if (top.OptionsMenu?.Items.Count > 0)
                sb.AppendLine("   menu: " + string.Join(", ", top.OptionsMenu.Items.Select(i => $"{i.IdName} ({i.Title})")));
            if (top.ContentView != null) Write(top.ContentView, sb, "   ");
            foreach (var dialog in top.Dialogs)
            {
                sb.AppendLine("-- dialog" + (dialog.Title != null ? ": " + dialog.Title : ""));
                if (dialog.Message != null) sb.AppendLine("   " + dialog.Message);
                if (dialog.Content != null) Write(dialog.Content, sb, "   ");
                if (dialog.Buttons.Count > 0) sb.AppendLine("   buttons: " + string.Join(", ", dialog.Buttons.Select(b => "[" + b.Text + "]")));
            }
            if (notifications > 0) sb.AppendLine($"({notifications} notification{(notifications == 1 ? "" : "s")}; 'notifications' lists them)");
            return sb.ToString().TrimEnd();
        }

        private static string Label(View view) => view.IdName != null ? view.IdName + ": " : "";

        private static void Write(View view, StringBuilder sb, string indent)
        {
            if (view.Visibility != ViewStates.Visible) return;
            if (view.Background is Graphics.Color background && view.IdName != null)
                sb.AppendLine($"{indent}{view.IdName}: background {background}");
            switch (view)
            {
                case Google.Android.Material.Tabs.TabLayout tabs:
                    sb.AppendLine($"{indent}{(tabs.IdName != null ? Label(tabs) : "tabs: ")}" + string.Join("  ", tabs.Tabs.Select(t =>
                        $"{(t.Position == tabs.SelectedPosition ? "*" : "")}{t.Position} {t.Text}{(t.IconName != null ? " <" + t.IconName + ">" : "")}".TrimEnd())));
                    return;
                case ListView list:
                    sb.AppendLine($"{indent}{Label(list)}list, {list.Rows.Count} row{(list.Rows.Count == 1 ? "" : "s")}");
                    for (int i = 0; i < list.Rows.Count; i++) sb.AppendLine($"{indent}  {i}: {Row(list.Rows[i])}");
                    return;
                case Webkit.WebView web:
                    sb.AppendLine($"{indent}{Label(web)}web page {web.Url ?? "(none)"}");
                    return;
                case Gms.Ads.AdView ad:
                    if (ad.Requested) sb.AppendLine($"{indent}{Label(ad)}[ad banner]");
                    return;
                case ProgressBar progress:
                    sb.AppendLine($"{indent}{Label(progress)}(in progress)");
                    return;
                case AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout { Refreshing: true } swipe:
                    sb.AppendLine($"{indent}{Label(swipe)}(refreshing)");
                    break;
            }
            if (view.IsClickable && view.IdName != null && view is not TextView)
            {
                sb.AppendLine($"{indent}[{view.IdName}] {Row(view)}".TrimEnd());
                return;
            }
            var line = Leaf(view);
            if (line != null)
            {
                var tap = view.IsClickable && view.IdName != null ? "[tap] " : "";
                sb.AppendLine($"{indent}{Label(view)}{tap}{line}{(view is TextView { TextColor: Graphics.Color color } ? $"  (colour {color})" : "")}");
            }
            foreach (var child in view.ShownChildren) Write(child, sb, indent);
        }

        /// <summary>A view's own content: text, switch state, image.</summary>
        private static string Leaf(View view) => view switch
        {
            CompoundButton toggle => $"{toggle.Text} [{(toggle.Checked ? "on" : "off")}]".TrimStart(),
            TextView { Text.Length: > 0 } text => text.Text,
            ImageView { Image: not null } image => "<" + image.Image + ">",
            _ => null,
        };

        /// <summary>The shown contents under a view on one line.</summary>
        internal static string Row(View row) =>
            string.Join(" | ", row.Shown().Where(v => v is not ListView).Select(Leaf).Where(s => s != null).Select(s => s.Replace('\n', ' ')));
    }
}
