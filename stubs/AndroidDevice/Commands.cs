// The typed commands of the stand-in phone, each done through the device API.
using System;
using System.Linq;
using Android.StandIn;

/// <summary>
/// Hands one typed command to the device's API and then prints the screen, except for quit, help,
/// notifications and unknown verbs; a missing argument throws ArgumentException with the usage
/// text, and a bad number throws FormatException from int.Parse.
/// </summary>
internal static class Commands
{
    internal const string Help = @"commands:
  tap ID              tap the shown view with that id (or a dialog button by its text)
  row [LISTID] N      tap row N (from 0) of the shown list (or of the list with that id)
  menu ID             choose a menu item by id; 'menu home' is the toolbar's up arrow
  tab N               switch to tab N (from 0)
  switch ID           flip the switch with that id
  refresh [ID]        pull to refresh the shown list
  back                press the back key
  push k=v;k=v        deliver a data push message (e.g. push tpmsg=news;msg=Hello;title=News;urlnews=https://x)
  pushnote TEXT       deliver a notification push message with that body
  open N              open notification N (from 0)
  notifications       list the posted notifications
  screen              print the screen
  help                this list
  quit                leave";

    /// <summary>Runs one command; false means quit.</summary>
    internal static bool Run(Device device, string verb, string rest)
    {
        switch (verb)
        {
            case "quit" or "exit":
                return false;
            case "help":
                Console.WriteLine(Help);
                return true;
            case "notifications":
                var notifications = device.Notifications;
                if (notifications.Count == 0) Console.WriteLine("(no notifications)");
                for (int i = 0; i < notifications.Count; i++)
                    Console.WriteLine($"[{i}] ({notifications[i].Channel}) {notifications[i].Title}: {notifications[i].Text}");
                return true;
            case "screen":
                break;
            case "tap":
                device.Tap(Need(rest, "tap ID"));
                break;
            case "row":
                var parts = Need(rest, "row [LISTID] N").Split(' ', StringSplitOptions.RemoveEmptyEntries);
                device.TapRow(parts.Length > 1 ? parts[0] : null, int.Parse(parts[^1]));
                break;
            case "menu":
                device.ChooseMenu(Need(rest, "menu ID"));
                break;
            case "tab":
                device.SwitchTab(int.Parse(Need(rest, "tab N")));
                break;
            case "switch":
                device.Flip(Need(rest, "switch ID"));
                break;
            case "refresh":
                device.PullToRefresh(rest.Length > 0 ? rest : null);
                break;
            case "back":
                device.Back();
                break;
            case "push":
                device.DeliverPush(Need(rest, "push key=value;key=value").Split(';', StringSplitOptions.RemoveEmptyEntries)
                    .Select(p => p.Split('=', 2)).ToDictionary(p => p[0].Trim(), p => p.Length > 1 ? p[1] : ""));
                break;
            case "pushnote":
                device.DeliverPushNotification(Need(rest, "pushnote TEXT"));
                break;
            case "open":
                device.OpenNotification(int.Parse(Need(rest, "open N")));
                break;
            default:
                Console.WriteLine("? unknown command; 'help' lists them");
                return true;
        }
        Console.WriteLine(device.Screen());
        return true;
    }

    private static string Need(string argument, string usage) =>
        argument.Length > 0 ? argument : throw new ArgumentException("usage: " + usage);
}
