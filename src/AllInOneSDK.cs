/*
 * Connects Unity code to an Android ad layer. Static load calls go out through the current Unity
 * player activity, and the public On* methods take a string argument and rebroadcast it through
 * SDKEventFramework under the matching AdEvent name. Two static flags record whether ad
 * initialization and a reward-ad preload have been reported. Awake clears both flags, so each new
 * instance of this component resets them.
 */
using UnityEngine;
using System;

public class AllInOneSDK : MonoBehaviour
{
	/// <summary>
	/// Set to true only in OnAdSDKInited, and reset to false in Awake.
	/// </summary>
	public static bool AdSDKInited { get; private set; }

	/// <summary>
	/// Once OnRewardAdPreload sets this, it stays true until Awake runs again; load failures do not
	/// clear it.
	/// </summary>
	public static bool RewardAdPreloaded { get; private set; }

	void Awake ()
	{
		AdSDKInited = false;
		RewardAdPreloaded = false;
	}

	/// <summary>
	/// Cached activity handle, looked up on first use of Java and reused for every later call.
	/// </summary>
	private static AndroidJavaObject _java;

	public static AndroidJavaObject Java { 
		get {
			// The lookup goes through UnityPlayer's static currentActivity field, so Java refers
			// to the activity object itself.
			if (_java == null) {
				AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				_java = jc.GetStatic<AndroidJavaObject> ("currentActivity");
			}
			return _java;
		} 
	}

	/// <summary>
	/// Calls the activity's Java method loadAd with the id; nothing comes back from this call.
	/// </summary>
	public static void LoadAd (string adId)
	{
		Java.Call ("loadAd", adId);
	}

	/// <summary>
	/// Same as LoadAd, but calls the activity's loadRewardAd method.
	/// </summary>
	public static void LoadRewardAd (string adId)
	{
		Java.Call ("loadRewardAd", adId);
	}

	#region events

	public void OnAdSDKInited ()
	{
		Debug.Log ("======aaaaaa:======Unity: OnAdSDKInited ======= ");
		AdSDKInited = true;
		SDKEventFramework.SendEvent (AdEvent.OnAdSDKInited);
	}

	public void OnRewardAdPreload (string adId)
	{
		Debug.Log ("======aaaaaa:======Unity: OnRewardAdPreload: " + adId);
		RewardAdPreloaded = true;
		SDKEventFramework.SendEvent (AdEvent.OnRewardAdPreload, adId);
	}

	public void OnRewardAdStatus (string adId)
	{
		Debug.Log ("======aaaaaa:======Unity: OnRewardAdStatus: " + adId);
		SDKEventFramework.SendEvent (AdEvent.OnRewardAdStatus, adId);
	}

	public void OnRewardAdLoadFailed (string adId)
	{
		Debug.Log ("======aaaaaa:======Unity: OnRewardAdLoadFailed: " + adId);
		SDKEventFramework.SendEvent (AdEvent.OnRewardAdLoadFailed, adId);
	}


	/// <summary>
	/// Only the second ';'-separated field is forwarded, so "x;reward1" sends "reward1". A string
	/// with no ';' throws IndexOutOfRangeException before any event is sent. The next three
	/// handlers work the same way.
	/// </summary>
	public void OnRewardAdStart (string placementId)
	{
		Debug.Log ("======aaaaaa:======Unity: OnRewardAdStart: " + placementId);
		SDKEventFramework.SendEvent (AdEvent.OnRewardAdStart, placementId.Split (';') [1]);
	}

	public void OnRewardAdEnd (string placementId)
	{
		Debug.Log ("======aaaaaa:======Unity: OnRewardAdEnd: " + placementId);
		SDKEventFramework.SendEvent (AdEvent.OnRewardAdEnd, placementId.Split (';') [1]);
	}

	public void OnCloseRewardAd (string placementId)
	{
		Debug.Log ("======aaaaaa:======Unity: OnCloseRewardAd: " + placementId);
		SDKEventFramework.SendEvent (AdEvent.OnCloseRewardAd, placementId.Split (';') [1]);
	}

	public void OnClickRewardAd (string placementId)
	{
		Debug.Log ("======aaaaaa:======Unity: OnClickRewardAd: " + placementId);
		SDKEventFramework.SendEvent (AdEvent.OnClickRewardAd, placementId.Split (';') [1]);
	}

	/// <summary>
	/// From here on, the handlers pass the whole id through unchanged.
	/// </summary>
	public void OnAdLoad (string adId)
	{
		Debug.Log ("======aaaaaa:======Unity: OnAdLoad: " + adId);
		SDKEventFramework.SendEvent (AdEvent.OnAdLoad, adId);
	}

	public void OnAdClick (string adId)
	{
		Debug.Log ("======aaaaaa:======Unity: OnAdClick: " + adId);
		SDKEventFramework.SendEvent (AdEvent.OnAdClick, adId);
	}

	public void OnAdCancel (string adId)
	{
		Debug.Log ("======aaaaaa:======Unity: OnAdCancel: " + adId);
		SDKEventFramework.SendEvent (AdEvent.OnAdCancel, adId);
	}

	public void OnAdPrivacyIconClick (string adId)
	{
		Debug.Log ("======aaaaaa:======Unity: OnAdPrivacyIconClick: " + adId);
		SDKEventFramework.SendEvent (AdEvent.OnAdPrivacyIconClick, adId);
	}

	public void OnAdLoadFail (string adId)
	{
		Debug.Log ("======aaaaaa:======Unity: OnAdLoadFail: " + adId);
		SDKEventFramework.SendEvent (AdEvent.OnAdLoadFail, adId);
	}

	public void OnWrapAdLoad (string adId)
	{
		Debug.Log ("======aaaaaa:======Unity: OnWrapAdLoad: " + adId);
		SDKEventFramework.SendEvent (AdEvent.OnWrapAdLoad, adId);
	}

	public void OnWrapAdClose (string adId)
	{
		Debug.Log ("======aaaaaa:======Unity: OnWrapAdClose: " + adId);
		SDKEventFramework.SendEvent (AdEvent.OnWrapAdClose, adId);
	}

	#endregion
}
