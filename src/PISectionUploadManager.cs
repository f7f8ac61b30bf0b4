using System;
using System.Collections;
using Newtonsoft.Json.Linq;

namespace HardwareInterface.SDK;

public class PISectionUploadManager
{
    public static readonly PISectionUploadManager Instance = new PISectionUploadManager();

    public static string GetTimeStamp() => DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();

    /// <summary>
    /// Fetches a token for the key and hands it to onToken; a failed fetch hands nothing on.
    /// </summary>
    public IEnumerator GetToken(Action<string> onToken, string key)
    {
        string text = null;
        yield return HttpHelper.Instance.GET("https://pivr.pellaria.com/api/v3/token?key=" + Uri.EscapeDataString(key), t => text = t);
        if (text != null)
        {
            onToken(JObject.Parse(text).Value<string>("token"));
        }
    }
}
