// Stand-in for the boards' servers, for runs and tests here: `BbsServer.exe DATA_DIR PORT` serves
// the boards kept under DATA_DIR on 127.0.0.1:PORT until it is stopped (Ctrl+C).
using System;

namespace BbsServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			using (var server = new BoardServer(args[0], int.Parse(args[1])))
			{
				server.Start();
				Console.WriteLine("http://127.0.0.1:{0}/ ({1})", args[1], args[0]);
				System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
			}
		}
	}
}
