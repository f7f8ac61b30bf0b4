/*
 * Requests authorization only after a device ID has been pushed in, and exposes setters that
 * forward display settings as global messages. DelayInit starts RequestAuth before its first yield
 * and marks the service ready one frame later, without waiting for auth. RequestAuth polls once
 * per frame, first for _GVDeviceID and then for _Token. It then sends a GET whose reply goes to
 * OnRspAuth.
 */
using System.Collections;
using HardwareInterface.SDK;
using UnityEngine;

public class GVService : SDKService
{
    string _GVDeviceID;
    protected override IEnumerator DelayInit()
    {
        StartCoroutine(RequestAuth());
        yield return 0;

        _HasInit = true;
        Call_UnityIsReady();
    }

    protected override IEnumerator RequestAuth()
    {
        // If OnSetDeviceID is never called, this loop never ends and no request is sent.
        while (_GVDeviceID.IsNullOrEmpty())
        {
            yield return 0;
        }
        // The token fetch is not awaited; the loop below waits for _Token to become non-empty
        // instead.
        StartCoroutine(PISectionUploadManager.Instance.GetToken(OnGetToken, "YOUR_TOKEN_KEY"));

        string version = Application.version;
        string bundleid = Application.identifier;
        string sdkversion = GetVersion();
        string sdkedition = GetEdition();
        string platform = "android";
        string phoneid = SystemInfo.deviceUniqueIdentifier;
        while (_Token.IsNullOrEmpty())
        {
            yield return 0;
        }

        // The query takes the version, bundle ID, phone ID, token and device ID.
        string url = string.Format("https://renvavan.pellaria.com/api/v1/available?versioncode={0}&bundleid={1}&phoneid={2}&token={3}&deviceid={7}", version, bundleid, phoneid, _Token, sdkedition, sdkversion, platform, _GVDeviceID);

        ATrace.Log("Request Auth:" + url);

        HttpHelper.Instance.GET(url, OnRspAuth);
    }

    protected override IEnumerator CheckTimeout(float time)
    {
        yield return new WaitForSeconds(time);
        // The handle is cleared as the coroutine ends; then, after the wait, DoAuth is called with
        // 0.
        _CheckTimeoutCo = null;
        DoAuth(0);
    }

    public void OnSetDeviceID(string v)
    {
        _GVDeviceID = v;
    }

    /// <summary>
    /// Each setter wraps its value under one key via Params2Json and broadcasts it; keys differ
    /// from method names, e.g. this one sends "MinFov".
    /// </summary>
    public void OnFullModeMax(string v)
    {
        OnSendGlobalMessage(Params2Json("MinFov", v));
    }

    public void OnFullModeBounce(string v)
    {
        OnSendGlobalMessage(Params2Json("MidFov", v));
    }

    public void OnFullModeMidSize(string v)
    {
        OnSendGlobalMessage(Params2Json("MidY", v));
    }

    public void OnNavModeWindow(string v)
    {
        OnSendGlobalMessage(Params2Json("NavModeWindow", v));
    }

    public void OnWideAngleModeBounce(string v)
    {
        OnSendGlobalMessage(Params2Json("WideAngleModeBounce", v));
    }

    public void OnWideAnglePatrolSpeed(string v)
    {
        OnSendGlobalMessage(Params2Json("WideAnglePatrolSpeed", v));
    }

    public void OnWideAngleCut(string v)
    {
        OnSendGlobalMessage(Params2Json("WideAngleCut", v));
    }
}
