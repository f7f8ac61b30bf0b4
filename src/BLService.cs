/*
 * Runs a hardware check through a native library, then requests authorization over HTTP. Start
 * builds the map config, hides the logo watermark and calls Init. DelayInit then, one frame later,
 * marks the service ready and notifies the native side. It also flips the render mesh and
 * schedules RequestAuth 20 seconds later. OnSetCheckICPort can supply a port and start RequestAuth
 * at once. RequestAuth first waits for CheckBLIC, whose result goes into the query as
 * verifyresult, then fetches a token and sends a GET handled by OnRspAuth.
 */
using System.Collections;
using System.Runtime.InteropServices;
using HardwareInterface.SDK;
using UnityEngine;

public class BLService : SDKService
{
    /// <summary>
    /// Both imports bind to this library name; PiStop is called only after a failed PiCheck.
    /// </summary>
    public const string dllName = "pi_melvenix_api";
    [DllImport(dllName, EntryPoint = "PiCheck")]
    public static extern int PiCheck(uint port, int retry);
    [DllImport(dllName, EntryPoint = "PiStop")]
    public static extern int PiStop();

    protected override void Start()
    {
        _SDKMapConfig = new SDKMapConfig();
        _SDKMapConfig.Init();
        if (_LogoWater)
        {
            _LogoWater.SetActive(false);
        }

        Init();
    }

    protected override IEnumerator DelayInit()
    {
        yield return 0;
        _HasInit = true;
        UnityToNativeMsg("UnityIsReady", 0, string.Empty);
        Call_UnityIsReady();
        OnFlipXRenderMesh("true");
        StartCoroutine(this.DelayRequestAuth());
    }

    protected IEnumerator DelayRequestAuth()
    {
        yield return new WaitForSeconds(20);
        // A nonzero port is taken to mean OnSetCheckICPort already set a port and started
        // RequestAuth, so this delayed path skips.
        if (this.port == 0)
        {
            StartCoroutine(RequestAuth());
        }
        else
        {
            Debug.Log("No need RequestAuth");
        }
        yield return 0;
    }

    public override void OnSetCheckICPort(string p)
    {
        Debug.Log("OnSetCheckICPort: " + p);
        // ToUInt32 throws on text that is not a non-negative number, so in that case RequestAuth
        // is not started.
        this.port = System.Convert.ToUInt32(p);
        StartCoroutine(RequestAuth());
    }
    protected override IEnumerator CheckBLIC()
    {
        yield return new WaitForSeconds(0.5f);
        Debug.Log("CheckBLIC");
        int retry = 4;
        Debug.Log("CheckBLIC port: " + this.port);
        // PiCheck runs off the main thread so this coroutine keeps running; checkret is written
        // from that other thread.
        Loom.RunAsync(() =>
        {
            checkret = PiCheck(port, retry);
        });
        int count  =0;
        // While checkret reads -3 this waits one second per pass and gives up after 50 passes,
        // about 50 seconds, reporting whatever value checkret then holds.
        while(checkret == -3)
        {
            yield return new WaitForSeconds(1);
            count++;
            if (count >= 50)
            {
                break;
            }
        }
        Debug.Log("PiCheck checkret: " + checkret);
        UnityToNativeMsg("CB_OnCheckIC", checkret, string.Empty);
        // Any nonzero result stops the native side; yield break ends only this coroutine, so
        // RequestAuth still goes on.
        if (checkret != 0)
        {
            PiStop();
            Debug.Log("CheckBLIC Failed PiStop checkret: " + checkret);
            yield break;
        }
        yield return 0;
    }
    protected override IEnumerator RequestAuth()
    {
        yield return StartCoroutine(CheckBLIC());

        string customname = "melvenix";

        // The check result is sent as text; for example, 0 becomes "0".
        string verifyresult = checkret.ToString();

        _CheckTimeoutCo = StartCoroutine(CheckTimeout(10));
        // Waiting for GetToken to finish here is what lets _Token be read below.
        yield return StartCoroutine(PISectionUploadManager.Instance.GetToken(OnGetToken, "YOUR_TOKEN_KEY"));

        string versioncode = Application.version;
        string bundleid = Application.identifier;
        string sdkversion = GetVersion();
        string sdkedition = GetEdition();
        string platform = "android";
        string phoneid = SystemInfo.deviceUniqueIdentifier;
        string timestamp = PISectionUploadManager.GetTimeStamp();

        string url = string.Format("https://pivr.pellaria.com/api/v3/available?timestamp={0}&bundleid={1}&phoneid={2}&token={3}&edition={4}&versioncode={5}&platform={6}&customname={7}&verifyresult={8}", timestamp, bundleid, phoneid, _Token, sdkedition, versioncode, platform, customname, verifyresult);

        ATrace.Log("Request Auth:" + url);

        HttpHelper.Instance.GET(url, OnRspAuth);
    }
}
