// Stand-in for the Unity player: the program that starts the game and reads the commands, one a line.
using System;
using System.IO;

namespace Player
{
	static class Program
	{
		static void Main(string[] args)
		{
			Session.Echo = true;
			Session s = new Session("playerprefs.txt", false);
			TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
			string line;
			while (!s.Done && (line = input.ReadLine()) != null)
				s.Run(line);
		}
	}
}
