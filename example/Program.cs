using System;
using UnityEngine;

// The start: boots the game at the Loading scene and plays the commands read from standard input.
public static class Program
{
    public static int Main(string[] args)
    {
        Host.Boot();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            Host.Execute(line);
        }
        return 0;
    }
}
