/*
 * Once initialized, calls the Java object's piInit before the base preview starts, and quits the
 * application unless it returns "ok".
 */
using HardwareInterface.SDK;
using UnityEngine;

public class GXService : SDKService
{
    public override void StartPreview()
    {
        if (_HasInit)
        {
            if (GetJavaObject().Call<string>("piInit") == "ok")
            {
                ATrace.Log("Some Thing Init OK");
            }
            else
            {
                ATrace.Log("Some Thing Init Failed");
                Application.Quit();
            }
        }
        base.StartPreview();
    }
}
