/*
 * Tests for the shop screen. Each test builds a GameScene, seeds saved values through PlayerPrefs
 * before Play, then drives the interface with Commands clicks and swipes. It checks the result
 * through scene object paths, saved values and the in-app store test hooks. The gold, ownership
 * and receipt checks all read state that Play loads, so any seeding has to happen before Play.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The shop, opened from the game screen of the main scene.
public class ShopTests
{
	/// <summary>
	/// Gold is saved before Play so that the scene starts with that amount. The assertion fails the
	/// test at once if the shop button cannot be clicked.
	/// </summary>
	static GameScene OpenShop(int p_gold)
	{
		GameScene p_scene = new GameScene();
		PlayerPrefs.SetInt(GameTool.SAVE_GOLD, p_gold);
		p_scene.Play();
		Assert.True(Commands.Click("ButtonShop"));
		return p_scene;
	}

	/// <summary>
	/// Ownership is read from which of the two buttons is active. The NotEqual check requires
	/// exactly one of them to show.
	/// </summary>
	static bool Owned(GameScene p_scene, int p_id)
	{
		bool p_select = p_scene["Game/ShopUi/ShopGrid/" + p_id + "/ButtonSelect"].activeSelf;
		Assert.NotEqual(p_select, p_scene["Game/ShopUi/ShopGrid/" + p_id + "/ButtonBuy"].activeSelf);
		return p_select;
	}

	[Fact]
	public void TheShopListsEveryTopAndGoesBack()
	{
		using GameScene p_scene = OpenShop(100);
		// The test expects the spinning top in the scene to be hidden while the shop is open.
		Assert.False(p_scene["Tuoluo/Top1"].activeSelf);
		Assert.Equal(3, p_scene["Game/ShopUi/ShopGrid"].transform.childCount);
		Assert.True(Owned(p_scene, 1));
		Assert.False(Owned(p_scene, 2));
		// With 100 gold, top 2 shows its price of 1.5K in red. Top 3 is priced in dollars, and its
		// price text stays white.
		Assert.Equal("1.5K", p_scene.Text("Game/ShopUi/ShopGrid/2/ButtonBuy/Text"));
		Assert.Equal(Color.red, p_scene["Game/ShopUi/ShopGrid/2/ButtonBuy/Text"].GetComponent<Text>().color);
		Assert.Equal(Color.white, p_scene["Game/ShopUi/ShopGrid/3/ButtonBuy/Text"].GetComponent<Text>().color);
		Assert.True(p_scene["Game/ShopUi/ShopGrid/2/ButtonBuy/IconGold"].activeSelf);
		Assert.True(p_scene["Game/ShopUi/ShopGrid/3/ButtonBuy/IconDollar"].activeSelf);
		Assert.False(p_scene["Game/ShopUi/ShopGrid/3/ButtonBuy/IconGold"].activeSelf);
		Assert.Equal(0.8f, p_scene["Game/ShopUi/ShopGrid/2/SliderSpeed"].GetComponent<Slider>().value);
		Assert.Equal("Top2", p_scene["Game/ShopUi/ShopGrid/2/Camera"].transform.GetChild(0).name.Replace("(Clone)", ""));
		Assert.True(Commands.Click("ButtonShopBack"));
		Assert.True(p_scene["Game/GameUi"].activeSelf);
		Assert.True(p_scene["Tuoluo/Top1"].activeSelf);
	}

	[Fact]
	public void BuyingWithGoldNeedsEnoughAndTakesIt()
	{
		using GameScene p_scene = OpenShop(1000);
		// 1000 gold is below the 1500 price. After AddGold(1000) there is 2000 gold, so a
		// successful purchase leaves 2000 − 1500 = 500, as the asserts on saved gold and ShopCoin
		// expect.
		Assert.True(Commands.Click("ShopGrid/2/ButtonBuy"));
		Assert.Equal("Not enough gold", p_scene.Text("Game/Notice/Text"));
		Assert.False(Owned(p_scene, 2));
		MainTitleUiScript.AddGold(1000);
		Assert.True(Commands.Click("ShopGrid/2/ButtonBuy"));
		Assert.True(Owned(p_scene, 2));
		Assert.Equal("Unlocked", p_scene.Text("Game/Notice/Text"));
		Assert.Equal(500, PlayerPrefs.GetInt(GameTool.SAVE_GOLD));
		// The test expects an unlocked top to be saved under SAVE_SPIN_LIST plus its id, with the
		// id as the value.
		Assert.Equal(2, PlayerPrefs.GetInt(GameTool.SAVE_SPIN_LIST + 2));
		Assert.Equal("500", p_scene.Text("Game/ShopUi/ShopCoin"));
	}

	[Fact]
	public void BuyingThroughTheStoreUnlocksOnlyWhenPaid()
	{
		// The current culture is switched to German for this test and put back at the end.
		CultureInfo p_culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		using GameScene p_scene = OpenShop(1);
		// This first click has no payment queued in TestStore, so top 3 must stay locked.
		Assert.True(Commands.Click("ShopGrid/3/ButtonBuy"));
		Assert.False(Owned(p_scene, 3));
		TestStore.PayNextPurchase();
		Assert.True(Commands.Click("ShopGrid/3/ButtonBuy"));
		Assert.True(Owned(p_scene, 3));
		Assert.Equal("Unlocked", p_scene.Text("Game/Notice/Text"));
		Assert.True(IAPDemo1.Instance.m_Controller.products.all[0].hasReceipt);
		CultureInfo.CurrentCulture = p_culture;
	}

	[Fact]
	public void AStoreReceiptCountsAsOwnedAtPlay()
	{
		using GameScene p_scene = new GameScene();
		TestStore.PayNextPurchase();
		// The purchase is completed before Play, so top 3 can only count as owned if Play reads
		// store receipts.
		IAPDemo1.Instance.DoIapPurchase(IAPDemo1.Instance.m_Controller.products.all[0], (p_state, p_tip, p_product) => Assert.True(p_state));
		p_scene.Play();
		Assert.Contains(3, MainTitleUiScript.m_hasSpinsList);
	}

	[Fact]
	public void SelectingATopMakesItTheOneThatSpins()
	{
		using GameScene p_scene = new GameScene();
		// Top 2 is granted directly through its saved key instead of by buying it.
		PlayerPrefs.SetInt(GameTool.SAVE_SPIN_LIST + 2, 2);
		p_scene.Play();
		Assert.True(Commands.Click("ButtonShop"));
		Assert.True(Commands.Click("ShopGrid/2/ButtonSelect"));
		Assert.Equal(2, PlayerPrefs.GetInt(GameTool.SAVE_USE_SPIN));
		Assert.False(p_scene["Game/ShopUi"].activeSelf);
		Assert.True(p_scene["Tuoluo/Top2"].activeSelf);
		Assert.False(p_scene["Tuoluo/Top1"].activeSelf);
		// A swipe starts the selected top. Its audio clip name must carry the top2_ prefix.
		Commands.Swipe(720);
		Assert.StartsWith("top2_", p_scene["Tuoluo/Top2"].GetComponent<AudioSource>().clip.name);
	}

	[Fact]
	public void PreviewTurnsOneModelAtATime()
	{
		using GameScene p_scene = OpenShop(0);
		Transform p_model1 = p_scene["Game/ShopUi/ShopGrid/1/Camera"].transform.GetChild(0);
		Transform p_model2 = p_scene["Game/ShopUi/ShopGrid/2/Camera"].transform.GetChild(0);
		Assert.True(Commands.Click("ShopGrid/1/ButtonView"));
		// After 0.98 s of preview, model 1 is expected to have turned to about 90 degrees around
		// y, checked to one decimal place.
		Commands.Wait(0.98f);
		Assert.Equal(90f, p_model1.localEulerAngles.y, 1);
		// Starting a second preview resets model 1 to zero. Clicking the same view button again
		// stops model 2 and sets it to (20, 0, 0).
		Assert.True(Commands.Click("ShopGrid/2/ButtonView"));
		Assert.Equal(new Vector3(0, 0, 0), p_model1.localEulerAngles);
		Assert.NotEqual(0f, p_model2.localEulerAngles.y);
		Assert.True(Commands.Click("ShopGrid/2/ButtonView"));
		Assert.Equal(new Vector3(20, 0, 0), p_model2.localEulerAngles);
	}

	[Fact]
	public void TheIapLevelListsAndBuysEachProduct()
	{
		using GameScene p_scene = new GameScene(false);
		// The level name is set to IAP before Launch, which puts IAPDemo1 in example mode.
		Application.loadedLevelName = "IAP";
		MainScene.Launch(p_scene.Root);
		Assert.True(IAPDemo1.IsExample);
		BuyItem[] p_rows = Object.FindObjectsOfType<BuyItem>();
		Assert.Single(p_rows);
		// A row's text begins with the product name followed by its receipt flag. The flag turns
		// True only after a paid purchase, and the text then also holds the transaction ID.
		Assert.StartsWith("shop3      False", p_rows[0].DescText.text);
		p_rows[0].BuyButton.onClick.Invoke();
		Assert.StartsWith("shop3      False", p_rows[0].DescText.text);
		TestStore.PayNextPurchase();
		p_rows[0].BuyButton.onClick.Invoke();
		Assert.StartsWith("shop3      True", p_rows[0].DescText.text);
		Assert.Contains(IAPDemo1.Instance.m_Controller.products.all[0].transactionID, p_rows[0].DescText.text);
	}
}
