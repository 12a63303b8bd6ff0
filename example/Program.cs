/*
 * The start: does the engine's part for the game's scripts. It boots the boot scene as Unity loads build
 * scene 0, then reads one command a line from standard input (see README.md) and prints the trace.
 */
using System;
using System.Globalization;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = "save";
            int? seed = null;
            bool testing = false;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length)
                    data = args[++i];
                else if (args[i] == "--seed" && i + 1 < args.Length)
                    seed = int.Parse(args[++i], CultureInfo.InvariantCulture);
                else if (args[i] == "--testing")
                    testing = true;
                else
                {
                    Console.Error.WriteLine("usage: example [--data DIR] [--seed N] [--testing]");
                    return 2;
                }
            }

            Game.Start(data, seed, testing);
            var commands = new Commands();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!commands.Run(line))
                    break;
            }
            return 0;
        }
    }
}
