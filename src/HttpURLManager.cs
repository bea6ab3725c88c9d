using UnityEngine;
using LitJson;

/// <summary>
/// Lazily created singleton. Builds each server call's URL from its key: the server's address from
/// Resources/Settings/Server, then the key with every '_' as a '/', e.g. user_find gives
/// {url}/user/find/. Callers append path arguments straight after the trailing slash.
/// </summary>
public class HttpURLManager
{
    private static HttpURLManager instance;
    public static HttpURLManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new HttpURLManager();
            }
            return instance;
        }
    }

    private string settingsDir = "Settings/Server";
    private string serverURL;

    private HttpURLManager()
    {
        TextAsset settings = Resources.Load<TextAsset>(settingsDir);
        serverURL = JsonMapper.ToObject(settings.text)["url"].ToString().TrimEnd('/');
    }

    public string GetHttpURL(string key)
    {
        return serverURL + "/" + key.Replace('_', '/') + "/";
    }
}
