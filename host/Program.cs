// The start: builds the first scene of the build list (or the scene named by the one argument), runs
// frames, and reads typed commands from standard input, one a line. At the end of input it quits.
using System;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            try { Commands.Start(args.Length > 0 ? args[0] : null); }
            catch (ArgumentException e)
            {
                Console.WriteLine(e.Message);
                return 2;
            }
            string line;
            while (!Player.QuitRequested && (line = Console.ReadLine()) != null)
            {
                try { Commands.Execute(line); }
                catch (ArgumentException e) { Console.WriteLine("? " + e.Message); }
            }
            Application.Quit();
            return 0;
        }
    }
}
