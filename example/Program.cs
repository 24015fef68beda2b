// The example does the device's part: it starts the stand-in phone (or TV with --tv), launches the app's
// launcher activity, prints the screen, then runs one command a line from standard input and prints the
// screen after each: tap <id-name|text> [n], type <id-name> <text>, tab <title>, menu <item-id-name>, back, screen.
// --link app://<destination>?sport=..&matchup=.. opens MainActivity as a push or a link does, instead of the launcher.
using System;
using System.IO;
using System.Linq;
using Android.Host;

namespace VelriDor.Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            bool tv = args.Contains("--tv");
            int at = Array.IndexOf(args, "--device-data");
            string dataDir = at >= 0 && at + 1 < args.Length ? args[at + 1]
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "velridor-device");
            var device = new Device(typeof(VelriDor.Android.Resource), Path.Combine(AppContext.BaseDirectory, "Resources"), dataDir, tv);
            int link = Array.IndexOf(args, "--link");
            if (link >= 0 && link + 1 < args.Length)
            {
                device.Launch(typeof(VelriDor.Android.MainActivity), new global::Android.Content.Intent(global::Android.Content.Intent.ActionView, global::Android.Net.Uri.Parse(args[link + 1])));
            }
            else
            {
                device.Launch();
            }
            Console.WriteLine(device.Screen());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                string rest = words.Length > 1 ? words[1] : "";
                Console.WriteLine("> " + line.Trim());
                try
                {
                    Run(device, words[0], rest);
                }
                catch (InvalidOperationException e)
                {
                    Console.WriteLine(e.Message);
                    continue;
                }
                Console.WriteLine(device.Screen());
            }
            return 0;
        }

        static void Run(Device device, string command, string rest)
        {
            switch (command)
            {
                case "tap":
                    string[] parts = rest.Split(' ');
                    bool numbered = parts.Length > 1 && int.TryParse(parts[^1], out _);
                    device.Tap(numbered ? string.Join(" ", parts[..^1]) : rest, numbered ? int.Parse(parts[^1]) : 0);
                    break;
                case "type":
                    string[] typed = rest.Split(' ', 2);
                    device.Type(typed[0], typed.Length > 1 ? typed[1] : "");
                    break;
                case "tab": device.Tab(rest); break;
                case "menu": device.Menu(rest); break;
                case "back": device.Back(); break;
                case "screen": device.RunUntilIdle(); break;
                default: throw new InvalidOperationException("unknown command: " + command);
            }
        }
    }
}
