// The start: plays Unity's part. Unity loads the first scene and wakes its objects; here the host
// creates the first scene's objects (InitManager, SplashManager and what their fields need), runs the
// engine stand-in's frames, and loads each scene the program asks for by creating that scene's manager.
// Usage: dotnet run --project host [frames]
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : 900;
        Scenes.LoadFirst();
        Engine.Run(frames, () => Application.QuitRequested);
        Console.WriteLine("[Host] scenes asked for: " + string.Join(", ", Engine.SceneRequests));
        return 0;
    }
}
