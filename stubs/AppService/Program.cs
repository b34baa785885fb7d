// Stand-in for the vendor's web service, which these machines can't reach. Usage:
//   mono AppService.exe [port [releases-file [log-file]]]
// Defaults: port 8731 (the program's app.config setting AppServiceUrl points there), releases.xml
// and AppService.log beside this program.
using System;
using System.IO;
using System.Threading;

namespace AppService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            int port = args.Length > 0 ? int.Parse(args[0]) : 8731;
            string releases = args.Length > 1 ? args[1] : Path.Combine(dir, "releases.xml");
            string log = args.Length > 2 ? args[2] : Path.Combine(dir, "AppService.log");
            new AppServiceStandIn(port, releases, log).Start();
            Console.WriteLine("AppService stand-in listening on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
