// Stand-in for Unity's Android bridge and, behind it, the activity's ad SDK. There is no device:
// UnityPlayer's currentActivity answers loadAd with OnAdLoad and loadRewardAd with OnRewardAdStatus
// (the video watched to its end), sent to the object AllInOneSDK at the start of the next frame, as
// UnityPlayer.UnitySendMessage delivers it. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		static readonly Dictionary<string, string> s_answers = new Dictionary<string, string> { { "loadAd", "OnAdLoad" }, { "loadRewardAd", "OnRewardAdStatus" } };

		public void Call(string methodName, params object[] args)
		{
			string p_answer = s_answers[methodName];
			Engine.Post(() => GameObject.Find("AllInOneSDK")?.SendMessage(p_answer, args[0]));
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }

		// The activity, com.unity3d.player.UnityPlayer's currentActivity.
		public T GetStatic<T>(string fieldName) { return (T)(object)new AndroidJavaObject(); }
	}
}
