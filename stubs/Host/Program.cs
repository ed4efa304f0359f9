// Stands in for the phone platform project: starts the app headless and lets a person drive it from the console.
using System;
using System.Globalization;
using MibeBex.Host;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

var service = "http://127.0.0.1:5080/";
// The app gets this fixed position, or the one given as "lat,lon" in invariant culture, rather
// than a GPS fix; "--position none" passes null.
var position = new Position { Latitude = 40.7128, Longitude = -74.0060 };
for (int i = 0; i + 1 < args.Length; i += 2)
{
    if (args[i] == "--service")
        service = args[i + 1].TrimEnd('/') + "/";
    else if (args[i] == "--position")
    {
        var p = args[i + 1].Split(',');
        position = args[i + 1] == "none" ? null : new Position { Latitude = double.Parse(p[0], CultureInfo.InvariantCulture), Longitude = double.Parse(p[1], CultureInfo.InvariantCulture) };
    }
    else if (args[i] == "--deny" && args[i + 1] == "location")
        CrossPermissions.Current.Denied.Add(Permission.Location);
}

const string help = "commands: show | type <n> <text> | tap <n> | select <list#> <row#> | refresh <list#> | tab <n> | switch <n> | back | "
    + "menu <row#> <k> | y | n | map | pin <n> | open <page type> | wait <text> | quit";
Console.WriteLine("service " + service + ", position " + (position == null ? "none" : position.Latitude.ToString(CultureInfo.InvariantCulture) + "," + position.Longitude.ToString(CultureInfo.InvariantCulture)));
Console.WriteLine(help);
AppHost.Start(service, position);

string line;
while ((line = Console.ReadLine()) != null)
{
    var a = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
    if (a.Length == 0)
        continue;
    int N(int k) => int.Parse(a[k]);
    try
    {
        switch (a[0])
        {
            case "show": Console.Write(AppHost.Show()); break;
            case "type": AppHost.Type(N(1), a.Length > 2 ? a[2] : ""); break;
            case "tap": AppHost.Tap(N(1)); break;
            case "select": if (a.Length > 2) AppHost.Select(N(1), N(2)); else AppHost.Select(N(1)); break;
            case "refresh": AppHost.Refresh(N(1)); break;
            case "tab": AppHost.Tab(N(1)); break;
            case "switch": AppHost.Switch(N(1)); break;
            case "back": AppHost.Back(); break;
            case "menu": AppHost.Menu(N(1), N(2)); break;
            case "y": AppHost.Answer(true); break;
            case "n": AppHost.Answer(false); break;
            case "map": AppHost.Map(); break;
            case "pin": AppHost.Pin(N(1)); break;
            case "open": AppHost.Open(a[1]); break;
            case "wait":
                var text = line.Trim().Substring(4).Trim();
                Console.WriteLine(AppHost.WaitFor(() => AppHost.Shows(text), TimeSpan.FromSeconds(10)) ? "ok" : "timeout: " + text);
                break;
            case "quit": return;
            default: Console.WriteLine(help); break;
        }
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + e.Message);
    }
}
