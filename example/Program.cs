/*
 * Runs the service named by the first argument without a window: frames until it has initialized,
 * each argument after the seconds sent as a message, frames for those seconds, then the view,
 * watermark and settings printed as JSON.
 */
using System;
using System.Globalization;
using HardwareInterface.SDK;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The host's part. Usage: Service seconds [Method[:value]]...
/// </summary>
public static class Program
{
    static readonly LicenceServer Server = new LicenceServer();

    public static void Main(string[] args)
    {
        MonoBehaviour.NewScene();
        HttpHelper.ServerAddress = Server.Address;
        var scene = new GameObject(args[0]);
        var view = scene.AddComponent<PIPanoView>();
        var service = (SDKService)scene.AddComponent(typeof(SDKService).Assembly.GetType(args[0]));
        service._PanoView = view;
        service._LogoWater = new GameObject("LogoWater");
        // Messages sent before Start runs would hit a null settings map; this wait ends after ten
        // seconds either way.
        MonoBehaviour.RunFrames(10, () => service._HasInit);
        foreach (var arg in args[2..])
        {
            // A count of 2 keeps later colons in the value, so JSON passes whole.
            var message = arg.Split(':', 2);
            scene.SendMessage(message[0], message.Length > 1 ? message[1] : null);
        }
        MonoBehaviour.RunFrames(float.Parse(args[1], CultureInfo.InvariantCulture));
        Console.WriteLine(JsonConvert.SerializeObject(new
        {
            view = new { MeshMode = view.MeshMode.ToString(), view.PostProcessMode, view.TransitionMode, view.FlipX },
            watermark = service._LogoWater.activeSelf,
            settings = service._SDKMapConfig
        }));
    }
}
