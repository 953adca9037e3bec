// The one short program that does Unity's part: it builds the scene in code, runs the frames,
// takes typed commands and prints what the screen shows. See README.md for the commands.
using System;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            var game = new Game { RealTime = true };
            game.Print();
            string line;
            while (!Host.Quitted && (line = Console.ReadLine()) != null)
            {
                game.Run(line);
                game.Print();
            }
        }
    }
}
