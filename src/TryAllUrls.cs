/*
 * Requests the URLs one after another through coroutines on the given MonoBehaviour, starting the
 * next only after the previous one reports an error. The first error-free response goes to the
 * success handler and ends the chain. If all of them fail, the failure handler gets every failed
 * request in the order tried. Connect resets that state before starting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public delegate void OneSuccessedHandler(WWW www);
public delegate void AllFailedHandler(List<WWW> failedList);

public class TryAllUrls
{
    public TryAllUrls(MonoBehaviour obj, string[] urls, WWWForm form, OneSuccessedHandler successHandler, AllFailedHandler failedHandler)
    {
        mObj = obj;
        mUrls = urls;
        mForm = form;
        mSuccess = successHandler;
        mFailed = failedHandler;
        mList = new List<WWW>();
        mUrlIndex = -1;
    }

    public void Connect()
    {
        mUrlIndex = -1;
        mList = new List<WWW>();
        SubConnect(null);
    }

    private void SubConnect(WWW www)
    {
        // The index starts at -1, so the first call reaches 0; an empty URL array calls the
        // failure handler at once with an empty list.
        mUrlIndex++;
        if (0 <= mUrlIndex && mUrlIndex < mUrls.Length)
        {
            mObj.StartCoroutine(Coroutine(mUrls[mUrlIndex]));
        }
        else
        {
            mFailed(mList);
        }
    }

    private IEnumerator Coroutine(string url)
    {
        WWW www;
        if (mForm == null)
        {
            www = new WWW(url);
        }
        else
        {
            www = new WWW(url, mForm); // POST
        }

        yield return www; 

        if (www.error == null)
        {
            mSuccess(www);
        }
        else
        {
            mList.Add(www);
            SubConnect(www);
        }
    }

    MonoBehaviour mObj;
    string[] mUrls;
    WWWForm mForm;
    OneSuccessedHandler mSuccess;
    AllFailedHandler mFailed;
    List<WWW> mList;
    int mUrlIndex;
}
