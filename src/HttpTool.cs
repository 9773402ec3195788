using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HttpTool : MonoBehaviour
{

    IEnumerator POST(string url, Dictionary<string, string> post)
    {
        WWWForm form = new WWWForm();
        // Each dictionary entry becomes one form field; the result is only logged and there is no
        // callback.
        foreach (KeyValuePair<string, string> post_arg in post)
        {
            form.AddField(post_arg.Key, post_arg.Value);
        }
        WWW www = new WWW(url, form);
        yield return www;
        if (www.error != null)
        {
            Debug.Log("error is :" + www.error);
        }
        else
        {
            Debug.Log("request ok : " + www.text);
        }
    }

    IEnumerator GET(string url, System.Action<string> _callback)
    {
        WWW www = new WWW(url);
        // Yielding the WWW suspends the coroutine until the download finishes.
        yield return www;
        if (www.error != null)
        {
            Debug.Log("error is :" + www.error);
        }
        else
        {
            Debug.Log("request ok : " + www.text);
            // The callback runs only on success; errors are just logged.
            if (_callback != null)
                _callback(www.text);
        }
    }

    public void Get(string _url, System.Action<string> _callback)
    {
        StartCoroutine(GET(_url, _callback));
    }
}
