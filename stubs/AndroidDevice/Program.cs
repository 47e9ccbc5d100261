// The stand-in phone (issue 4): starts the storage stand-in, installs the Droid app on the
// stand-in device, launches its MainLauncher activity and prints the screen; then reads commands
// from standard input, one a line, printing the screen after each.
//   dotnet run --project stubs/AndroidDevice [-- --fresh] [--verbose]
// --fresh (or ENGLISHFOOTBALL_FRESH=1) gives a new install: empty app storage and no Firebase
// token, in a new temporary data folder. Otherwise the app's storage stays between runs.
using System;
using System.IO;
using System.Linq;
using Android.StandIn;
using EnglishFootball.Data;
using StorageServer;

bool fresh = args.Contains("--fresh") || Environment.GetEnvironmentVariable("ENGLISHFOOTBALL_FRESH") == "1";
if (fresh)
{
    var dataHome = Path.Combine(Path.GetTempPath(), "englishfootball-device-" + Guid.NewGuid().ToString("N")[..8]);
    Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
    Console.WriteLine("device: fresh install, data in " + dataHome);
}

using var storage = new StorageHost(StorageHost.FindStorageRoot());
DataConstants.StorageBaseUrl = storage.BaseUrl;
Console.WriteLine("device: storage stand-in at " + storage.BaseUrl);

using var device = new Device(typeof(EnglishFootball.Droid.Setup).Assembly, Console.Out) { Verbose = args.Contains("--verbose") };
device.Launch();
Console.WriteLine(device.Screen());

for (string line; (line = Console.ReadLine()) != null;)
{
    line = line.Trim();
    if (line.Length == 0 || line.StartsWith('#')) continue;
    Console.WriteLine("> " + line);
    var verb = line.Split(' ', 2)[0].ToLowerInvariant();
    var rest = line.Length > verb.Length ? line[verb.Length..].Trim() : "";
    try
    {
        if (!Commands.Run(device, verb, rest)) break;
    }
    catch (Exception e) when (e is InvalidOperationException or FormatException or ArgumentException)
    {
        Console.WriteLine("? " + e.Message);
    }
}
