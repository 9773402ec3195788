// The main scene as the Unity player loads it: every object and inspector reference that
// MainTitleUiScript, CaoCaoZhuan (with HttpTool), NumberObjectScript and AllInOneSDK use, named as
// the scripts look them up. Built below an inactive root, so that every field is set before the
// scene becomes active, as in Unity.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class MainScene
{
	/// <summary>
	/// The root below which Node builds; Build sets it to the new Canvas, and a Node call before
	/// any Build throws, as there is no root to search.
	/// </summary>
	static Transform s_root;

	// The object at PATH below the root, made with its parents where they are missing.
	static GameObject Node(string p_path)
	{
		// Walks the path a name at a time, reusing a child of that name (inactive ones included)
		// or else making it. For example, on a bare root Node("BgObject/Bg1") makes BgObject and
		// Bg1, and Node("BgObject/Bg2") then adds only Bg2. Of two children with the same name,
		// the first is used.
		Transform p_parent = s_root;
		foreach (string p_name in p_path.Split('/'))
		{
			Transform p_child = p_parent.FindChild(p_name);
			if (p_child == null)
			{
				p_child = new GameObject(p_name).transform;
				p_child.parent = p_parent;
			}
			p_parent = p_child;
		}
		return p_parent.gameObject;
	}

	/// <summary>
	/// Each call adds another component, even if the object already has one of that type.
	/// </summary>
	static T Add<T>(string p_path) where T : Component { return Node(p_path).AddComponent<T>(); }

	/// <summary>
	/// The Text goes on a child named Text, not on the path itself.
	/// </summary>
	static Text Label(string p_path) { return Add<Text>(p_path + "/Text"); }

	/// <summary>
	/// The Button is put on the path itself and returned; the three Texts sit below it.
	/// </summary>
	static Button MoiveButton(string p_path)
	{
		Label(p_path + "/LoadingObject");
		Label(p_path + "/PlayObject");
		Add<Text>(p_path + "/PlayObject/MoiveCoinText");
		return Add<Button>(p_path);
	}

	// The scene, not yet active; the score server's address goes to CaoCaoZhuan.m_serverUrl.
	public static GameObject Build(string p_serverUrl)
	{
		GameObject p_scene = new GameObject("Canvas");
		// Deactivated before anything is attached, so components added through Node get no Awake
		// or OnEnable until Launch.
		p_scene.SetActive(false);
		s_root = p_scene.transform;
		Application.loadedLevelName = "Main";

		for (int i = 1; i <= 3; i++)
			Node("BgObject/Bg" + i);

		MainTitleUiScript p_title = Add<MainTitleUiScript>("MainTitle");
		p_title.m_buttonPlay = Add<Button>("MainTitle/ButtonPlay");
		Label("MainTitle/ButtonPlay");

		// The top: one role a model, one trail effect an animation.
		GameObject p_tuoluo = Node("Tuoluo");
		// Inactive itself, so Tuoluo and all below it stay inactive after Launch activates the
		// root, until something sets it active.
		p_tuoluo.SetActive(false);
		List<ItemInfo> p_items = Resources.Load<ItemTable>("TableAssets/ItemTable").elements;
		List<GameObject> p_roles = new List<GameObject>();
		foreach (string p_model in p_items.Select(p => p.model_id).Distinct())
		{
			// Instantiate puts the clone at the top of the scene, so an active prefab's scripts
			// get Awake and OnEnable at once, then OnDisable when it is moved under Tuoluo. Items
			// that share a model id share one role: ids a, a, b give roles a and b.
			GameObject p_role = (GameObject)Object.Instantiate(Resources.Load("Prefab/Role/" + p_model));
			p_role.name = p_model;
			p_role.transform.parent = p_tuoluo.transform;
			p_role.AddComponent<AudioSource>();
			p_roles.Add(p_role);
		}
		// Two particle systems, Particle0 and Particle1, for each distinct animation name.
		foreach (string p_animation in p_items.Select(p => p.animation).Distinct())
			for (int i = 0; i < 2; i++)
				Add<ParticleSystem>("Tuoluo/Effect/" + p_animation + "/Particle" + i);

		GameObject p_gameObject = Node("Game");
		// Inactive itself like Tuoluo, so Launch awakes neither CaoCaoZhuan nor HttpTool.
		p_gameObject.SetActive(false);
		CaoCaoZhuan p_game = p_gameObject.AddComponent<CaoCaoZhuan>();
		p_gameObject.AddComponent<HttpTool>();
		p_title.m_Game = p_gameObject;
		p_title.m_tuoluo = p_tuoluo;
		p_game.m_mainTitleObject = p_title.gameObject;
		p_game.m_serverUrl = p_serverUrl;
		p_game.m_roleList = p_roles;
		p_game.m_effectObject = Node("Tuoluo/Effect");
		Node("Game/Mask");

		p_game.m_gameUiObject = Node("Game/GameUi");
		p_game.m_leftUiObject = Node("Game/GameUi/LeftUi");
		p_game.m_totalSpinTitleText = Add<Text>("Game/GameUi/LeftUi/TotalSpinTitle");
		p_game.m_TotalSpinText = Add<Text>("Game/GameUi/LeftUi/TotalSpin");
		p_game.m_coinIcon = Node("Game/GameUi/LeftUi/CoinIcon").transform;
		p_game.m_coinValueText = Add<Text>("Game/GameUi/LeftUi/Coin");
		p_game.m_goldEndObject = Node("Game/GameUi/LeftUi/GoldEnd").transform;
		// All its parents stay at local zero, so its position is also (-300, 600, 0), since a
		// position here is the parents' positions plus the local one.
		p_game.m_goldEndObject.localPosition = new Vector3(-300, 600, 0);
		p_game.m_spinTitleText = Add<Text>("Game/GameUi/SpinTitle");
		p_game.m_spinText = Add<Text>("Game/GameUi/Spin");
		p_game.m_timesCountTitleText = Add<Text>("Game/GameUi/TimesCountTitle");
		p_game.m_timesCountText = Add<Text>("Game/GameUi/TimesCount");
		p_game.m_speedText = Add<Text>("Game/GameUi/Speed");
		p_game.m_speedBar = Add<Image>("Game/GameUi/SpeedBar");
		p_game.m_speedArrow = Node("Game/GameUi/SpeedBar/Arrow").transform;
		p_game.speedSlider = Add<Slider>("Game/GameUi/SliderSpeed");
		p_game.weightSlider = Add<Slider>("Game/GameUi/SliderWeight");
		p_game.qualitySlider = Add<Slider>("Game/GameUi/SliderQuality");
		p_game.m_viewButton = Add<Button>("Game/GameUi/ButtonView");
		p_game.m_shopButton = Add<Button>("Game/GameUi/ButtonShop");
		Label("Game/GameUi/ButtonShop");
		p_game.m_gameMoiveButton = MoiveButton("Game/GameUi/ButtonGameMoive");
		p_game.m_bgDropdown = Add<Dropdown>("Game/GameUi/DropdownBg");
		// Wired in code here, so a change of m_bgDropdown's value, as from Commands.Set, reaches
		// OnValueChangeDropDownBg.
		p_game.m_bgDropdown.onValueChanged.AddListener(delegate { p_game.OnValueChangeDropDownBg(); });
		p_game.m_toggleEffect = Add<Toggle>("Game/GameUi/ToggleEffect");

		NumberObjectScript p_number = Add<NumberObjectScript>("Game/NumberObject");
		p_number.gameObject.AddComponent<TweenScale>().duration = 0.3f;
		for (int i = 0; i < 4; i++)
			Add<Image>("Game/NumberObject/Number" + i);
		p_game.m_gameNumberObject = p_number;

		p_game.m_GreateObject = Node("Game/Greate");
		foreach (string p_name in new[] { "Greate0", "Greate1_1", "Greate1_2", "Greate1_3", "Greate1_4", "Greate2" })
		{
			Add<TweenScale>("Game/Greate/" + p_name);
			Add<TweenAlpha>("Game/Greate/" + p_name);
		}

		p_game.m_viewUiObject = Node("Game/ViewUi");
		p_game.m_viewBackButton = Add<Button>("Game/ViewUi/ButtonViewBack");

		p_game.m_shopUiObject = Node("Game/ShopUi");
		p_game.m_shopTitleText = Add<Text>("Game/ShopUi/ShopTitle");
		p_game.m_shopCoinValueText = Add<Text>("Game/ShopUi/ShopCoin");
		p_game.m_shopBackButton = Add<Button>("Game/ShopUi/ButtonShopBack");
		p_game.m_shopGrid = Node("Game/ShopUi/ShopGrid").transform;
		p_game.m_shopMoiveButton = MoiveButton("Game/ShopUi/ButtonShopMoive");
		p_game.m_shopMoreGameButton = Add<Button>("Game/ShopUi/ButtonMoreGame");
		Label("Game/ShopUi/ButtonMoreGame");
		p_game.m_shopUnlockAllButton = Add<Button>("Game/ShopUi/ButtonUnlockAll");
		Label("Game/ShopUi/ButtonUnlockAll");

		p_game.resultObj = Node("Game/Result");
		p_game.m_accountTitleText = Add<Text>("Game/Result/ScoreTitle");
		p_game.currScoreTxt = Add<Text>("Game/Result/Score");
		p_game.m_accountBestTitleText = Add<Text>("Game/Result/BestTitle");
		p_game.bestScoreTxt = Add<Text>("Game/Result/Best");
		p_game.m_accountTotalTitleText = Add<Text>("Game/Result/TotalTitle");
		p_game.allScoreTxt = Add<Text>("Game/Result/Total");
		p_game.m_accountRankTitleText = Add<Text>("Game/Result/RankTitle");
		p_game.m_accountRankValueText = Add<Text>("Game/Result/Rank");
		p_game.m_resultCollectText = Add<Text>("Game/Result/Collect");
		p_game.m_accountExitButton = Add<Button>("Game/Result/ButtonExit");
		p_game.m_accountButton = Add<Button>("Game/Result/ButtonAgain");
		Label("Game/Result/ButtonAgain");
		p_game.m_accountMoiveButton = MoiveButton("Game/Result/ButtonAccountMoive");

		// m_noticeObject is the Transform of Game/Notice, which carries one TweenAlpha; its Text
		// child gets a second.
		p_game.m_noticeObject = Add<TweenAlpha>("Game/Notice").transform;
		Label("Game/Notice").gameObject.AddComponent<TweenAlpha>();

		p_game.m_audioManager = Node("Game/AudioManager").transform;
		Add<AudioSource>("Game/AudioManager/AudioButtonPress");
		for (int i = 1; i <= 3; i++)
			Add<AudioSource>("Game/AudioManager/AudioGreateObject/" + i);
		p_game.m_roleRunAudio = Add<AudioSource>("Game/AudioManager/AudioRoleRun");

		// Launch finds this object with GameObject.Find, which sees only active objects, so that
		// lookup must come after the root is activated.
		Add<AllInOneSDK>("AllInOneSDK");
		return p_scene;
	}

	// Activates the scene (the title's Awake loads the tables), then sends what Android sends
	// after launch: the ad SDK is ready and a rewarded video is preloaded.
	public static void Launch(GameObject p_scene)
	{
		// Refresh walks the tree depth first in the order children were added, so MainTitle wakes
		// before AllInOneSDK, and nothing under Tuoluo or Game wakes.
		p_scene.SetActive(true);
		GameObject p_sdk = GameObject.Find("AllInOneSDK");
		// Delivered at once to each behaviour on AllInOneSDK that has a method of that name,
		// before any Frame, so no script has had Start yet; the second message carries its string
		// as the one argument.
		p_sdk.SendMessage("OnAdSDKInited");
		p_sdk.SendMessage("OnRewardAdPreload", "16004");
	}
}
