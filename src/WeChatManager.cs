using UnityEngine;
using WeChat;

/// <summary>
/// Lazily created singleton holding the WeChat sign-in answer. WeChatLogin signs in through the
/// WeChat SDK, then binds the account on the server with HttpManager.RequestUserInfo, which sends
/// these three values; its reply sends WeiXinBindSuccess.
/// </summary>
public class WeChatManager
{
    private static WeChatManager instance;
    public static WeChatManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new WeChatManager();
            }
            return instance;
        }
    }

    public string wxopenId = "";
    public string wxunionid = "";
    public string wx_access_token = "";

    private WeChatManager()
    {
    }

    public void WeChatLogin()
    {
        WeChatSDK.Auth(OnAuthSuccess);
    }

    private void OnAuthSuccess(string openId, string unionId, string accessToken)
    {
        Debug.Log("WeChatLogin openId:" + openId);
        wxopenId = openId;
        wxunionid = unionId;
        wx_access_token = accessToken;
        HttpManager.Instance.RequestUserInfo();
    }
}
