// Stand-in for the game's backend ("Evrario"): command line host, `dotnet run -- <port> [state file]` serves until stdin closes or Ctrl+C.
using System;
using System.Threading;

namespace EvrarioServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            new Thread(() =>
            {
                while (Console.In.ReadLine() != null)
                {
                }
                stop.Set();
            }) { IsBackground = true }.Start();

            using (Backend backend = new Backend())
            {
                backend.StateFile = args.Length > 1 ? args[1] : null;
                backend.Start(args.Length > 0 ? int.Parse(args[0]) : 5080);
                Console.WriteLine("Evrario stand-in listening on " + backend.Url);
                stop.WaitOne();
            }
        }
    }
}
