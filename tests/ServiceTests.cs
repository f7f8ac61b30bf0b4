/*
 * Runs Program.Main with console output captured and checks the printed native calls, trace lines
 * and final JSON for each service. The first argument picks the service, the second gives the
 * seconds to run after it has initialized, and the rest are messages; longer runs leave time for
 * the token and approval exchange with the local server.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ServiceTests
{
    /// <summary>
    /// The approval URL trace must be followed directly by a native refusal with result 0.
    /// </summary>
    const string Refused = "\nnative: UnityToNativeMsg(CB_OnAuth, 0, )";

    static string Capture(Action action)
    {
        var output = new StringWriter();
        Console.SetOut(output);
        action();
        return output.ToString();
    }

    static string Run(params string[] args) => Capture(() => Program.Main(args));

    [Theory]
    [InlineData("GVService", "")]
    [InlineData("GXService", "")]
    [InlineData("LevelService", "\"watermark\":true")]
    [InlineData("BLService", "\"FlipX\":true},\"watermark\":false")]
    public void EachServiceReportsReady(string service, string state)
    {
        // Zero seconds adds no frames after initialization, so only readiness and the starting
        // state show.
        var output = Run(service, "0");
        Assert.Contains("native: UnityIsReady()", output);
        Assert.Contains(state, output);
    }

    [Fact]
    public void BLServiceSendsTheChipResultAndIsRefused()
    {
        var output = Run("BLService", "4", "OnSetCheckICPort:7");
        Assert.Contains("CB_OnCheckIC, -1, )", output);
        Assert.Contains("&versioncode=" + Application.version + "&platform=android&customname=melvenix&verifyresult=-1" + Refused, output);
    }

    [Fact]
    public void GVServiceAsksOnceItHasADeviceId()
    {
        Assert.DoesNotContain("Request Auth", Run("GVService", "1", "OnSetDeviceID:"));
        var output = Run("GVService", "3", "OnSetDeviceID:dev-42");
        Assert.Contains("&deviceid=dev-42" + Refused, output);
        // No empty token, so the token fetch finished before the URL was built.
        Assert.DoesNotContain("token=&", output);
    }

    [Fact]
    public void LevelServiceAsksThroughTheBaseRequest()
    {
        var output = Run("LevelService", "3");
        Assert.Contains("&edition=LevelService&versioncode=1.0&platform=android" + Refused, output);
        Assert.DoesNotContain("token=&", output);
    }

    [Fact]
    public void GVServiceSettingsLandUnderTheirKeys()
    {
        Assert.Contains("{\"MinFov\":\"75\",\"NavModeWindow\":\"0.5\"}", Run("GVService", "0", "OnFullModeMax:75", "OnNavModeWindow:0.5"));
    }

    [Fact]
    public void GXServiceStartsPreviewAndQuitsOnceInitialized()
    {
        // Outside RunFrames, Start never runs, so only the direct native call is printed.
        Assert.Equal("native: StartPreview()\n", Capture(new GameObject("GX").AddComponent<GXService>().StartPreview));
        Assert.Contains("piInit()\nSome Thing Init Failed\nApplication.Quit\nnative: StartPreview()", Run("GXService", "5", "StartPreview"));
    }

    [Fact]
    public void ModesReachTheViewAndAnUnknownMeshModeIsRefused()
    {
        Assert.Contains("\"MeshMode\":\"EPM_VR\",\"PostProcessMode\":\"Blur\",\"TransitionMode\":\"Fade\"", Run("LevelService", "0", "SetMeshMode:EPM_VR", "SetPostProcessMode:Blur", "SetTransitionMode:Fade"));
        // Refused before touching _PanoView, which is still null on this bare component.
        Assert.False(new GameObject("GX").AddComponent<GXService>().SetMeshMode("NOPE"));
    }
}
