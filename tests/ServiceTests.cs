using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ServiceTests
{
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
}
