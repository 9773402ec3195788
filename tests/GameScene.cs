using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The main scene as the start program builds it, on a fresh app: saved settings and the store
// start empty. Launch sends what Android sends after launch; Play clicks the title's button.
public class GameScene : IDisposable
{
	public static readonly ScoreServer Server = new ScoreServer();
	public readonly GameObject Root;

	public GameScene(bool p_launch = true)
	{
		PlayerPrefs.DeleteAll();
		IAPDemo1.Instance = null;
		if (GameObject.Find("UnityIAP") != null)
			Object.Destroy(GameObject.Find("UnityIAP"));
		Root = MainScene.Build(Server.Url);
		if (p_launch)
			MainScene.Launch(Root);
	}

	public CaoCaoZhuan Game { get { return Root.transform.FindChild("Game").GetComponent<CaoCaoZhuan>(); } }

	public GameObject this[string p_path] { get { return Root.transform.FindChild(p_path).gameObject; } }

	public string Text(string p_path) { return this[p_path].GetComponent<UnityEngine.UI.Text>().text; }

	public void Play() { Assert.True(Commands.Click("ButtonPlay")); }

	// Frames until the result screen shows.
	public void WaitForResult()
	{
		for (int i = 0; i < 2000 && !this["Game/Result"].activeSelf; i++)
			Engine.Frame();
		Assert.True(this["Game/Result"].activeSelf);
	}

	public int Children(string p_path, string p_name)
	{
		Transform p_parent = this[p_path].transform;
		return Enumerable.Range(0, p_parent.childCount).Count(i => p_parent.GetChild(i).name == p_name);
	}

	public void Dispose()
	{
		Engine.Frame();
		Object.Destroy(Root);
	}
}
