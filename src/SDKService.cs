/*
 * Start creates an empty settings map and starts DelayInit, which waits one frame, sets _HasInit,
 * tells the native side it is ready and starts RequestAuth. RequestAuth waits for the token, whose
 * arrival starts a 10-second timeout, then sends the approval request. The HTTP reply through
 * OnRspAuth and the timeout both end in DoAuth, which stops a pending timeout and reports the
 * result natively as CB_OnAuth. The public setters are message targets for the view's modes and
 * the settings map.
 */
using System;
using System.Collections;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace HardwareInterface.SDK;

/// <summary>
/// Base viewer service: reports ready, asks the server for approval, hands settings and modes to the view.
/// </summary>
public class SDKService : MonoBehaviour
{
    public GameObject _LogoWater;
    public PIPanoView _PanoView;
    public SDKMapConfig _SDKMapConfig;
    public bool _HasInit;
    protected uint port;
    protected int checkret = -3;
    protected string _Token;
    protected Coroutine _CheckTimeoutCo;
    AndroidJavaObject _JavaObject;

    protected virtual void Start()
    {
        _SDKMapConfig = new SDKMapConfig();
        _SDKMapConfig.Init();
        Init();
    }

    protected void Init() => StartCoroutine(DelayInit());

    protected virtual IEnumerator DelayInit()
    {
        yield return 0;
        _HasInit = true;
        Call_UnityIsReady();
        StartCoroutine(RequestAuth());
    }

    protected AndroidJavaObject GetJavaObject() => _JavaObject ??= new AndroidJavaObject("com.hardwareinterface.sdk.SDKBridge");

    protected void UnityToNativeMsg(string name, int code, string msg) => GetJavaObject().Call("UnityToNativeMsg", name, code, msg);

    protected void Call_UnityIsReady() => GetJavaObject().Call("UnityIsReady");

    protected string GetVersion() => "2.1.0";

    /// <summary>
    /// Uses the runtime class, so a subclass sends its own name: LevelService gives
    /// edition=LevelService.
    /// </summary>
    protected string GetEdition() => GetType().Name;

    public void OnGetToken(string token)
    {
        _Token = token;
        // Only the first token starts the timer; a later token just replaces _Token.
        if (_CheckTimeoutCo == null)
        {
            _CheckTimeoutCo = StartCoroutine(CheckTimeout(10));
        }
    }

    protected virtual IEnumerator RequestAuth()
    {
        yield return StartCoroutine(PISectionUploadManager.Instance.GetToken(OnGetToken, "YOUR_TOKEN_KEY"));

        // If no token arrived, _Token is null and formats as empty, giving token=&.
        string url = string.Format("https://pivr.pellaria.com/api/v3/available?timestamp={0}&bundleid={1}&phoneid={2}&token={3}&edition={4}&versioncode={5}&platform=android", PISectionUploadManager.GetTimeStamp(), Application.identifier, SystemInfo.deviceUniqueIdentifier, _Token, GetEdition(), Application.version);

        ATrace.Log("Request Auth:" + url);

        HttpHelper.Instance.GET(url, OnRspAuth);
    }

    /// <summary>No answer is a refusal.</summary>
    public void OnRspAuth(string text) => DoAuth(text == null ? 0 : JObject.Parse(text).Value<int>("result"));

    protected void DoAuth(int result)
    {
        if (_CheckTimeoutCo != null)
        {
            StopCoroutine(_CheckTimeoutCo);
            _CheckTimeoutCo = null;
        }
        UnityToNativeMsg("CB_OnAuth", result, string.Empty);
    }

    protected virtual IEnumerator CheckTimeout(float time)
    {
        yield return new WaitForSeconds(time);
        // Cleared first so that DoAuth finds no timer and does not stop this routine.
        _CheckTimeoutCo = null;
        OnRspAuth(null);
    }

    protected virtual IEnumerator CheckBLIC()
    {
        yield break;
    }

    public virtual void OnSetCheckICPort(string p) => port = Convert.ToUInt32(p);

    public virtual void StartPreview() => GetJavaObject().Call("StartPreview");

    public virtual bool SetMeshMode(string smode)
    {
        // IsDefined on a string matches exact, case-sensitive names only: EPM_VR passes, while
        // NOPE or the number 4 returns false and leaves the view untouched.
        if (!Enum.IsDefined(typeof(PIPanoView.EPANOMESHMODE), smode))
        {
            return false;
        }
        _PanoView.MeshMode = Enum.Parse<PIPanoView.EPANOMESHMODE>(smode);
        return true;
    }

    public virtual void SetPostProcessMode(string mode) => _PanoView.PostProcessMode = mode;

    public virtual void SetTransitionMode(string smode) => _PanoView.TransitionMode = smode;

    /// <summary>
    /// bool.Parse takes true or false in any case; any other text, or the null from a message
    /// without a value, throws.
    /// </summary>
    public void OnFlipXRenderMesh(string v) => _PanoView.FlipX = bool.Parse(v);

    protected string Params2Json(string key, string value) => new JObject { [key] = value }.ToString(Formatting.None);

    public void OnSendGlobalMessage(string json)
    {
        foreach (var p in JObject.Parse(json).Properties())
        {
            // Values are stored as bare text: {"MinFov":75} stores "75", and a later key with the
            // same name overwrites.
            _SDKMapConfig[p.Name] = p.Value.ToString();
        }
    }
}
