/*
 * A static event bus that maps event-name strings to lists of callbacks taking one object
 * argument. SendEvent calls the handlers for a name in the order they were registered. During that
 * call, it removes any handler whose target is a destroyed Unity object. AdEvent provides the name
 * constants that AllInOneSDK sends.
 */
using System;
using System.Collections.Generic;

public class SDKEventFramework
{
    /// <summary>
    /// Duplicates are not checked, so a callback registered twice runs twice per send.
    /// </summary>
    static Dictionary<string, List<Action<object>>> eventDic = new Dictionary<string, List<Action<object>>>();

    public static void RegisterEvent(string eventName, Action<object> callBack)
    {
        List<Action<object>> actions;
        if (eventDic.TryGetValue(eventName, out actions))
        {
            actions.Add(callBack);
        }
        else
        {
            actions = new List<Action<object>>();
            actions.Add(callBack);
            eventDic[eventName] = actions;
        }
    }

    /// <summary>
    /// List.Remove deletes only the first matching delegate. An unknown event name is ignored.
    /// </summary>
    public static void UnregisterEvent(string eventName, Action<object> eventHandle)
    {
        List<Action<object>> actions;
        if (eventDic.TryGetValue(eventName, out actions))
        {
            actions.Remove(eventHandle);
        }
    }

    /// <summary>
    /// If nothing is registered for the name, the call does nothing. The loop reads Count on each
    /// pass, so handlers added during dispatch also run in the same send.
    /// </summary>
    public static void SendEvent(string eventName, object param = null)
    {
        List<Action<object>> actions;
        if (eventDic.TryGetValue(eventName, out actions))
        {
            for (int i = 0; i < actions.Count; i++)
            {
                // A destroyed Unity object's ToString returns "null", so handlers on dead
                // components are pruned here; a static handler has a null Target and is kept.
                if (actions[i].Target != null && actions[i].Target.ToString().Equals("null"))
                {
                    UnregisterEvent(eventName, actions[i]);
                    // The removal shifts the next handler into index i, so stepping back keeps it
                    // from being skipped.
                    i--;
                    continue;
                }
                actions[i].Invoke(param);
            }
        }
    }
}

/// <summary>
/// Each constant's value equals its name, and these strings are the keys used with RegisterEvent
/// and SendEvent.
/// </summary>
public class AdEvent
{
    public const string OnAdSDKInited = "OnAdSDKInited";
    public const string OnRewardAdPreload = "OnRewardAdPreload";
    public const string OnRewardAdStatus = "OnRewardAdStatus";
    public const string OnRewardAdStart = "OnRewardAdStart";
    public const string OnRewardAdEnd = "OnRewardAdEnd";
    public const string OnCloseRewardAd = "OnCloseRewardAd";
    public const string OnClickRewardAd = "OnClickRewardAd";
    public const string OnRewardAdLoadFailed = "OnRewardAdLoadFailed";
    public const string OnAdLoad = "OnAdLoad";
    public const string OnAdClick = "OnAdClick";
    public const string OnAdCancel = "OnAdCancel";
    public const string OnAdPrivacyIconClick = "OnAdPrivacyIconClick";
    public const string OnAdLoadFail = "OnAdLoadFail";
    public const string OnWrapAdLoad = "OnWrapAdLoad";
    public const string OnWrapAdClose = "OnWrapAdClose";
}
