/*
 * Runs one JSON POST per Request using HttpWebRequest's asynchronous Begin/End calls, and reports
 * the outcome on Unity's main thread. Create builds a GameObject that carries the component and
 * stores the url, body, callback and timeout. Request resets the flags and starts the chain
 * StartAsyncRequest, GetRequestStreamCallback, OnRequestServerResponse, OnResponseReceived. Those
 * callbacks can run off the main thread, so they only set fields and flags. Update polls the flags
 * each frame and invokes the success callback, the timeout handler or the connect-failed handler.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using UnityEngine;

public class ClientAsyncHttp : MonoBehaviour
{
    /// <summary>
    /// Invoked from Update when a callback caught a WebException before any timeout was flagged;
    /// the request is then aborted.
    /// </summary>
    public Action OnConnectFailed;
    /// <summary>
    /// Invoked from Update at most once per Request, when the wait exceeds _timeOut; the request is
    /// aborted right after.
    /// </summary>
    public Action OnRequestTimeOut;

    private Action<string> _onResponseSucceed;
    private HttpWebRequest _webRequest;

    [SerializeField]
    private string _requestBody;
    [SerializeField]
    private string _responseString;

    [SerializeField]
    private string _dstUrl;
    [SerializeField]
    private float _requestTimer;
    [SerializeField]
    private float _timeOut;
    [SerializeField]
    private bool _isResponseTriggered;
    [SerializeField]
    private bool _isTimeOutTriggered;
    [SerializeField]
    private bool _isWaitingResponse;
    /// <summary>
    /// Set by the async callbacks and cleared by Update; unlike the other flags it is not
    /// serialized.
    /// </summary>
    private bool _isConnectFailedTriggered;


    public static ClientAsyncHttp Create(string url, string body, Action<string> callback, float? timeOut = null)
    {
        // A null timeOut falls back to 30 seconds.
        float time = timeOut.HasValue ? timeOut.Value : 30f;
        string name = string.Format("request_{0}", url);

        // The GameObject is named after the url and created with the component already attached,
        // so GetComponent returns that instance.
        var obj = new GameObject(name, new Type[] { typeof(ClientAsyncHttp) }).GetComponent<ClientAsyncHttp>();

        obj._dstUrl = url;
        obj._onResponseSucceed = callback;
        obj._requestBody = body;
        obj._timeOut = time;

        return obj;
    }

    public void Request(string requestString = null)
    {
        _isConnectFailedTriggered = false;
        _isResponseTriggered = false;
        _isTimeOutTriggered = false;
        _isWaitingResponse = true;
        // Start time in real seconds; both the timeout check and the elapsed-milliseconds log
        // measure from here.
        _requestTimer = Time.realtimeSinceStartup;

        // A null or empty argument keeps the body set by Create or by an earlier Request.
        if (!string.IsNullOrEmpty(requestString))
            _requestBody = requestString;

        StartAsyncRequest(new Uri(_dstUrl));
        Debug.LogFormat("[request]:{0}, [post]:{1} at:{2}s, time out:{3}s", _requestBody, _dstUrl, _requestTimer, _timeOut);
    }

    void Update()
    {
        if (_isResponseTriggered)
        {
            // Runs on the main thread, so the callback may touch Unity objects.
            if (_onResponseSucceed != null)
                _onResponseSucceed(_responseString);

            // Converts seconds to whole milliseconds by truncation: a response 0.2504 s after the
            // start logs 250ms.
            int timeCost = (int)((Time.realtimeSinceStartup - _requestTimer) * 1000);
            Debug.LogFormat("[response]:{0}, <color=white>elapsed:{1}ms</color>", _dstUrl, timeCost);

            _isResponseTriggered = false;
            // Clearing the waiting flag keeps the timeout branch below from firing for this
            // request.
            _isWaitingResponse = false;
        }

        // Fires once per Request: with a start of 10.0 and a timeout of 30, the first frame after
        // 40.0 flags the timeout, and the flag blocks repeats until the next Request.
        if (CheckTimeOut() && _isWaitingResponse && !_isTimeOutTriggered)
        {
            _isTimeOutTriggered = true;

            if (OnRequestTimeOut != null)
                OnRequestTimeOut();

            // Aborting makes pending End calls throw, but because _isTimeOutTriggered is already
            // set, those exceptions do not also raise OnConnectFailed.
            _webRequest.Abort();
            Debug.LogFormat("<color=yellow>[request]:{0} TIME OUT</color>", _dstUrl);
        }

        if (_isConnectFailedTriggered)
        {
            _isConnectFailedTriggered = false;

            if (OnConnectFailed != null)
                OnConnectFailed();

            _webRequest.Abort();
            Debug.LogFormat("<color=yellow>[request]:{0} CONNECT FAILED</color>", _dstUrl);
        }
    }

    bool CheckTimeOut()
    {
        // The comparison is strictly greater, so exactly _timeOut seconds does not count as a
        // timeout yet.
        return Time.realtimeSinceStartup - _requestTimer > _timeOut;
    }

    void StartAsyncRequest(Uri uri)
    {
        _webRequest = (HttpWebRequest)WebRequest.Create(uri);

        _webRequest.ProtocolVersion = HttpVersion.Version11;
        _webRequest.AutomaticDecompression = DecompressionMethods.None;

        _webRequest.Method = "POST";
        _webRequest.ContentType = "application/json;charset=UTF-8";
        _webRequest.KeepAlive = false;
        _webRequest.Proxy = null;
        _webRequest.AllowWriteStreamBuffering = false;

        // The request is passed as state, so the callback reads it from AsyncState rather than
        // from the field.
        _webRequest.BeginGetRequestStream(new AsyncCallback(GetRequestStreamCallback), _webRequest);
    }

    void GetRequestStreamCallback(IAsyncResult ar)
    {
        var request = (HttpWebRequest)ar.AsyncState;

        try
        {
            var stream = request.EndGetRequestStream(ar);
            // The body is encoded as UTF-8, matching the charset declared in ContentType.
            byte[] data = Encoding.UTF8.GetBytes(_requestBody);

            stream.Write(data, 0, data.Length);
            stream.Close();

            // Chains the next asynchronous step, whose callback handles the response.
            request.BeginGetResponse(new AsyncCallback(OnRequestServerResponse), request);
        }
        catch (Exception ex)
        {
            // Only an exception of exactly type WebException, not a subclass, counts as a connect
            // failure, and only while no timeout was flagged.
            if (ex.GetType() == typeof(WebException) && !_isTimeOutTriggered)
                _isConnectFailedTriggered = true;

            Debug.LogFormat("GetRequestStreamCallback Failed! {0}", ex);
        }
    }

    void OnRequestServerResponse(IAsyncResult ar)
    {
        try
        {
            var request = (HttpWebRequest)ar.AsyncState;
            var response = (HttpWebResponse)request.EndGetResponse(ar);

            OnResponseReceived(response, request);
        }
        catch (Exception ex)
        {
            if (ex.GetType() == typeof(WebException) && !_isTimeOutTriggered)
                _isConnectFailedTriggered = true;

            Debug.LogFormat("OnRequestServerResponse Failed! {0}", ex);
        }
    }

    void OnResponseReceived(HttpWebResponse response, HttpWebRequest request)
    {
        // Only a 200 status stores the body and flags success.
        if (response.StatusCode == HttpStatusCode.OK)
        {
            var stream = response.GetResponseStream();
            var reader = new StreamReader(stream, Encoding.UTF8);

            _responseString = reader.ReadToEnd();

            stream.Close();
            reader.Close();
            response.Close();

            // Set only after _responseString is assigned and the streams are closed, for Update to
            // pick up.
            _isResponseTriggered = true;
        }
        else
        {
            // Any other status is only logged and sets no flag, so _isWaitingResponse stays true
            // and Update's timeout branch fires later.
            Debug.LogFormat("<color=yellow>接收请求失败，状态{0}</color>", response.StatusCode);
            response.Close();
        }
    }
}
