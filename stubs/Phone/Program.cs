// Stand-in for the Android head's MainActivity: starts the backend stand-in (stubs/Api) on a free
// loopback port, points the app at it, loads the app on the phone and reads the user's actions,
// one a line, from standard input.
//     dotnet run --project stubs/Phone -- [--data FOLDER] [--api URL]
// --data: the phone's data folder (what the device keeps between runs); --api: a backend already
// running (e.g. http://127.0.0.1:5080) instead of starting one.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TelriZa.Stubs.Api;

namespace TelriZa.Stubs.Phone
{
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            string Arg(string name) => args.SkipWhile(a => a != name).Skip(1).FirstOrDefault();
            var data = Arg("--data") ?? Environment.GetEnvironmentVariable("TELRIZA_DATA")
                ?? Path.Combine(Path.GetTempPath(), "telriza-phone");
            Directory.CreateDirectory(data);
            var apiUrl = Arg("--api");
            ApiServer api = null;
            if (apiUrl == null)
            {
                api = await ApiServer.StartAsync();
                apiUrl = $"http://127.0.0.1:{api.Port}";
                Console.WriteLine($"[phone] backend stand-in at {api.BaseUrl}");
            }
            Console.WriteLine($"[phone] data folder {data}");
            using (var phone = new Phone(data, apiUrl))
            {
                phone.Start(() => new TelriZa.App());
                Console.WriteLine(phone.Do("screen"));
                while (true)
                {
                    var read = Console.In.ReadLineAsync();
                    if (await Task.WhenAny(read, phone.Quitted) != read)
                        break;
                    var line = await read;
                    if (line == null)
                        break;
                    var output = phone.Do(line);
                    if (output.Length > 0)
                        Console.WriteLine(output);
                    if (phone.Quitted.IsCompleted)
                        break;
                }
            }
            if (api != null)
                await api.DisposeAsync();
            return 0;
        }
    }
}
