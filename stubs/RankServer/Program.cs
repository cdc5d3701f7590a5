// A stand-in for the game's rank server: the program's start, `RankServer PORT`.
using System;
using System.Threading;

namespace RankServer{
	public static class Program{
		public static int Main(string[] args){
			int port;
			if(args.Length != 1 || !int.TryParse(args[0], out port)){
				Console.Error.WriteLine("usage: RankServer PORT");
				return 2;
			}
			Server.Start(port);
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
