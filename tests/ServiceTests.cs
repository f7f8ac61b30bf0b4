using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ServiceTests
{
    const string Refused = "\nnative: UnityToNativeMsg(CB_OnAuth, 0, )";

    static string Capture(Action action)
    {
        var output = new StringWriter();
        Console.SetOut(output);
        action();
        return output.ToString();
    }

    static string Run(params string[] args) => Capture(() => Program.Main(args));

    [Fact]
    public void EachServiceReportsReady()
    {
        foreach (var service in new[] { "GVService", "GXService", "LevelService", "BLService" })
        {
            Assert.Contains("native: UnityIsReady()", Run(service, "0"));
        }
        Assert.Contains("\"watermark\":true", Run("LevelService", "0"));
        Assert.Contains("\"FlipX\":true},\"watermark\":false", Run("BLService", "0"));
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
        Assert.DoesNotContain("token=&", output);
    }

    [Fact]
    public void LevelServiceAsksThroughTheBaseRequest()
    {
        var output = Run("LevelService", "3");
        Assert.Contains("&edition=LevelService&versioncode=1.0&platform=android" + Refused, output);
        Assert.DoesNotContain("token=&", output);
    }
}
