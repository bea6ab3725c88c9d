// Stands in for the WeChat open SDK's sign-in (auth request, then the openid/unionid/access token the
// app gets for it). No network: the answer is made once for this device, kept in Engine.DataDir, and
// given on the next frame as the SDK's callback would be.
using System;
using System.IO;
using UnityEngine;

namespace WeChat
{
    public static class WeChatSDK
    {
        public static void Auth(Action<string, string, string> onSuccess)
        {
            string path = Path.Combine(Engine.DataDir, "wechat_auth.txt");
            if (!File.Exists(path))
            {
                Directory.CreateDirectory(Engine.DataDir);
                File.WriteAllLines(path, new[] { "o" + Guid.NewGuid().ToString("N"), "u" + Guid.NewGuid().ToString("N"), Guid.NewGuid().ToString("N") });
            }
            string[] auth = File.ReadAllLines(path);
            Action tick = null;
            tick = () =>
            {
                Engine.FrameUpdate -= tick;
                Debug.Log("[WeChat] signed in as " + auth[0]);
                onSuccess(auth[0], auth[1], auth[2]);
            };
            Engine.FrameUpdate += tick;
        }
    }
}
