/*
 * Plays the game through the full main scene that GameScene builds, using Commands to click,
 * swipe, set controls and wait, then checks texts, active objects, saved PlayerPrefs and static
 * fields of the scripts. Each test makes its GameScene in a using block, so saved settings start
 * empty, and Dispose runs one frame and then destroys the scene. Android SDK callbacks are
 * imitated with SendMessage to the AllInOneSDK object.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Playing the game through the main scene, as the start program builds and runs it.
public class GameTests
{
	[Fact]
	public void LaunchLoadsTheTablesShowsTheTitleAndInitialisesTheStore()
	{
		using GameScene p_scene = new GameScene();
		Assert.Equal("Play", p_scene.Text("MainTitle/ButtonPlay/Text"));
		// After launch, the item table holds three rows, the "result" row of the misc table has
		// parameterA 2, and the store lists only the product shop3.
		Assert.Equal(3, TableManager.GetInstance().itemTable.elements.Count);
		Assert.Equal(2, TableManager.GetInstance().miscTable.GetById("result").parameterA);
		Assert.Equal(new[] { "shop3" }, IAPDemo1.Instance.m_Controller.products.all.Select(p => p.definition.id));
		Assert.False(IAPDemo1.IsExample);
	}

	[Fact]
	public void PlayReadsTheSavesAndOpensTheGameScreen()
	{
		using GameScene p_scene = new GameScene();
		// These saves are made after launch but before Play, so they show that Play reads them
		// itself.
		PlayerPrefs.SetInt(GameTool.SAVE_GOLD, 120);
		PlayerPrefs.SetInt(GameTool.SAVE_BEST, 7);
		PlayerPrefs.SetInt(GameTool.SAVE_BG_ID, 2);
		PlayerPrefs.SetInt(GameTool.SAVE_SPIN_LIST + 2, 1);
		PlayerPrefs.SetInt(GameTool.SAVE_USE_SPIN, 2);
		p_scene.Play();
		Assert.False(p_scene["MainTitle"].activeSelf);
		Assert.True(p_scene["Game/GameUi"].activeInHierarchy);
		Assert.Equal("120", p_scene.Text("Game/GameUi/LeftUi/Coin"));
		// A new game starts with three spins left.
		Assert.Equal("3", p_scene.Text("Game/GameUi/TimesCount"));
		Assert.Equal("Times left", p_scene.Text("Game/GameUi/TimesCountTitle"));
		Assert.Equal(7, MainTitleUiScript.m_bestScore);
		// Top 1 appears in the list, although only SAVE_SPIN_LIST + 2 was saved.
		Assert.Equal(new[] { 1, 2 }, MainTitleUiScript.m_hasSpinsList);
		// The saved background id 2 shows Bg2 and hides Bg1, and the saved top 2 is the one shown.
		Assert.True(p_scene["BgObject/Bg2"].activeSelf);
		Assert.False(p_scene["BgObject/Bg1"].activeSelf);
		Assert.True(p_scene["Tuoluo/Top2"].activeInHierarchy);
		Assert.False(p_scene["Tuoluo/Top1"].activeSelf);
	}

	[Fact]
	public void ASpinScoresItsWholeTurns()
	{
		using GameScene p_scene = new GameScene();
		p_scene.Play();
		// A swipe of 720 uses one of the three spins, shows a Greate marker, turns the top and
		// plays one of its top1_ sounds.
		Commands.Swipe(720);
		Assert.Equal("2", p_scene.Text("Game/GameUi/TimesCount"));
		Assert.True(p_scene["Game/Greate/Greate0"].activeSelf);
		Assert.NotEqual(0f, p_scene["Tuoluo/Top1"].transform.localEulerAngles.z);
		Assert.StartsWith("top1_", p_scene["Tuoluo/Top1"].GetComponent<AudioSource>().clip.name);
		Commands.Wait(1);
		Assert.True(p_scene["Game/NumberObject/Number0"].activeSelf);
		// The score on the result screen is paid as gold and saved both as total spins and as the
		// best score, which both start from zero in a fresh scene.
		p_scene.WaitForResult();
		int p_score = int.Parse(p_scene.Text("Game/Result/Score"));
		Assert.True(p_score > 0);
		Assert.Equal(p_score, MainTitleUiScript.m_gold);
		Assert.Equal(p_score, PlayerPrefs.GetInt(GameTool.SAVE_TOTAL_SPINS));
		Assert.Equal(p_score, PlayerPrefs.GetInt(GameTool.SAVE_BEST));
		Assert.False(p_scene["Game/GameUi"].activeSelf);
	}

	[Fact]
	public void TheResultShowsTheRankTheServerComputes()
	{
		using GameScene p_scene = new GameScene();
		using GameServer.ScoreServer p_server = new GameServer.ScoreServer();
		using System.Net.Http.HttpClient p_client = new System.Net.Http.HttpClient();
		// On a private server, one stored score of 100000 and one of 0 bracket the player's score,
		// which the spin test shows is above zero.
		p_client.GetStringAsync(p_server.Url + "/zjtlOperate/insertex?role_id=high&circle=100000&ip=1").Wait();
		p_client.GetStringAsync(p_server.Url + "/zjtlOperate/insertex?role_id=low&circle=0&ip=1").Wait();
		// The game is pointed at this server so that scores left on the shared GameScene.Server do
		// not change the rank.
		p_scene.Game.m_serverUrl = p_server.Url;
		p_scene.Play();
		Commands.Swipe(720);
		p_scene.WaitForResult();
		Assert.Equal("2", p_scene.Text("Game/Result/Rank"));
	}

	[Fact]
	public void PlayAgainFliesCoinsAndExitReturnsToTheTitle()
	{
		using GameScene p_scene = new GameScene();
		p_scene.Play();
		Commands.Swipe(720);
		p_scene.WaitForResult();
		// Play again resets the count to three spins and sends flying coin objects into LeftUi,
		// which are all gone two seconds later.
		Assert.True(Commands.Click("ButtonAgain"));
		Assert.True(p_scene["Game/GameUi"].activeSelf);
		Assert.False(p_scene["Game/Result"].activeSelf);
		Assert.Equal("3", p_scene.Text("Game/GameUi/TimesCount"));
		Assert.True(p_scene.Children("Game/GameUi/LeftUi", "GoldResultObject(Clone)") > 0);
		Commands.Wait(2);
		Assert.Equal(0, p_scene.Children("Game/GameUi/LeftUi", "GoldResultObject(Clone)"));
		Commands.Swipe(720);
		p_scene.WaitForResult();
		Assert.True(Commands.Click("ButtonExit"));
		Assert.True(p_scene["MainTitle"].activeSelf);
		Assert.False(p_scene["Game"].activeSelf);
		p_scene.Play();
		Commands.Swipe(720);
		p_scene.WaitForResult();
		int p_score = int.Parse(p_scene.Text("Game/Result/Score"));
		Assert.True(Commands.Click("ButtonAgain"));
		// The coin count is p_score / 8 + 3 with integer division: a score of 20 gives 20 / 8 = 2,
		// plus 3, so five coins.
		Assert.Equal(p_score / 8 + 3, p_scene.Children("Game/GameUi/LeftUi", "GoldResultObject(Clone)"));
	}

	[Fact]
	public void ARewardedVideoPaysOnceItsAnswerComes()
	{
		using GameScene p_scene = new GameScene(false);
		p_scene.Root.SetActive(true);
		p_scene.Play();
		Assert.True(p_scene["Game/GameUi/ButtonGameMoive/LoadingObject"].activeSelf);
		Commands.Click("ButtonGameMoive");
		Commands.Wait(0.1f);
		// Before any preload is reported, the video button pays nothing.
		Assert.Equal(0, MainTitleUiScript.m_gold);

		// The preload of slot 16004 also turns on the play marker of the video button on the
		// result screen.
		GameObject.Find("AllInOneSDK").SendMessage("OnRewardAdPreload", "16004");
		Assert.True(p_scene["Game/Result/ButtonAccountMoive/PlayObject"].activeSelf);
		Button p_button = p_scene["Game/GameUi/ButtonGameMoive"].GetComponent<Button>();
		// Two clicks in the same frame pay only once: 50 gold after the next frame, and still 50
		// after another 0.1 s.
		p_button.onClick.Invoke();
		p_button.onClick.Invoke();
		Assert.Equal(0, MainTitleUiScript.m_gold);
		Engine.Frame();
		Assert.Equal(50, MainTitleUiScript.m_gold);
		Assert.Equal("Reward received", p_scene.Text("Game/Notice/Text"));
		Commands.Wait(0.1f);
		Assert.Equal(50, MainTitleUiScript.m_gold);

		// The load failure of the same slot is followed by a second payment of 50 gold.
		GameObject.Find("AllInOneSDK").SendMessage("OnRewardAdLoadFailed", "16004");
		Engine.Frame();
		Assert.Equal(100, MainTitleUiScript.m_gold);
	}

	[Fact]
	public void AVideoPreloadedBeforePlayOpensTheVideoButtons()
	{
		using GameScene p_scene = new GameScene();
		p_scene.Play();
		Assert.True(p_scene["Game/GameUi/ButtonGameMoive/PlayObject"].activeSelf);
		Assert.False(p_scene["Game/ShopUi/ButtonShopMoive/LoadingObject"].activeSelf);
	}

	[Fact]
	public void EachAndroidCallbackRaisesItsEvent()
	{
		using GameScene p_scene = new GameScene();
		System.Collections.Generic.List<string> p_got = new System.Collections.Generic.List<string>();
		// The split events are sent as "slot;" plus their name and must hand on only the name,
		// while the plain events hand on the whole text.
		string[] p_split = { "OnRewardAdStart", "OnRewardAdEnd", "OnCloseRewardAd", "OnClickRewardAd" };
		string[] p_plain = { "OnRewardAdPreload", "OnRewardAdStatus", "OnRewardAdLoadFailed", "OnAdClick", "OnAdCancel", "OnAdPrivacyIconClick", "OnAdLoadFail", "OnWrapAdLoad", "OnWrapAdClose" };
		System.Action<object> p_handler = p => p_got.Add((string)p);
		foreach (string p_event in p_split.Concat(p_plain).Append("OnAdLoad"))
			SDKEventFramework.RegisterEvent(p_event, p_handler);
		GameObject p_sdk = GameObject.Find("AllInOneSDK");
		foreach (string p_event in p_split)
			p_sdk.SendMessage(p_event, "slot;" + p_event);
		foreach (string p_event in p_plain)
			p_sdk.SendMessage(p_event, p_event);
		// LoadAd raises OnAdLoad with its slot id, so "16002" is the last value expected.
		AllInOneSDK.LoadAd("16002");
		Engine.Frame();
		foreach (string p_event in p_split.Concat(p_plain).Append("OnAdLoad"))
			SDKEventFramework.UnregisterEvent(p_event, p_handler);
		Assert.Equal(p_split.Concat(p_plain).Append("16002"), p_got);
		// The OnRewardAdPreload message sent above leaves RewardAdPreloaded set.
		Assert.True(AllInOneSDK.RewardAdPreloaded);
	}

	[Fact]
	public void ViewModeHidesTheGameUiAndADragTurnsTheTop()
	{
		using GameScene p_scene = new GameScene();
		p_scene.Play();
		Assert.True(Commands.Click("ButtonView"));
		Assert.False(p_scene["Game/GameUi"].activeSelf);
		// In view mode, a drag turns the top about its y axis without spinning it about z and
		// without using up a spin.
		Commands.Swipe(90);
		Assert.NotEqual(0f, p_scene["Tuoluo/Top1"].transform.localEulerAngles.y);
		Assert.Equal(0f, p_scene["Tuoluo/Top1"].transform.localEulerAngles.z);
		Assert.Equal("3", p_scene.Text("Game/GameUi/TimesCount"));
		Assert.True(Commands.Click("ButtonViewBack"));
		Assert.True(p_scene["Game/GameUi"].activeSelf);
		Assert.False(p_scene["Game/ViewUi"].activeSelf);
	}

	[Fact]
	public void TheBackgroundDropdownShowsAndSavesItsBackground()
	{
		using GameScene p_scene = new GameScene();
		p_scene.Play();
		// Dropdown index 2 shows Bg3 and saves id 3, so each id is one more than its index.
		Assert.True(Commands.Set("DropdownBg", "2"));
		Assert.True(p_scene["BgObject/Bg3"].activeSelf);
		Assert.False(p_scene["BgObject/Bg1"].activeSelf || p_scene["BgObject/Bg2"].activeSelf);
		Assert.Equal(3, PlayerPrefs.GetInt(GameTool.SAVE_BG_ID));
	}

	[Fact]
	public void TheTrailEffectShowsOnlyWhileItsToggleIsOn()
	{
		using GameScene p_scene = new GameScene();
		p_scene.Play();
		// This spin leaves the first trail effect on; turning the toggle off hides it within 0.5 s
		// while the top keeps a non-zero speed.
		Commands.Swipe(360, 60);
		Assert.True(p_scene["Tuoluo/Effect/Trail1"].activeSelf);
		Assert.True(Commands.Set("ToggleEffect", "false"));
		Commands.Wait(0.5f);
		Assert.False(p_scene["Tuoluo/Effect/Trail1"].activeSelf);
		Assert.NotEqual("0", p_scene.Text("Game/GameUi/Speed"));
	}
}
