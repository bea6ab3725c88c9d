/*
 * Sends HTTP requests through UnityWebRequest coroutines and reports each outcome to
 * caller-supplied success and error callbacks. Dictionary requests go straight out through
 * Request, while JsonDataRequest puts JsonData requests into one of two lists, and Update tries to
 * start the head of each list every frame. The waiting list shares the isNetWorking flag with
 * Request, so only one of those requests runs at a time; the no-waiting list has its own flag and
 * can run alongside. POST bodies are serialized, RSA-encrypted with publicKey and uploaded raw.
 * The Authorization header is picked by matching the URL against a few named endpoints.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using QFramework;
using LitJson;

/// <summary>
/// Holds one queued JsonData request until Update starts it; JsonDataRequest fills every field from
/// its arguments, and showWaiting decides which queue the entry joins.
/// </summary>
public class HttpJsonDataRequestInfo
{
    public HttpRequestType requestType;
    public string requestURL;
    public UnityAction<string> successResponse;
    /// <summary>
    /// Called with 0 for a network-level failure or 1 for an HTTP error status, then the error
    /// text, the URL as sent (with any GET query appended) and the original data.
    /// </summary>
    public UnityAction<int, string, string, JsonData> errorResponse;
    public JsonData data;
    /// <summary>
    /// Copied to UnityWebRequest.timeout, which counts in seconds.
    /// </summary>
    public int timeOut = 10;
    public bool showWaiting = true;
    /// <summary>
    /// Runs after successResponse with the same response text, and only on success.
    /// </summary>
    public UnityAction<string> callback;
}

public class HttpDriver : MonoBehaviour,IMsgSender
{
    /// <summary>
    /// Set in Awake, so the most recently awakened driver is the one other code reaches.
    /// </summary>
    public static HttpDriver Instance;
    /// <summary>
    /// True while a Request or waiting-queue request is in flight; both paths check it before
    /// starting, so at most one of them runs at once.
    /// </summary>
    private bool isNetWorking = false;
    /// <summary>
    /// Separate busy flag for the no-waiting queue, letting one of its requests overlap with a
    /// Request or waiting-queue request.
    /// </summary>
    private bool isNetWorkingNoWaiting=false;
    //APP_CODE
    private const string APP_CODE = "YOUR_APP_CODE";

    /// <summary>
    /// The waiting-queue entry most recently started; RestartJsonDataRequest puts it back at the
    /// head so that request is sent again.
    /// </summary>
    private HttpJsonDataRequestInfo lastJsonDataRequestInfo = null;
    /// <summary>
    /// Cleared by a network error in _JsonDataRequest, which stops Update from starting further
    /// waiting-queue entries until RestartJsonDataRequest or ClearJsonDataRequestInfoList sets it
    /// again.
    /// </summary>
    private bool isRequestInfoListRuning = true;
    /// <summary>
    /// FIFO queue of requests shown with the waiting overlay; the head stays in the list while it
    /// is in flight and is removed by the coroutine when the response arrives.
    /// </summary>
    private List<HttpJsonDataRequestInfo> jsonDataRequestInfoList;
    private List<HttpJsonDataRequestInfo> jsonDataRequestInfoListNoWaiting;
    //公钥，不能使用通过密钥生成工具生成的文本格式密钥值，因为需要从文本中提取出RSAKeyValue<Module> <Exponent>的内容
    private const string PUB_KEY = "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAir8EkBNaOmV+3ia8RGqKwtn9yMQu5FZXYtuZfIldV/QyeoM+2w7kyoWDl/kbjZVO1xd1Pnyf55GOyDMc70dxgp3tyd1pQogRB0WdvnAK9O+AQntS4JYFB7fo8C5UGqhkjw9DNYwXKWTR5/SMLykWlnXTYGqWDZ59ZE/xVSs6jH/hlbd4Rbb2c/1sM+1q9V1nxKSR6YJFaRTnk1ZAFYmyqDjwtr25gUr3/NFsg2AYWiS04ItnffegwO57APepFs8tMV/ZP+za6KYAsUcVJ+NItM1askvqvM9VQX2h5LyDLZRHbkYrm8/3FvoSKDSZbuH3Morang4CT/CFQ1FYTXshfwIDAQAB";
    //XML文件流的RSA公钥格式
    private const string publicKey = "<RSAKeyValue><Modulus>ir8EkBNaOmV+3ia8RGqKwtn9yMQu5FZXYtuZfIldV/QyeoM+2w7kyoWDl/kbjZVO1xd1Pnyf55GOyDMc70dxgp3tyd1pQogRB0WdvnAK9O+AQntS4JYFB7fo8C5UGqhkjw9DNYwXKWTR5/SMLykWlnXTYGqWDZ59ZE/xVSs6jH/hlbd4Rbb2c/1sM+1q9V1nxKSR6YJFaRTnk1ZAFYmyqDjwtr25gUr3/NFsg2AYWiS04ItnffegwO57APepFs8tMV/ZP+za6KYAsUcVJ+NItM1askvqvM9VQX2h5LyDLZRHbkYrm8/3FvoSKDSZbuH3Morang4CT/CFQ1FYTXshfw==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // The queues exist only from Start onward, so JsonDataRequest relies on Start having run;
        // Unity does not call Update before Start.
        jsonDataRequestInfoList = new List<HttpJsonDataRequestInfo>();
        jsonDataRequestInfoListNoWaiting = new List<HttpJsonDataRequestInfo>();
    }

    /// <summary>
    /// Sends a dictionary request at once, bypassing both queues, and returns false without sending
    /// if a POST has no fields or isNetWorking is set. A true result means only that the coroutine
    /// started; the outcome arrives through the callbacks.
    /// </summary>
    public bool Request(HttpRequestType requestType, string requestURL, UnityAction<string> successResponse, UnityAction<int, string, string, Dictionary<string, string>> errorResponse, Dictionary<string, string> data = null, int timeOut = 10)
    {
        if (requestType == HttpRequestType.Post)
        {
            if (data == null || data.Count == 0)
            {
                Debug.LogError("使用Http的Post方式请求服务器，表单数据不能为空！");
                return false;
            }
        }
        if (isNetWorking)
        {
            Debug.LogError("HTTP引擎正在请求服务器数据！");
            return false;
        }
        StartCoroutine(_Request(requestType, requestURL, successResponse, errorResponse, data, timeOut));
        return true;
    }

    private IEnumerator _Request(HttpRequestType requestType, string requestURL, UnityAction<string> successResponse, UnityAction<int, string, string, Dictionary<string, string>> errorResponse, Dictionary<string, string> data = null, int timeOut = 10)
    {
        // The debug text is built once and reused in the request, response and error logs; the
        // elapsed time is appended after the response.
        string debug = "URL地址：" + requestURL + "\n";
        debug += "数据:" + HttpUtility.GetOriginalDataString(data) + "\n";
        debug += "请求类型：" + requestType.ToString().ToUpper() + "\n";
        Debug.Log("客户端请求：" + debug);
        DateTime debugTime = DateTime.UtcNow;

        UnityWebRequest engine;
        if (requestType == HttpRequestType.Get)
        {
            // For GET the data becomes a query string, added only when the encoded text is
            // non-empty: URL "a/b" with text "x=1" becomes "a/b?x=1".
            string strData = HttpUtility.GetOriginalDataString(data);
            if (strData != "")
            {
                requestURL = requestURL + "?" + strData;
            }

            engine = UnityWebRequest.Get(requestURL);
            engine.useHttpContinue = false;
        }
        else
        {
            // POST header selection by exact string equality: these endpoints and the fixed SMS
            // path get a Basic header with APP_CODE, user_token is sent form-encoded with the same
            // header, and every other URL gets a Bearer header with the player's current token.
            if (requestURL == HttpURLManager.Instance.GetHttpURL("user_find") ||
                requestURL == HttpURLManager.Instance.GetHttpURL("user_register") ||
                requestURL == HttpURLManager.Instance.GetHttpURL("versionInfo") ||
                requestURL == "sms/api/send/verifyCode")
            {
                engine = CreateUnityWebRequestByJson(requestURL, data);
                engine.SetRequestHeader("Content-Type", "application/json");
                engine.SetRequestHeader("Authorization", "Basic " + APP_CODE);
            }else if (requestURL == HttpURLManager.Instance.GetHttpURL("user_token"))
            {
                engine = CreateUnityWebRequestByWWWForm(requestURL, data);
                engine.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
                engine.SetRequestHeader("Authorization", "Basic " + APP_CODE);
            }
            else
            {
                engine = CreateUnityWebRequestByJson(requestURL, data);
                engine.SetRequestHeader("Content-Type", "application/json");
                engine.SetRequestHeader("Authorization", "Bearer " + PlayerInfo.Instance.tokenId);
            }
        }

        engine.timeout = timeOut;

        // Set before the send so any Request or StartJsonDataRequest made while this one waits is
        // refused.
        isNetWorking = true;

        AlertManager.Instance.ShowWaiting();


        yield return engine.SendWebRequest();

        // The overlay is closed and the flag cleared before any callback runs, so a callback can
        // start a new request right away.
        AlertManager.Instance.CloseWaiting();
        isNetWorking = false;
        Debug.Log("服务器返回：" + debug + "\n服务器返回值:" + engine.downloadHandler.text);
        // Milliseconds divided by 1000 gives seconds, e.g. 1500 ms is logged as 1.5.
        debug += "消耗时间：" + (DateTime.UtcNow - debugTime).TotalMilliseconds/1000 + "秒\n";
        // Every network error reports code 0 and broadcasts NetworkTimeOut whatever its text; the
        // two string checks only add a more specific log line.
        if (engine.isNetworkError)
        {
            Debug.LogError("网络错误：" + engine.error + "\n" + debug);
            if(engine.error== "Cannot connect to destination host")
            {
                Debug.LogError("无法连接到网络！请检查网络连接设置！");
            }else if(engine.error== "Request timeout")
            {
                Debug.LogError("网络连接超时！");
            }
            this.SendLogicMsg(QMsgType.NetworkTimeOut);
            errorResponse.Invoke(0, engine.error, requestURL, data);
            engine.Dispose();
            yield break;
        }
        // An HTTP error status reports code 1 with the UnityWebRequest error text; the response
        // body is only logged.
        if (engine.isHttpError)
        {
            debug= "服务器报错（"+ engine.responseCode + "):" + engine.error + "\n"+debug;
            debug += "服务器返回值：" + engine.downloadHandler.text;
            Debug.LogError(debug);
            errorResponse.Invoke(1, engine.error, requestURL, data);
            engine.Dispose();
            yield break;
        }
        string res = engine.downloadHandler.text;
        Debug.Log("请求成功：" + debug + "\n服务器返回值:" + res);
        // The request is disposed before successResponse runs, so the text is read into res first.
        engine.Dispose();
        successResponse.Invoke(res);
    }

    /// <summary>
    /// Builds the form-encoded POST used for user_token: WWWForm URL-encodes the fields, that text
    /// is RSA-encrypted with publicKey, and the ciphertext's UTF-8 bytes become the raw body.
    /// </summary>
    private UnityWebRequest CreateUnityWebRequestByWWWForm(string requestURL, Dictionary<string, string> data)
    {
        WWWForm form = new WWWForm();
        foreach (string key in data.Keys)
        {
            form.AddField(key, data[key]);
        }
        // Decoding form.data back to a string lets the same RSAEncrypt call serve both body
        // formats.
        string dataJSON = System.Text.Encoding.UTF8.GetString(form.data);
        //加密传输采用如下代码
        byte[] postData;
        // If encryption throws, the error is logged and postData is null, so the request is still
        // returned and sent, just without an upload handler.
        try
        {
            string encryptDataJSON = StaticFunction.Instance.RSAEncrypt(dataJSON, publicKey);
            postData = System.Text.Encoding.UTF8.GetBytes(encryptDataJSON);
        }
        catch (Exception e)
        {
            Debug.LogError("数据加密失败：" + e.Message);
            postData = null;
        }
        //多余表单数据转JSON，二进制后以Post方式发送
        //字符转Byte流采用U8编码，也就是不含BOM的UTF8编码
        UnityWebRequest engine = new UnityWebRequest(requestURL, UnityWebRequest.kHttpVerbPOST);
        // No body is attached when the encoded text is exactly "{}" or encryption failed; the
        // caller's headers are still set afterwards.
        if (dataJSON == "{}" || postData == null)
        {
            engine.uploadHandler = null;
        }
        else
        {
            engine.uploadHandler = new UploadHandlerRaw(postData);
        }
        // DownloadHandlerBuffer is what makes downloadHandler.text readable after the send.
        engine.downloadHandler = new DownloadHandlerBuffer();
        engine.useHttpContinue = false;
        return engine;
    }

    /// <summary>
    /// Serializes the dictionary with LitJson, e.g. key "id" with value "7" becomes {"id":"7"},
    /// then encrypts and attaches it as the form builder does; an empty dictionary serializes to
    /// "{}" and is sent with no body.
    /// </summary>
    private UnityWebRequest CreateUnityWebRequestByJson(string requestURL, Dictionary<string, string> data)
    {
        string dataJSON = JsonMapper.ToJson(data);
        //加密传输采用如下代码
        byte[] postData;
        try
        {
            string encryptDataJSON = StaticFunction.Instance.RSAEncrypt(dataJSON, publicKey);
            postData = System.Text.Encoding.UTF8.GetBytes(encryptDataJSON);
        }
        catch (Exception e)
        {
            Debug.LogError("数据加密失败：" + e.Message);
            postData = null;
        }
        //多余表单数据转JSON，二进制后以Post方式发送
        //字符转Byte流采用U8编码，也就是不含BOM的UTF8编码
        UnityWebRequest engine = new UnityWebRequest(requestURL, UnityWebRequest.kHttpVerbPOST);
        if (dataJSON == "{}" || postData == null)
        {
            engine.uploadHandler = null;
        }
        else
        {
            engine.uploadHandler = new UploadHandlerRaw(postData);
        }
        engine.downloadHandler = new DownloadHandlerBuffer();
        engine.useHttpContinue = false;
        return engine;
    }

    /// <summary>
    /// A start refused because its busy flag is set leaves the head in place, so it is retried next
    /// frame; a null head is dropped, one per frame.
    /// </summary>
    private void Update()
    {
        if(jsonDataRequestInfoListNoWaiting.Count > 0)
        {
            HttpJsonDataRequestInfo info = jsonDataRequestInfoListNoWaiting[0];
            if (info == null)
            {
                jsonDataRequestInfoListNoWaiting.RemoveAt(0);
            }
            else
            {
                StartJsonDataRequestNoWaiting(info);
            }
        }

        // Only the waiting queue can be paused; the no-waiting queue keeps draining after network
        // errors.
        if (!isRequestInfoListRuning)
        {
            return;
        }

        if (jsonDataRequestInfoList.Count>0)
        {
            HttpJsonDataRequestInfo info = jsonDataRequestInfoList[0];
            if (info == null)
            {
                jsonDataRequestInfoList.RemoveAt(0);
            }
            else
            {
                StartJsonDataRequest(info);
            }
        }
    }

    /// <summary>
    /// Queues a JsonData request instead of sending it; it starts on a later frame once its queue
    /// is free. With showWaiting false it joins the no-waiting queue, which does not use
    /// isNetWorking or open the overlay.
    /// </summary>
    public void JsonDataRequest(HttpRequestType requestType, string requestURL, UnityAction<string> successResponse, UnityAction<int, string, string, JsonData> errorResponse, JsonData data = null, int timeOut = 10, bool showWaiting = true, UnityAction<string> callback= null)
    {
        HttpJsonDataRequestInfo info = new HttpJsonDataRequestInfo
        {
            requestType = requestType,

            requestURL = requestURL,
            successResponse = successResponse,
            errorResponse = errorResponse,
            data = data,
            timeOut = timeOut,
            showWaiting = showWaiting,
            callback = callback
        };

        if (info.showWaiting)
        {
            jsonDataRequestInfoList.Add(info);
        }
        else
        {
            jsonDataRequestInfoListNoWaiting.Add(info);
        }
    }

    /// <summary>
    /// Replaces the pending waiting-queue list with an empty one and resumes processing; the
    /// no-waiting queue is untouched.
    /// </summary>
    public void ClearJsonDataRequestInfoList()
    {
        isRequestInfoListRuning = true;
        jsonDataRequestInfoList = new List<HttpJsonDataRequestInfo>();
    }

    /// <summary>
    /// Resumes the waiting queue after a network error paused it. The failed entry was already
    /// removed when its response arrived, so inserting lastJsonDataRequestInfo at index 0 makes it
    /// the next request sent.
    /// </summary>
    public void RestartJsonDataRequest()
    {
        isRequestInfoListRuning = true;
        if (lastJsonDataRequestInfo != null)
        {
            jsonDataRequestInfoList.Insert(0,lastJsonDataRequestInfo);
        }
    }

    /// <summary>
    /// Starts the given entry unless isNetWorking is set; Update passes the queue head, which stays
    /// in the list until _JsonDataRequest removes it.
    /// </summary>
    public bool StartJsonDataRequest(HttpJsonDataRequestInfo jsonDataRequestInfo)
    {
        if (isNetWorking)
        {
            return false;
        }
        if (jsonDataRequestInfo.requestType == HttpRequestType.Post)
        {
            // A POST with null data is removed from the head of the queue instead of being
            // retried, so Update moves on to the next entry.
            if(jsonDataRequestInfo.data == null)
            {
                Debug.LogError("使用Http的Post方式请求服务器，表单数据不能为空！");
                jsonDataRequestInfoList.RemoveAt(0);
                return false;
            }
        }
        // Recorded before sending so RestartJsonDataRequest can replay it after a network error.
        lastJsonDataRequestInfo = jsonDataRequestInfo;
        StartCoroutine(_JsonDataRequest(jsonDataRequestInfo.requestType, jsonDataRequestInfo.requestURL, jsonDataRequestInfo.successResponse, jsonDataRequestInfo.errorResponse, jsonDataRequestInfo.data, jsonDataRequestInfo.timeOut, jsonDataRequestInfo.showWaiting, jsonDataRequestInfo.callback));
        return true;
    }

    /// <summary>
    /// Same flow as _Request but for JsonData: the waiting overlay is optional, the head of
    /// jsonDataRequestInfoList is removed when the response arrives, and a network error pauses the
    /// queue.
    /// </summary>
    private IEnumerator _JsonDataRequest(HttpRequestType requestType, string requestURL, UnityAction<string> successResponse, UnityAction<int, string,string, JsonData> errorResponse, JsonData data = null, int timeOut = 10, bool showWaiting = true, UnityAction<string> callback = null)
    {
        string debug = "URL地址：" + requestURL + "\n";
        debug += "数据:" + JsonMapper.ToJson(data) + "\n";
        debug += "请求类型：" + requestType.ToString().ToUpper() + "\n";
        Debug.Log("客户端请求：" + debug);
        DateTime debugTime = DateTime.UtcNow;

        UnityWebRequest engine;
        if (requestType == HttpRequestType.Get)
        {
            string strData = HttpUtility.GetOriginalDataString(data);
            if (strData != "")
            {
                requestURL = requestURL + "?" + strData;
            }

            engine = UnityWebRequest.Get(requestURL);
            engine.useHttpContinue = false;
        }
        else
        {
            // Unlike _Request there is no form-encoded user_token branch here; a JSON request to
            // that URL falls to the Bearer case.
            if (requestURL == HttpURLManager.Instance.GetHttpURL("user_find") ||
                requestURL == HttpURLManager.Instance.GetHttpURL("user_register") ||
                requestURL == HttpURLManager.Instance.GetHttpURL("versionInfo") ||
                requestURL == "sms/api/send/verifyCode")
            {
                engine = CreateUnityWebRequestByJson(requestURL, data);
                engine.SetRequestHeader("Content-Type", "application/json");
                engine.SetRequestHeader("Authorization", "Basic YOUR_JSON_APP_CODE");
            }
            else
            {
                engine = CreateUnityWebRequestByJson(requestURL, data);
                engine.SetRequestHeader("Content-Type", "application/json");
                engine.SetRequestHeader("Authorization", "Bearer " + PlayerInfo.Instance.tokenId);
            }
        }

        engine.timeout = timeOut;

        isNetWorking = true;
        // With showWaiting false the overlay is not opened, though CloseWaiting still runs after
        // the response.
        if (showWaiting)
        {
            AlertManager.Instance.ShowWaiting();
        }


        yield return engine.SendWebRequest();

        AlertManager.Instance.CloseWaiting();
        isNetWorking = false;
        Debug.Log("服务器返回：" + debug +"\n服务器返回值:"+ engine.downloadHandler.text);
        // Removed before the callbacks, on success and on every error, so the queue advances
        // whatever the outcome; a retry needs RestartJsonDataRequest.
        jsonDataRequestInfoList.RemoveAt(0);
        debug += "消耗时间：" + (DateTime.UtcNow - debugTime).TotalMilliseconds/1000 + "秒\n";
        if (engine.isNetworkError)
        {
            // Only network errors pause the queue; HTTP errors just report code 1 and let the next
            // entry run.
            isRequestInfoListRuning = false;
            Debug.LogError("网络错误：" + engine.error + "\n" + debug);
            if (engine.error == "Cannot connect to destination host")
            {
                Debug.LogError("无法连接到网络！请检查网络连接设置！");
            }
            else if (engine.error == "Request timeout")
            {
                Debug.LogError("网络连接超时！");
            }
            this.SendLogicMsg(QMsgType.NetworkTimeOut);
            errorResponse.Invoke(0, engine.error, requestURL, data);
            engine.Dispose();
            yield break;
        }
        if (engine.isHttpError)
        {
            debug = "服务器报错（" + engine.responseCode + "):" + engine.error + "\n" + debug;
            debug += "服务器返回值：" + engine.downloadHandler.text;
            Debug.LogError(debug);
            errorResponse.Invoke(1, engine.error, requestURL, data);
            engine.Dispose();
            yield break;
        }
        string res = engine.downloadHandler.text;
        Debug.Log("请求成功：" + debug + "\n服务器返回值:" + res);
        engine.Dispose();
        successResponse.Invoke(res);
        // callback is optional and follows successResponse; neither runs on an error.
        if (callback != null)
        {
            callback.Invoke(res);
        }
    }

    /// <summary>
    /// JsonData overload of the JSON builder; an empty object or a failed encryption leaves the
    /// request without a body.
    /// </summary>
    private UnityWebRequest CreateUnityWebRequestByJson(string requestURL, JsonData data)
    {
        string dataJSON = JsonMapper.ToJson(data);
        //加密传输采用如下代码
        byte[] postData;
        try
        {
            string encryptDataJSON = StaticFunction.Instance.RSAEncrypt(dataJSON, publicKey);
            postData = System.Text.Encoding.UTF8.GetBytes(encryptDataJSON);
        }
        catch (Exception e)
        {
            Debug.LogError("数据加密失败：" + e.Message);
            postData = null;
        }
        //多余表单数据转JSON，二进制后以Post方式发送
        //字符转Byte流采用U8编码，也就是不含BOM的UTF8编码
        UnityWebRequest engine = new UnityWebRequest(requestURL, UnityWebRequest.kHttpVerbPOST);
        if (dataJSON == "{}" || postData == null)
        {
            engine.uploadHandler = null;
        }
        else
        {
            engine.uploadHandler = new UploadHandlerRaw(postData);
        }
        engine.downloadHandler = new DownloadHandlerBuffer();
        engine.useHttpContinue = false;
        return engine;
    }

    /// <summary>
    /// No-waiting counterpart of StartJsonDataRequest: guarded by its own flag and without setting
    /// lastJsonDataRequestInfo, so RestartJsonDataRequest cannot replay these requests.
    /// </summary>
    public bool StartJsonDataRequestNoWaiting(HttpJsonDataRequestInfo jsonDataRequestInfo)
    {
        if (isNetWorkingNoWaiting)
        {
            return false;
        }
        if (jsonDataRequestInfo.requestType == HttpRequestType.Post)
        {
            if (jsonDataRequestInfo.data == null)
            {
                Debug.LogError("使用Http的Post方式请求服务器，表单数据不能为空！");
                jsonDataRequestInfoListNoWaiting.RemoveAt(0);
                return false;
            }
        }
        StartCoroutine(_JsonDataRequestNoWaiting(jsonDataRequestInfo.requestType, jsonDataRequestInfo.requestURL, jsonDataRequestInfo.successResponse, jsonDataRequestInfo.errorResponse, jsonDataRequestInfo.data, jsonDataRequestInfo.timeOut, jsonDataRequestInfo.showWaiting, jsonDataRequestInfo.callback));
        return true;
    }

    /// <summary>
    /// Mirrors _JsonDataRequest but never shows or closes the overlay, never broadcasts
    /// NetworkTimeOut and never pauses its queue; its showWaiting parameter goes unread.
    /// </summary>
    private IEnumerator _JsonDataRequestNoWaiting(HttpRequestType requestType, string requestURL, UnityAction<string> successResponse, UnityAction<int, string, string, JsonData> errorResponse, JsonData data = null, int timeOut = 10, bool showWaiting = true, UnityAction<string> callback = null)
    {
        string debug = "URL地址：" + requestURL + "\n";
        debug += "数据:" + JsonMapper.ToJson(data) + "\n";
        debug += "请求类型：" + requestType.ToString().ToUpper() + "\n";
        Debug.Log("客户端请求：" + debug);
        DateTime debugTime = DateTime.UtcNow;

        UnityWebRequest engine;
        if (requestType == HttpRequestType.Get)
        {
            string strData = HttpUtility.GetOriginalDataString(data);
            if (strData != "")
            {
                requestURL = requestURL + "?" + strData;
            }

            engine = UnityWebRequest.Get(requestURL);
            engine.useHttpContinue = false;
        }
        else
        {
            if (requestURL == HttpURLManager.Instance.GetHttpURL("user_find") ||
                requestURL == HttpURLManager.Instance.GetHttpURL("user_register") ||
                requestURL == HttpURLManager.Instance.GetHttpURL("versionInfo") ||
                requestURL == "sms/api/send/verifyCode")
            {
                engine = CreateUnityWebRequestByJson(requestURL, data);
                engine.SetRequestHeader("Content-Type", "application/json");
                engine.SetRequestHeader("Authorization", "Basic YOUR_JSON_APP_CODE");
            }
            else
            {
                engine = CreateUnityWebRequestByJson(requestURL, data);
                engine.SetRequestHeader("Content-Type", "application/json");
                engine.SetRequestHeader("Authorization", "Bearer " + PlayerInfo.Instance.tokenId);
            }
        }

        engine.timeout = timeOut;

        isNetWorkingNoWaiting = true;
        
        yield return engine.SendWebRequest();

        isNetWorkingNoWaiting = false;
        Debug.Log("服务器返回：" + debug + "\n服务器返回值:" + engine.downloadHandler.text);
        // The head of the no-waiting list is removed on every outcome, before any callback runs.
        jsonDataRequestInfoListNoWaiting.RemoveAt(0);
        debug += "消耗时间：" + (DateTime.UtcNow - debugTime).TotalMilliseconds/1000 + "秒\n";
        if (engine.isNetworkError)
        {
            Debug.LogError("网络错误：" + engine.error + "\n" + debug);
            if (engine.error == "Cannot connect to destination host")
            {
                Debug.LogError("无法连接到网络！请检查网络连接设置！");
            }
            else if (engine.error == "Request timeout")
            {
                Debug.LogError("网络连接超时！");
            }
            errorResponse.Invoke(0, engine.error, requestURL, data);
            engine.Dispose();
            yield break;
        }
        if (engine.isHttpError)
        {
            debug = "服务器报错（" + engine.responseCode + "):" + engine.error + "\n" + debug;
            debug += "服务器返回值：" + engine.downloadHandler.text;
            Debug.LogError(debug);
            errorResponse.Invoke(1, engine.error, requestURL, data);
            engine.Dispose();
            yield break;
        }
        string res = engine.downloadHandler.text;
        Debug.Log("请求成功：" + debug + "\n服务器返回值:" + res);
        engine.Dispose();
        successResponse.Invoke(res);
        if (callback != null)
        {
            callback.Invoke(res);
        }
    }
}
