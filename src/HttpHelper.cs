using System;
using System.Collections;
using System.Net.Http;
using UnityEngine;

namespace HardwareInterface.SDK;

/// <summary>
/// Sends GET requests without holding up the frames and calls back inside them, with the body or null.
/// </summary>
public class HttpHelper : MonoBehaviour
{
    static readonly HttpClient Client = new HttpClient();
    static HttpHelper _Instance;

    /// <summary>When set, takes the place of each URL's scheme, host and port.</summary>
    public static string ServerAddress;

    public static HttpHelper Instance => _Instance ??= new GameObject("HttpHelper").AddComponent<HttpHelper>();

    public Coroutine GET(string url, Action<string> callback) => StartCoroutine(DoGET(url, callback));

    IEnumerator DoGET(string url, Action<string> callback)
    {
        if (!ServerAddress.IsNullOrEmpty())
        {
            url = ServerAddress + new Uri(url).PathAndQuery;
        }
        var request = Client.GetStringAsync(url);
        while (!request.IsCompleted)
        {
            yield return null;
        }
        callback(request.IsCompletedSuccessfully ? request.Result : null);
    }
}
