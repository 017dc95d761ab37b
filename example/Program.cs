using System;
using UnityEngine;

// The start: builds the scenes, starts the server stand-in, loads the menu and reads commands.
public static class Program
{
    public static void Main()
    {
        Host.Start();
        try
        {
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (!Host.Execute(line))
                    break;
            }
        }
        finally
        {
            Host.Stop();
        }
    }
}
