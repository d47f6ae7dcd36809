// The start: does the engine's part on the Unity stand-in. It builds the first scene, runs its
// frames, then reads one command a line and prints the screen after each.
using System;
using UnityEngine;

static class Program
{
    static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Scenes.Register();
        Engine.LoadScene(Scenes.First);
        Engine.Wait(0.1f);
        Console.Write(Commands.Screen());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected) Console.WriteLine("> " + line);
            try { Commands.Run(line); }
            catch (Exception e) { Console.WriteLine(e.Message); }
            Console.Write(Commands.Screen());
        }
    }
}
