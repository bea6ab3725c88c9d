// Stand-in for the game's server: the program's start. Usage: GameServer [port] [players file]
// (default 5080, players kept in memory only). Prints its "listening" line once it listens.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            Server server = Server.Start(port, args.Length > 1 ? args[1] : null);
            Console.WriteLine("Game server stand-in listening on http://127.0.0.1:" + port + "/ (Ctrl+C stops)");

            ManualResetEvent exit = new ManualResetEvent(false);
            Console.CancelKeyPress += delegate (object sender, ConsoleCancelEventArgs e)
            {
                e.Cancel = true;
                exit.Set();
            };
            exit.WaitOne();
            server.Stop();
        }
    }
}
