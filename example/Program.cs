// The player: starts the game on a data folder and feeds it the commands read from standard input.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        string data = Environment.GetEnvironmentVariable("GAME_DATA");
        if (string.IsNullOrEmpty(data)) data = Path.Combine(Directory.GetCurrentDirectory(), "save");
        Host.Start(data);
        // GAME_ECHO=1 echoes the game's console (Debug.Log, exceptions) to standard error.
        Debug.Echo = Environment.GetEnvironmentVariable("GAME_ECHO") == "1";
        // The sign-in service is outside the game: GAME_SIGNIN=fail makes it refuse.
        if (Environment.GetEnvironmentVariable("GAME_SIGNIN") == "fail") Social.SignInSucceeds = false;
        string line;
        while (!Engine.Quitting && (line = Console.ReadLine()) != null)
            Console.Write(Host.Command(line));
    }
}
