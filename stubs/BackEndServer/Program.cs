using System;
using System.Threading;

namespace BackEndStandIn
{
    /// <summary>Runs the stand-in back end until Enter, Ctrl+C or the process is killed.</summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            var stop = new ManualResetEvent(false);
            using (BackEndServer server = BackEndServer.Start(port))
            {
                Console.WriteLine(server.Url);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                // Enter stops it; a closed stdin (ReadLine gives null) leaves it running until killed.
                var reader = new Thread(() => { if (Console.In.ReadLine() != null) stop.Set(); });
                reader.IsBackground = true;
                reader.Start();
                stop.WaitOne();
            }
        }
    }
}
