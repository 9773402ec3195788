/*
 * Runs a spinning-toy game screen: the player swipes around the screen centre to spin the selected
 * role model, the spin slows under per-model settings, and once it stops a result panel banks the
 * whole turns as gold and score. The touch handlers turn swipe angles into dragSpeed and then
 * currSpeed. FixedUpdate rotates the role, slows it and adds to rotationAll, while Update polls
 * timers for the result delay, the ad-button lock, shop previews and rolling number displays. A
 * shop panel builds one entry per item table row, and buying or selecting writes ownership and the
 * chosen model to PlayerPrefs and the static MainTitleUiScript state. OnEnable resets the round
 * and wires the buttons, OnDisable unwires them, and reward-ad events registered in Start pay out
 * gold; finished rounds are reported to a ranking server over HTTP.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class CaoCaoZhuan : MonoBehaviour 
	, IPointerDownHandler
	, IPointerUpHandler
	, IDragHandler
	, IBeginDragHandler
	, IEndDragHandler
{
	/// <summary>
	/// Upper bound for currSpeed; SpinAttributeManager overwrites it from the selected model's
	/// speed, so this starting value only holds until that runs.
	/// </summary>
	private float speedMax = 2500;		//初始最大速度
	/// <summary>
	/// Base for speedMax: SpinAttributeManager sets speedMax to speedBarMax * (1 + 4 * speed) / 2,
	/// which is 1000 for speed 0 and 5000 for speed 1.
	/// </summary>
	private float speedBarMax = 2000;			//转速最大值
	/// <summary>
	/// SpinAttributeManager sets this to 3 + 2 * spin_quality / 100, so it ranges from 3 to 5 and
	/// scales how much speed a swipe angle gives in UpdateSpeed.
	/// </summary>
	private float speedRate = 1;				//小球速度影响值，受最大角运量影响
	/// <summary>
	/// Subtracted from currSpeed on every physics step after the multiplication by dumpRate, so low
	/// speeds reach zero in a bounded number of steps.
	/// </summary>
	private float dump = 8f;					//速度衰减值
	/// <summary>
	/// Multiplies currSpeed on every physics step while the finger is up; WeightManager recomputes
	/// it from the model weight and the number of completed turns.
	/// </summary>
	private float dumpRate = 0.9999f;			//速度衰减率
	private int minSpeed = 1;					//最小速度
	/// <summary>
	/// Number of swipe-angle samples averaged into one dragSpeed update in OnDragRoleRun; aList is
	/// always allocated with this length.
	/// </summary>
	private int calcCount = 2;					//旋转数值队列长度
	private List<AudioClip> m_roleAudioClipList = new List<AudioClip> ();	//角色音效列表

	/// <summary>
	/// Static, so the mask found under this transform in Start can be reached without an instance;
	/// this class only hides it.
	/// </summary>
	public static GameObject m_mask;  //遮罩层

	public Transform m_noticeObject;  //提示对象

	/// <summary>
	/// Cleared when a reward ad is requested; set again by PlayMoiveFinishCallback, or by
	/// MoiveButtonTimeManager after 8 seconds.
	/// </summary>
	private bool m_canPressMoive;	//能否可以按下视频按钮

	#region Grade变量
	/// <summary>
	/// Which Greate1_N label the next near-maximum swipe shows; it runs from 1 to 4, and above 4
	/// the Greate2 label is shown instead.
	/// </summary>
	private int m_greateIndex;  //GreateObject节点
	#endregion

	#region 结束相关变量
	/// <summary>
	/// Set by ShowResult and cleared by Reset; while it is set, ScoreUiAniManager stops stepping
	/// the gold and total counters.
	/// </summary>
	private bool m_inResultState; //是否在结果界面
	private int m_currentScore;	  //当前得分
	private float m_greateStartTime;  //Great计时
	private float m_roleDumpTime;	//角色的速度衰减timer
	#endregion

	#region 等待结果
	/// <summary>
	/// True from the moment the spin stops until ShowResult runs; while set, OnPointerDown refuses
	/// touches and FixedUpdate keeps the side UI hidden.
	/// </summary>
	private bool m_inWaitResultState; //是否在等待结果
	private float m_startWaitResultTime;  //等待结果开始计时
	#endregion

	/// <summary>
	/// Read from the misc table's game_number entry on each UpdateMoveCount; OnPointerDown refuses
	/// touches once currMoveNum reaches it.
	/// </summary>
	private int maxMoveNum;				//最大移动次数
	/// <summary>
	/// Spin speed in degrees per second; FixedUpdate turns the role by it times fixedDeltaTime, and
	/// UpdateSpeed caps it at speedMax.
	/// </summary>
	private float currSpeed;			//数字滚转速度

	private int frameCount;				//帧数计数
	/// <summary>
	/// 0 means no direction has been chosen yet; FixedUpdate neither turns the role nor slows it
	/// while this is 0.
	/// </summary>
	private int currDir;				//旋转方向 1顺时针 -1逆时针
	private int currMoveNum;			//当前移动次数
	/// <summary>
	/// Set only by an accepted OnPointerDown; while it is set, FixedUpdate neither slows currSpeed
	/// nor adds to rotationAll, and every drag handler checks it first.
	/// </summary>
	private bool m_pointDown;			//是否按下
	/// <summary>
	/// Time of the last reward-ad request, used by MoiveButtonTimeManager for the 8-second lock.
	/// </summary>
	private float m_startMoiveTime;

	public GameObject m_effectObject;
	public List<GameObject> m_roleList;  //主角列表
	public GameObject m_mainTitleObject;
	public GameObject role;				//角色对象
	public Transform m_audioManager; //音效对象
	public Image m_speedBar;			//转速界面
	public Transform m_speedArrow;		//速度栏箭头图片
	public Slider speedSlider;			//速度变速条
	public Slider weightSlider;			//重量变速条
	public Slider qualitySlider;		//灵敏度变速条
	public GameObject resultObj;		//结算界面
	public Text currScoreTxt;			//当前时段
	public Text bestScoreTxt;			//最高时段
	public Text allScoreTxt;			//总时段
	public Text m_resultCollectText;	//结算界面颜值
	/// <summary>
	/// Degrees turned while the finger is up; floor(rotationAll / 360) is both the live turn count
	/// and the final score.
	/// </summary>
	private float rotationAll;				//旋转总度数
	/// <summary>
	/// Averaged swept angle in degrees per drag event; UpdateSpeed turns it into currSpeed, and it
	/// stays zero or positive because a negative result flips currDir instead.
	/// </summary>
	private float dragSpeed;			//拖拽手指速度

	private int m_aniFrame;				//动漫帧数

	/// <summary>
	/// Buffer of calcCount swipe angles; alistCount is the next free slot, and both are reset after
	/// every average.
	/// </summary>
	private float[] aList;				//旋转数值队列
	private int alistCount;				//队列总数
	/// <summary>
	/// Best score this screen compares against; OnEnable seeds it from
	/// MainTitleUiScript.m_bestScore, and SendDataToServer reports it.
	/// </summary>
	private int bestRound;				//最多回合

	//------------------液晶屏UI对象-----------
	public GameObject m_leftUiObject;				//左边UI对象
	public GameObject m_gameUiObject;		//游戏界面UI对象 
	public GameObject m_viewUiObject;		//视图界面UI对象
	public GameObject m_shopUiObject;		//商店UI界面对象

	public NumberObjectScript m_gameNumberObject;  //游戏界面数字对象
	public GameObject m_GreateObject;      //Greate显示对象
	// 游戏界面UI按钮
	public Button m_viewButton;  
	public Button m_viewBackButton; 		//游戏界面回退按钮
	public Button m_shopButton;		//商店按钮
	public Dropdown m_bgDropdown;			//更换背景的下拉对象

	//游戏界面文本对象
	public Text m_totalSpinTitleText;		//总转动次Title
	public Text m_spinTitleText;			//转动次Title
	public Text m_TotalSpinText;			//总转动次
	public Text m_spinText;				//转动次数
	public Text m_coinValueText;			//金币数量
	public Text m_timesCountText;			//游戏剩余次数
	public Text m_speedText;				//速度
	public Transform m_coinIcon;		//金币图标
	public Button m_gameMoiveButton;   //游戏界面的视频按钮
	public Toggle m_toggleEffect;	//视频界面开关
	public Text m_timesCountTitleText;		//游戏剩余次数title

	//商店界面对象
	private List<bool> m_shopViewStateList;		//商店界面角色界面模式
	private List<Transform> m_shopTransList;	//商店界面对象列表

	public Button m_shopBackButton;		//商店界面，返回按钮
	public Transform m_shopGrid;	//商店对象列表
	public Button m_shopMoiveButton;  //商店界面的视频按钮
	public Button m_shopMoreGameButton;	//商店界面的更多游戏
	public Button m_shopUnlockAllButton;	//商店界面的解锁全部按钮
	public Text m_shopTitleText;
	public Text m_shopCoinValueText;

	//视图相关变量
	private bool isInViewState;			//是否在查看视图状态
	private Vector3 startFingerPos;		//摸屏时的起初点
	private Vector3 nowFingerPos;		//摸屏时的当前点
	private float xMoveDistance;		//初始位置的x值 截屏旋转动作
	private float yMoveDistance;		//初始位置的y值
	private int backValue;				//返回按钮

	//结算界面对象
	public Button m_accountExitButton;		//账户结算界面确认按钮
	public Button m_accountMoiveButton;  
	public Button m_accountButton;			//账户结算界面再玩一次按钮
	public Text m_accountRankTitleText;		//账户结算界面排名Title
	public Text m_accountRankValueText;		//账户结算界面排名值
	public Text m_accountTitleText;			//账户结算界面标题（色子转动次数）
	public Text m_accountTotalTitleText;	//账户结算界面总色子转动次数Title
	public Text m_accountBestTitleText;		//账户结算界面色子转动最大值Title

	//金币实例和终点对象
	public Object m_goldPrefab;				//金币实例
	public Transform m_goldEndObject;		//金币终结点

	/// <summary>
	/// Base address for both ranking requests in SendDataToServer and SendScoreCallback.
	/// </summary>
	public string m_serverUrl = "http://game.example:88";	//排行服务器地址

	public AudioSource m_roleRunAudio;	//角色跑动时的声音
	private Transform m_roleRunEffect; //角色跑动时的效果
	private List<ParticleSystem> m_roleRunEffectParticleList;  //角色跑动的效果列表
	/// <summary>
	/// Start colours of the trail particles multiplied by 255, captured in RefreshSpinModel; every
	/// write back divides by 255, so these remain the unfaded reference values.
	/// </summary>
	private List<Color> m_roleRunEffectParticleColorList;		//角色跑动效果的颜色列表 

	/// <summary>
	/// Turn counts reached in the current spin, queued in increasing order for the rolling number;
	/// UpdateSpeedBar appends to it and ScoreDisplayManager plays it.
	/// </summary>
	private List<int> m_scoreDisplayList;  //当前得分展示，数字滚动动画时的队列
	/// <summary>
	/// Role z angle at the last spin sound; the next sound plays once the role has turned more than
	/// 30 degrees past it.
	/// </summary>
	private float m_oldRoleRunZ;			//角色旋转的oldZ值
	/// <summary>
	/// Index of the next m_scoreDisplayList entry that ScoreDisplayManager will play.
	/// </summary>
	private int m_scoreDisplayIndex;		//队列索引值  


	/// <summary>
	/// Runs once, after the first OnEnable, so InitVariables has already picked the role before the
	/// labels and shop are built. The ad buttons start with their loading face and switch to their
	/// play face at once if a reward ad is already preloaded, otherwise when the preload event
	/// arrives.
	/// </summary>
	void Start()
	{
		OpenMoiveButton(false);

		//视频初始化是否加载完成
		if (AllInOneSDK.RewardAdPreloaded) 
		{
			ReloadMoiveFinishCallback(null);
		}

		//注册视频接口
		SDKEventFramework.RegisterEvent(AdEvent.OnRewardAdPreload, this.ReloadMoiveFinishCallback);
		SDKEventFramework.RegisterEvent (AdEvent.OnRewardAdStatus, this.PlayMoiveFinishCallback);
		SDKEventFramework.RegisterEvent (AdEvent.OnRewardAdLoadFailed, this.ReloadMoiveFailCallback);

		m_mask = this.transform.FindChild ("Mask").gameObject;
		m_mask.SetActive (false);

		DisplayGreateObject(false);	//隐藏Greate顯示UI
		m_noticeObject.gameObject.SetActive (false);

		//----------ui文本初始化--------------------
		InitUiText ();

		//--------------商店界面初始化-------------
		InitShopUi();
	}


	//注销视频接口
	void OnDestroy()
	{
		SDKEventFramework.UnregisterEvent (AdEvent.OnRewardAdPreload, this.ReloadMoiveFinishCallback);
		SDKEventFramework.UnregisterEvent (AdEvent.OnRewardAdStatus, this.PlayMoiveFinishCallback);
		SDKEventFramework.UnregisterEvent (AdEvent.OnRewardAdLoadFailed, this.ReloadMoiveFailCallback);
	}


	//初始化变量
	void InitVariables()
	{
		m_canPressMoive = true;

		m_greateIndex = 1;
		m_roleRunEffectParticleList = new List<ParticleSystem> ();
		m_roleRunEffectParticleColorList = new List<Color> ();
		m_scoreDisplayList = new List<int> ();

		m_inResultState = false;
		// Coin prefab used by PlayGoldResultAni; it is loaded again on every enable.
		m_goldPrefab = Resources.Load ("Prefab/UI/GoldResultObject");

		//位置
		isInViewState = false;

		m_inWaitResultState = false;

		RefreshSpinModel ();

		SpinAttributeManager();
	}


	//---------------界面相关-------------
	void InitUiText()
	{
		//头部UI
		m_coinValueText.text = MainTitleUiScript.m_gold.ToString ();
		m_TotalSpinText.text = MainTitleUiScript.m_totalSpins.ToString ();

		m_shopButton.transform.FindChild ("Text").GetComponent<Text> ().text = MainTitleUiScript.m_languageTool.Word (8);
		m_spinTitleText.text = MainTitleUiScript.m_languageTool.Word (5);
		m_totalSpinTitleText.text = MainTitleUiScript.m_languageTool.Word (4);
		m_timesCountTitleText.text = MainTitleUiScript.m_languageTool.Word (6);

		//账户结算界面UI
		m_accountMoiveButton.transform.FindChild ("LoadingObject/Text").GetComponent<Text> ().text = MainTitleUiScript.m_languageTool.Word (24);
		m_accountMoiveButton.transform.FindChild ("PlayObject/Text").GetComponent<Text> ().text = MainTitleUiScript.m_languageTool.Word (17);
		m_accountMoiveButton.transform.FindChild ("PlayObject/MoiveCoinText").GetComponent<Text> ().text = TableManager.GetInstance().miscTable.GetById("advertising_coin").parameterA.ToString();
		m_accountButton.transform.FindChild ("Text").GetComponent<Text> ().text = MainTitleUiScript.m_languageTool.Word (16);
		m_accountTitleText.text = MainTitleUiScript.m_languageTool.Word (5);
		m_accountRankTitleText.text = MainTitleUiScript.m_languageTool.Word (14);
		m_accountTotalTitleText.text = MainTitleUiScript.m_languageTool.Word (4);
		m_accountBestTitleText.text = MainTitleUiScript.m_languageTool.Word (13);

		//游戏界面UI按钮
		m_gameMoiveButton.transform.FindChild ("LoadingObject/Text").GetComponent<Text> ().text = MainTitleUiScript.m_languageTool.Word(24);
		m_gameMoiveButton.transform.FindChild ("PlayObject/Text").GetComponent<Text> ().text = MainTitleUiScript.m_languageTool.Word(17);
		m_gameMoiveButton.transform.FindChild ("PlayObject/MoiveCoinText").GetComponent<Text> ().text = TableManager.GetInstance().miscTable.GetById("advertising_coin").parameterA.ToString();
	}


	//商店界面初始化
	void InitShopUi()
	{
		m_shopViewStateList = new List<bool> ();
		m_shopTransList = new List<Transform>();

		//头部UI
		m_shopTitleText.text = MainTitleUiScript.m_languageTool.Word (8);
		m_shopCoinValueText.text = MainTitleUiScript.m_gold.ToString ();

		m_shopMoiveButton.transform.FindChild ("LoadingObject/Text").GetComponent<Text> ().text = MainTitleUiScript.m_languageTool.Word (24);
		m_shopMoiveButton.transform.FindChild ("PlayObject/Text").GetComponent<Text> ().text = MainTitleUiScript.m_languageTool.Word (17);
		m_shopMoiveButton.transform.FindChild ("PlayObject/MoiveCoinText").GetComponent<Text> ().text = TableManager.GetInstance().miscTable.GetById("advertising_coin").parameterA.ToString();
		m_shopMoreGameButton.transform.FindChild ("Text").GetComponent<Text> ().text = MainTitleUiScript.m_languageTool.Word (19);
		m_shopUnlockAllButton.transform.FindChild ("Text").GetComponent<Text> ().text = MainTitleUiScript.m_languageTool.Word (18);

		Object shopItem = Resources.Load ("Prefab/UI/ShopItemObject");
		for(int i = 0; i < TableManager.GetInstance().itemTable.elements.Count; i++)
		{
			m_shopViewStateList.Add (false);
			ItemInfo p_itemInfo = TableManager.GetInstance().itemTable.GetItemBySort(i+1);
			GameObject p_object = Instantiate (shopItem) as GameObject;
			p_object.transform.parent = m_shopGrid;

			Button p_buttonBuy = p_object.transform.FindChild ("ButtonBuy").GetComponent<Button>();
			GameObject p_goldObject = p_buttonBuy.transform.FindChild ("IconGold").gameObject;
			GameObject p_dollarObject = p_buttonBuy.transform.FindChild ("IconDollar").gameObject;
			// Type 1 items are priced in gold; every other type shows the dollar icon and is
			// bought through in-app purchase.
			if (p_itemInfo.type == 1) 
			{
				p_goldObject.SetActive (true);
				p_dollarObject.SetActive (false);
			} 
			else 
			{
				p_goldObject.SetActive (false);
				p_dollarObject.SetActive (true);
			}
			Button p_buttonSelect = p_object.transform.FindChild ("ButtonSelect").GetComponent<Button>();
			p_buttonSelect.onClick.AddListener (m_audioManager.FindChild ("AudioButtonPress").GetComponent<AudioSource>().Play);

			// Prices above 999.99 are shown in thousands, so 2500 becomes 2.5K.
			float p_gold = float.Parse (p_itemInfo.gold, CultureInfo.InvariantCulture);
			if (p_gold > 999.99f) 
			{
				p_buttonBuy.transform.FindChild ("Text").GetComponent<Text> ().text = (p_gold / 1000f).ToString () + "K";
			} 
			else 
			{
				p_buttonBuy.transform.FindChild ("Text").GetComponent<Text> ().text = p_gold.ToString ();
			}
			p_buttonBuy.onClick.AddListener (m_audioManager.FindChild ("AudioButtonPress").GetComponent<AudioSource>().Play);
			p_buttonSelect.transform.FindChild ("Text").GetComponent<Text> ().text = MainTitleUiScript.m_languageTool.Word (12);

			// The delegates capture this iteration's button and item, so each entry reports its
			// own id.
			p_buttonBuy.onClick.AddListener (delegate() {
				OnClickShopBuyButton (p_buttonBuy.gameObject);
			});
			p_buttonSelect.onClick.AddListener (delegate() {
				OnClickShopSelectButton (p_buttonSelect.gameObject);
			});

			p_object.transform.FindChild ("SliderSpeed").GetComponent<Slider> ().value = p_itemInfo.speed / 100f;
			p_object.transform.FindChild ("SliderWeight").GetComponent<Slider> ().value = p_itemInfo.weight / 100f;
			p_object.transform.FindChild ("SliderQualty").GetComponent<Slider> ().value = p_itemInfo.spin_quality / 100f;

			p_object.transform.FindChild ("TextSpeed").GetComponent<Text> ().text = MainTitleUiScript.m_languageTool.Word (9);
			p_object.transform.FindChild ("TextWeight").GetComponent<Text> ().text = MainTitleUiScript.m_languageTool.Word (10);
			p_object.transform.FindChild ("TextQualty").GetComponent<Text> ().text = MainTitleUiScript.m_languageTool.Word (11);
		
			p_object.transform.localPosition = Vector3.zero;
			p_object.transform.localScale = Vector3.one;
			p_object.name = p_itemInfo.id.ToString ();

			//展示角色的相机处理
			RenderTexture p_texture = new RenderTexture (256, 256, 24);
			p_texture.Create ();
			Object p_modelObject = Resources.Load ("Prefab/Role/" + p_itemInfo.model_id);
			GameObject p_model = Instantiate (p_modelObject) as GameObject;
			p_model.SetActive (true);

			Transform p_rawImageObject = p_object.transform.FindChild ("ItemIcon");
			p_rawImageObject.GetComponent<RawImage> ().texture = p_texture;
			Transform p_camera = p_object.transform.FindChild ("Camera");
			p_model.transform.parent = p_camera;
			p_model.transform.localPosition = new Vector3 (0, 0, 10);

			float[] p_coordinates = p_itemInfo.GetCoordinates ();
			p_model.transform.localEulerAngles = new Vector3 (p_coordinates [0], p_coordinates [1], p_coordinates [2]);
			p_model.transform.localScale = new Vector3 (3f, 3f, 3f);

			// Cameras are spaced 3000 units apart on every axis (entry 0 at 1000, entry 1 at
			// 4000), so no preview camera sees another entry's model.
			p_camera.position = new Vector3 (1000 + i * 3000, 1000 + i * 3000, 1000 + i * 3000);
			p_camera.GetComponent<Camera> ().targetTexture = p_texture;

			Button p_shopModelButton = p_object.transform.FindChild ("ButtonView").GetComponent<Button>();
			p_shopModelButton.onClick.AddListener (m_audioManager.FindChild ("AudioButtonPress").GetComponent<AudioSource>().Play);
			p_shopModelButton.onClick.AddListener (delegate() {
				// Passes order - 1 as the index into m_shopViewStateList, which was filled in sort
				// order.
				OnClickShopViewModelButton (p_itemInfo.order - 1);
			});
			p_shopModelButton.transform.FindChild ("Text").GetComponent<Text> ().text = MainTitleUiScript.m_languageTool.Word (20);

			m_shopTransList.Add (p_object.transform);
		}

		RefreshShopUi ();
	}


	//更新主角模型
	void RefreshSpinModel()
	{
		ItemInfo p_itemInfo = TableManager.GetInstance ().itemTable.GetById (MainTitleUiScript.m_currentSpinId);
		for (int i = 0; i < m_roleList.Count; i++) 
		{
			m_roleList [i].SetActive (false);
			if (m_roleList [i].name == p_itemInfo.model_id) 
			{
				m_roleList [i].SetActive (true);
				this.role = m_roleList [i];
				this.role.transform.rotation = Quaternion.identity;

				RefreshSpinModelAudio (p_itemInfo);
			}
		}

		//-----------跑步特效设置------------
		for (int i = 0; i < m_effectObject.transform.childCount; i++) 
		{
			m_effectObject.transform.GetChild (i).gameObject.SetActive (false);
		}
		m_roleRunEffect = m_effectObject.transform.FindChild (p_itemInfo.animation);
		m_roleRunEffect.localEulerAngles = this.role.transform.localEulerAngles;
		m_roleRunEffect.gameObject.SetActive (false);

		m_roleRunEffectParticleList.Clear ();
		m_roleRunEffectParticleColorList.Clear ();

		for (int i = 0; i < m_roleRunEffect.childCount; i++) 
		{
			ParticleSystem p_effectParticle = m_roleRunEffect.GetChild (i).GetComponent<ParticleSystem> ();
			m_roleRunEffectParticleList.Add (p_effectParticle);
			// The colours are stored scaled by 255 and divided back on each write, so fading in
			// RunEffectManager always starts from these originals and never from an already faded
			// value.
			m_roleRunEffectParticleColorList.Add (p_effectParticle.startColor * 255f);
		}
	}


	//更新主角音效
	void RefreshSpinModelAudio(ItemInfo _itemInfo)
	{
		//-----曹操专有音效--------
		string[] p_audioArr = _itemInfo.GetSound ();
		m_roleAudioClipList.Clear ();
		for (int i = 0; i < p_audioArr.Length; i++) 
		{
			AudioClip p_audioClip = (AudioClip)Resources.Load ("GameAudio/"+p_audioArr[i],typeof(AudioClip));
			m_roleAudioClipList.Add (p_audioClip);
		}
	}


	//商店购买按钮回调
	void OnClickShopBuyButton(GameObject _button)
	{		
		int p_id = int.Parse (_button.transform.parent.gameObject.name);
		ItemInfo p_itemInfo = TableManager.GetInstance ().itemTable.GetById (p_id);
		if (float.Parse (p_itemInfo.gold, CultureInfo.InvariantCulture) > MainTitleUiScript.m_gold) 
		{
			ShowNotice (MainTitleUiScript.m_languageTool.Word (21));
		}
		else 
		{
			if (p_itemInfo.type == 2) 
			{
				Product product = IAPDemo1.Instance.m_Controller.products.all.FirstOrDefault(p => p.definition.id == "shop" + p_itemInfo.id);
				// Ownership is granted only inside this callback and only when it reports success;
				// a failed purchase changes nothing.
				IAPDemo1.Instance.DoIapPurchase (product, delegate(bool state, string tip,Product target) {
					if(state)
					{
						if(!MainTitleUiScript.m_hasSpinsList.Contains(p_itemInfo.id))
						{
							MainTitleUiScript.m_hasSpinsList.Add(p_itemInfo.id);
						}
						PlayerPrefs.SetInt(GameTool.SAVE_SPIN_LIST + p_itemInfo.id,p_itemInfo.id);
						RefreshShopUi();
						ShowNotice (MainTitleUiScript.m_languageTool.Word (23));	
					}
				});
			}
			else
			{
				if(!MainTitleUiScript.m_hasSpinsList.Contains(p_itemInfo.id))
				{
					MainTitleUiScript.m_hasSpinsList.Add(p_itemInfo.id);
				}
				PlayerPrefs.SetInt(GameTool.SAVE_SPIN_LIST + p_itemInfo.id,p_itemInfo.id);
				// Gold is taken by passing a negative amount to AddGold; ScoreUiAniManager then
				// rolls the header counter down.
				MainTitleUiScript.AddGold(-int.Parse (p_itemInfo.gold));	
				RefreshShopUi();
				ShowNotice (MainTitleUiScript.m_languageTool.Word (23));
			}
		}
	}


	//商店选择按钮回调
	void OnClickShopSelectButton(GameObject _button)
	{
		int p_id = int.Parse (_button.transform.parent.gameObject.name);
		PlayerPrefs.SetInt (GameTool.SAVE_USE_SPIN, p_id);

		if (MainTitleUiScript.m_currentSpinId != p_id) 
		{
			MainTitleUiScript.m_currentSpinId = p_id;
		}
		RefreshSpinModel ();		//点击选择之后，更换主角，需要及时刷新
		SpinAttributeManager();

		m_gameUiObject.SetActive (true);
		role.SetActive (true);
		m_shopUiObject.SetActive(false);
	}


	//商店视图按钮回调
	void OnClickShopViewModelButton(int _index)
	{
		for (int i = 0; i < m_shopViewStateList.Count; i++) 
		{
			//模式可恢复
			if (i == _index) 
			{
				m_shopViewStateList [_index] = !m_shopViewStateList [_index];
			} 
			else 
			{
				m_shopViewStateList [i] = false;
			}
		}
	}


	//刷新商店面板
	void RefreshShopUi()
	{
		m_shopCoinValueText.text = MainTitleUiScript.m_gold.ToString ();

		for (int i = 0; i < m_shopGrid.transform.childCount; i++) 
		{
			GameObject p_child = m_shopGrid.transform.GetChild (i).gameObject;
			int p_id = int.Parse (p_child.name);
			ItemInfo p_itemInfo = TableManager.GetInstance ().itemTable.GetById (p_id);
			if (MainTitleUiScript.m_hasSpinsList.Contains (p_itemInfo.id)) 
			{
				p_child.transform.FindChild ("ButtonBuy").gameObject.SetActive (false);
				p_child.transform.FindChild ("ButtonSelect").gameObject.SetActive (true);
			}
			else{
				p_child.transform.FindChild ("ButtonBuy").gameObject.SetActive (true);
				p_child.transform.FindChild ("ButtonSelect").gameObject.SetActive (false);
			}
			if (float.Parse (p_itemInfo.gold, CultureInfo.InvariantCulture) > MainTitleUiScript.m_gold) 
			{
				p_child.transform.FindChild ("ButtonBuy/Text").GetComponent<Text> ().color = Color.red;
			} 
			else 
			{			
				p_child.transform.FindChild ("ButtonBuy/Text").GetComponent<Text> ().color = Color.white;
			}

			Transform p_camera = p_child.transform.FindChild ("ButtonView").parent.FindChild ("Camera").GetChild (0);
			p_camera.localEulerAngles = new Vector3 (p_itemInfo.GetCoordinates()[0], p_itemInfo.GetCoordinates()[1], p_itemInfo.GetCoordinates()[2]);
		}

		//查看状态还原
		for (int i = 0; i < m_shopViewStateList.Count; i++) 
		{
			m_shopViewStateList[i] = false;
		}
	}


	/// <summary>
	/// Runs each time this screen is shown. Reset runs before InitVariables, so on the first enable
	/// the score list is still null. Listeners added here are removed in OnDisable, so each enable
	/// and disable pair leaves one listener per button.
	/// </summary>
	void OnEnable()
	{       
		bestRound = MainTitleUiScript.m_bestScore;

		if (resultObj.activeSelf) 
		{
			resultObj.SetActive (false);
		}
		Reset ();

		//------------按钮回调注册-----------
		//游戏界面回调
		m_viewButton.onClick.AddListener (delegate () {
			OnClickViewButton (m_viewButton.gameObject);
		});
		m_viewBackButton.onClick.AddListener (delegate () {
			OnClickViewBackButton (m_viewBackButton.gameObject);
		});
		m_shopButton.onClick.AddListener (delegate() {
			OnClickShopButton (m_shopButton.gameObject);	
		});

		//商店界面按钮回调
		m_shopBackButton.onClick.AddListener (delegate() {
			OnClickShopBackButton (m_shopBackButton.gameObject);
		});
		//结算界面按钮回调
		m_accountExitButton.onClick.AddListener (delegate() {
			OnClickAccountExitButton (m_accountExitButton.gameObject);
		});
		m_gameMoiveButton.onClick.AddListener (delegate() {
			OnClickAccountMoiveButton (m_gameMoiveButton.gameObject);
		});
		m_shopMoiveButton.onClick.AddListener (delegate() {
			OnClickAccountMoiveButton (m_shopMoiveButton.gameObject);
		});
		m_accountMoiveButton.onClick.AddListener (delegate() {
			OnClickAccountMoiveButton (m_accountMoiveButton.gameObject);
		});
		m_accountButton.onClick.AddListener (delegate() {
			OnClickAccountButton (m_accountButton.gameObject);
		});

		m_viewUiObject.SetActive (false);
		m_shopUiObject.SetActive (false);

		InitVariables ();
	}


	/// <summary>
	/// Removes the button listeners added in OnEnable, so the next enable does not stack a second
	/// copy of them.
	/// </summary>
	void OnDisable()
	{
		//移除按钮监听注册
		speedSlider.onValueChanged.RemoveAllListeners ();
		weightSlider.onValueChanged.RemoveAllListeners ();
		qualitySlider.onValueChanged.RemoveAllListeners ();
		m_viewButton.onClick.RemoveAllListeners ();
		m_viewBackButton.onClick.RemoveAllListeners ();
		m_shopButton.onClick.RemoveAllListeners ();
		m_shopBackButton.onClick.RemoveAllListeners ();
		m_accountExitButton.onClick.RemoveAllListeners ();
		m_gameMoiveButton.onClick.RemoveAllListeners ();
		m_shopMoiveButton.onClick.RemoveAllListeners ();
		m_accountMoiveButton.onClick.RemoveAllListeners ();
		m_accountButton.onClick.RemoveAllListeners ();


	}


	//游戏界面查看按钮回调
	void OnClickViewButton(GameObject _button)
	{       
		AllInOneSDK.LoadAd ("16002");
		isInViewState = true;
		m_gameUiObject.SetActive (false);
		m_viewUiObject.SetActive (true);
	} 


	//游戏界面关闭查看回调
	void OnClickViewBackButton(GameObject _button)
	{		
		isInViewState = false;
		m_gameUiObject.SetActive (true);
		m_viewUiObject.SetActive (false);
	}


	//游戏界面商店按钮回调
	void OnClickShopButton(GameObject _button)
	{		
		m_gameUiObject.SetActive (false);
		role.SetActive (false);

		RefreshShopUi ();

		m_shopUiObject.SetActive (true);

		AllInOneSDK.LoadAd ("16002");
	}


	//游戏界面商店回退按钮回调
	void OnClickShopBackButton(GameObject _button)
	{
		m_gameUiObject.SetActive (true);
		role.SetActive (true);
		m_shopUiObject.SetActive(false);
	}


	//结算界面确认按钮回调
	void OnClickAccountExitButton(GameObject _button)
	{
		resultObj.SetActive (false);
		role.SetActive (false);
		m_gameUiObject.SetActive (true);

		Reset ();

		m_mainTitleObject.SetActive (true);
		this.gameObject.SetActive (false);

		//拖尾的颜色还原之前那样
		for (int i = 0; i < m_roleRunEffectParticleList.Count; i++) 
		{
			m_roleRunEffectParticleList [i].startColor = m_roleRunEffectParticleColorList [i]/255f;
		}

		for (int i = 0; i < m_effectObject.transform.childCount; i++) 
		{
			m_effectObject.transform.GetChild (i).gameObject.SetActive (false);
		}
	}


	//结算界面视频按钮回调
	void OnClickAccountMoiveButton(GameObject _button)
	{
		if (!m_canPressMoive) 
		{
			return;
		}

		if (_button.transform.FindChild ("LoadingObject").gameObject.activeSelf) 
		{
			return;
		}

		AllInOneSDK.LoadRewardAd ("16004");
		m_canPressMoive = false;
		m_startMoiveTime = Time.time;
	}


	//结算界面再次游戏的回调事件
	void OnClickAccountButton(GameObject _button)
	{		
		m_scoreDisplayList.Clear ();
		m_scoreDisplayIndex = 0;
		m_gameNumberObject.CloseAllNumber ();

		resultObj.SetActive (false);
		role.SetActive (true);
		m_gameUiObject.SetActive (true);
		Reset ();

		PlayGoldResultAni (m_currentScore);
	}


	//下拉事件回调，选中更换背景
	public void OnValueChangeDropDownBg()
	{
		MainTitleUiScript.ChangeBg (m_bgDropdown.value + 1);
	}


	//当选择式样后，刷新主角的参数
	private void SpinAttributeManager()
	{
		ItemInfo p_itemInfo = TableManager.GetInstance ().itemTable.GetById (MainTitleUiScript.m_currentSpinId);
		float p_speed = p_itemInfo.speed / 100f;
		float p_qualty = p_itemInfo.spin_quality / 100f;

		speedMax = speedBarMax * (1 + p_speed * 4) / 2;
		speedRate = 3 + p_qualty * 2;
	}


	/// <summary>
	/// Per-frame work; the timers here use Time.time, while the spin itself runs in FixedUpdate.
	/// </summary>
	private void Update()
	{
		//视图模式下，摄像机的角度改变，UI不跟着改变
		if (isInViewState) 
		{
			ViewRotateManager ();
		}
		UiManager ();
		GreateObjectTimeManager ();
		ShopModelViewManager ();
		ScoreDisplayManager ();

		WaitResultManager ();
		MoiveButtonTimeManager ();
	}


	/// <summary>
	/// Lifts the reward-ad lock 8 seconds after the last request, even if no reward callback
	/// arrives.
	/// </summary>
	void MoiveButtonTimeManager()
	{
		if (!m_canPressMoive) 
		{
			if (Time.time - m_startMoiveTime >= 8f) 
			{
				m_canPressMoive = true;
			}
		}
	}


	/// <summary>
	/// Once the spin has stopped, waits the number of seconds in the misc table's result entry and
	/// then shows the result panel; ShowResult clears the wait flag, so this fires once per stop.
	/// </summary>
	void WaitResultManager()
	{
		if (m_inWaitResultState == true) 
		{
			if (Time.time - m_startWaitResultTime >= TableManager.GetInstance ().miscTable.GetById ("result").parameterA) 
			{
				ShowResult ();
			}
		}
	}


	/// <summary>
	/// Does nothing unless the shop is open. Each frame, a spinning entry turns its preview's y
	/// angle by the misc table's preview_speed degrees per second and keeps x and z at the item's
	/// coordinates; every other entry is set back to its coordinates.
	/// </summary>
	void ShopModelViewManager()
	{
		if (!m_shopUiObject.activeSelf)
		{
			return;
		}
		for(int i = 0;i < m_shopTransList.Count;i++)
		{
			Transform p_transform = m_shopTransList [i].FindChild ("ButtonView").parent.FindChild ("Camera").GetChild (0);
			if (m_shopViewStateList [i]) 
			{
				ItemInfo p_itemInfo = TableManager.GetInstance ().itemTable.GetById (int.Parse (m_shopTransList [i].gameObject.name));
				int p_speed = TableManager.GetInstance ().miscTable.GetById ("preview_speed").parameterA;
				p_transform.localEulerAngles = new Vector3(p_itemInfo.GetCoordinates()[0],p_transform.localEulerAngles.y + p_speed * Time.deltaTime,p_itemInfo.GetCoordinates()[2]);
			}
			else{
				ItemInfo p_itemInfo = TableManager.GetInstance ().itemTable.GetById (int.Parse (m_shopTransList [i].gameObject.name));
				p_transform.localEulerAngles = new Vector3(p_itemInfo.GetCoordinates()[0],p_itemInfo.GetCoordinates()[1],p_itemInfo.GetCoordinates()[2]);
			}
		}
	}


	//更改转动周期，回合增大，控制力增强
	void WeightManager()
	{
		ItemInfo p_itemInfo = TableManager.GetInstance ().itemTable.GetById (MainTitleUiScript.m_currentSpinId);
		float p_weight = p_itemInfo.weight / 100f;

		int p_round = 1 + Mathf.FloorToInt(rotationAll / 360f);
		if (Time.time - m_roleDumpTime >= 0.1f)
		{
			dumpRate = 0.997f - Mathf.Pow((1f - p_weight) * 0.08f, p_round);
			m_roleDumpTime = Time.time;
		}
	}


	//游戏界面的角色的旋转模块，触摸后，角色相机角度变化，场景UI不跟随变化
	void ViewRotateManager()
	{
		float mouseSpeed = 500f;
		float mouseX;
		float mouseY;

		//手指触摸屏幕后 获取手指坐标移动前和移动后的差值，根据差值进行旋转视角 
		if (Input.touchCount > 0 && Input.GetMouseButton (0)) 
		{
			if (Input.GetTouch (0).phase == TouchPhase.Moved) 
			{
				mouseX = Input.GetAxis ("Mouse X") * Time.deltaTime * mouseSpeed;
				mouseY = Input.GetAxis ("Mouse Y") * Time.deltaTime * mouseSpeed;
			}
			else 
			{
				mouseY = mouseX = 0;
			}
		} 
		else 
		{
			mouseY = mouseX = 0;
		}

		if (role != null) 
		{
			role.transform.Rotate (new Vector3 (mouseY, -mouseX, 0));
		}

		if (m_roleRunEffect != null) {
			m_roleRunEffect.Rotate (new Vector3 (mouseY, -mouseX, 0));
		}
	}


	/// <summary>
	/// Physics step of the spin. With no speed or no direction it only brings back the side UI, and
	/// only when no result is pending and no finger is down. Otherwise it hides that UI, turns the
	/// role by currSpeed * fixedDeltaTime degrees about z in currDir, plays a sound every 30
	/// degrees, and while the finger is up slows the spin and adds the step to rotationAll.
	/// </summary>
	void FixedUpdate()
	{	
		RunEffectManager ();

		//滚动停止后，角色的状态回归之前转态，滚动中游戏界面和商店界面没有，滚动停止后显示
		if (currSpeed == 0 || currDir == 0) 
		{
			if (!m_inWaitResultState && !m_pointDown) 
			{
				m_leftUiObject.SetActive (true);
				m_shopButton.gameObject.SetActive (true);
				m_gameMoiveButton.gameObject.SetActive (true);
			}
			return;
		}

		m_leftUiObject.SetActive (false);
		m_shopButton.gameObject.SetActive (false);
		m_gameMoiveButton.gameObject.SetActive (false);

		//----------------角色转速快慢的改变----------------
		float spd = currSpeed * Time.fixedDeltaTime;
		role.transform.Rotate (0, 0, spd * currDir);

		//---------------角色速度不为0及刷新UI-----------------
		if (Mathf.Abs (Mathf.DeltaAngle (m_oldRoleRunZ, role.transform.localRotation.eulerAngles.z)) > 30) 
		{
			RunAudioManager ();
			m_oldRoleRunZ = role.transform.localRotation.eulerAngles.z;
		}

		if (!m_pointDown) 
		{
			if (currSpeed > minSpeed) 
			{
				// Example with currSpeed 1000 and dumpRate 0.997: 1000 * 0.997 - 8 = 989. Once the
				// result drops below minSpeed it is set to 0, and the next step returns early, so
				// StartWaitResult runs once per stop.
				currSpeed = currSpeed * dumpRate - dump;
				if (currSpeed < minSpeed) 
				{
					currSpeed = 0;
					StartWaitResult ();
				}
			} 
			else 
			{
				currSpeed = 0;
				StartWaitResult ();
			}
		}

		if (!m_pointDown) 
		{
			// spd is unsigned, so turns in either direction add to the score.
			rotationAll += spd;
		}
		UpdateSpeedBar ();
	}


	//开始等待结果状态
	void StartWaitResult()
	{
		m_inWaitResultState = true;
		m_startWaitResultTime = Time.time;
		if (m_scoreDisplayList.Count > 0) 
		{
			m_gameNumberObject.StartNumber (m_scoreDisplayList[m_scoreDisplayList.Count - 1]);
			m_scoreDisplayList.Clear ();
		}
	}


	//----------转动声音的不同音效处理-----------
	void RunAudioManager()
	{
		AudioSource p_audioSource = role.GetComponent<AudioSource> ();
		float p_speed = currSpeed / GameTool.SPEED_EFFECT;
		if (p_speed >= 1f) 
		{
			p_audioSource.clip = m_roleAudioClipList [0];
		}
		else if (p_speed < 1 && p_speed >= 0.3) 
		{
			p_audioSource.clip = m_roleAudioClipList [1];
		}
		else 
		{		//速度小于0.3的情况下
			p_audioSource.clip = m_roleAudioClipList [2];
		}

		p_audioSource.Play ();
	}


	//----------跑步的拖尾效果是否显示-----------
	void RunEffectManager()
	{
		if (!m_toggleEffect.isOn) 
		{
			if (m_roleRunEffect.gameObject.activeSelf) 
			{
				m_roleRunEffect.gameObject.SetActive (false);
			}
			return;
		}

		float p_alpha = (currSpeed - 300) / (speedMax * 0.8f);

		if (p_alpha >= 1) 
		{
			if (!m_roleRunEffect.gameObject.activeSelf) {
				m_roleRunEffect.gameObject.SetActive (true);
			}
			p_alpha = 1;
		}

		if (p_alpha < 0) 
		{
			p_alpha = 0;
		}

		for (int i = 0; i < m_roleRunEffectParticleList.Count; i++) 
		{
			Color p_currentColor = m_roleRunEffectParticleColorList [i];
			// Only alpha is scaled; the red, green and blue values keep the stored originals.
			Color p_newColor = new Color (p_currentColor.r, p_currentColor.g, p_currentColor.b, p_currentColor.a * p_alpha);
			m_roleRunEffectParticleList [i].startColor = p_newColor/255f;
		}
	}


	//各个数字滚动动画事件处理
	void UiManager()
	{		
		ScoreUiAniManager ();		//游戏界面的金币和总次数数量处理
	}


	//拖动的处理结束后，这个函数接着处理一次，滑动屏幕结束后
	void FinishDrag()
	{
		UpdateSpeed ();
		frameCount = 0;
		currMoveNum++;
		dragSpeed = 0;
		UpdateUI ();


		DisplayGreateObject (true,currSpeed / speedMax);		//只要游戏没结束，显示结束的程度展示
	}


	//更新速度
	private void UpdateSpeed()
	{
		currSpeed = dragSpeed / 180f * speedRate * speedMax;
		if (currSpeed > speedMax) 
		{
			currSpeed = speedMax;
		}

	}
		


	/// <summary>
	/// 摸屏事件
	/// </summary>
	/// <param name="eventData">Event data.</param>
	/// 
	/// 摸屏开始处理
	public void OnPointerDown(PointerEventData eventData)
	{		
		if (resultObj.activeSelf) 
		{
			return;
		}

		if (isInViewState) 
		{	
			return;
		}

		if (m_inWaitResultState) 
		{
			return;
		}

		if (currMoveNum >= maxMoveNum) 
		{
			return;
		}

		m_pointDown = true;
		dragSpeed = 0;

		//游戏界面的实时得分的显示(滚动条结束时才更新，点击连续游戏的时候，不进行更新，保证展示的正确性)
		m_gameNumberObject.gameObject.SetActive(true); 
		Debug.Log ("OnPointerDown OnPointerDown OnPointerDown");

	}


	//点击侦听----
	public void OnPointerUp (PointerEventData eventData)
	{  
		if (!m_pointDown) 
		{
			return;
		}
		m_pointDown = false;
		if (dragSpeed > 0) 
		{
			FinishDrag ();

		}
	}


	//拖动开始
	public void OnBeginDrag (PointerEventData eventData)
	{
		if (!m_pointDown) 
		{
			return;
		}
		frameCount = 0;

		currDir = 0;
		dragSpeed = 0;
		Debug.Log ("OnBeginDrag OnBeginDrag OnBeginDrag");
	}
	public void OnEndDrag (PointerEventData eventData)
	{
		dragSpeed = 0;
	}

	/// <summary>
	/// 拖动过程
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public void OnDrag(PointerEventData eventData)
	{		
		if (!role.gameObject.activeSelf) 
		{			
			return;
		}
		OnDragRoleRun (eventData);
	}

	//-------------旋转模式下，摸屏事件方式--------
	void OnDragRoleRun(PointerEventData eventData)
	{
		if (!m_pointDown) 
		{
			return;
		}

		m_roleDumpTime = Time.time;

		Vector2 v = eventData.delta;
		float a = 0;
		int dir = CalcDir (eventData.position, v, out a);
		if (dir == 0) {
			return;
		}

		if (currDir == 0) {
			currDir = dir;
		}

		if (currDir == dir || currSpeed > speedMax * 0.3f) {
			if (a > dragSpeed) {
				aList [alistCount++] = a;
				if (alistCount >= calcCount) {
					dragSpeed = aList.Sum () / calcCount;
					aList = new float[calcCount];
					alistCount = 0;

					UpdateSpeed ();
				}
			}
		} else {
			aList [alistCount++] = a;
			if (alistCount >= calcCount) { //修改角力减速效果
				// aList 减速 
				dragSpeed -= aList.Sum () / calcCount;
				aList = new float[calcCount];
				alistCount = 0;
				if (dragSpeed < 0) {
					dragSpeed = -dragSpeed;
					currDir = -currDir;
				}
				UpdateSpeed ();
			}
		}
	}


	//计算滑屏的角度变化
	int CalcDir(Vector2 pos, Vector2 v, out float a)
	{
		a = 0;
		// Screen.width >> 1 is half the width with integer division.
		Vector2 c = new Vector2 (Screen.width >> 1, Screen.height >> 1);
		Vector2 p = pos - c;
		Vector2 p1 = p - v;

		float pm = p1.magnitude;
		float cm = p.magnitude;

		if (pm < 100 || cm < 100) {
			return 0;
		}

		// d is the z part of the cross product of p1 and p; a is the angle between them in
		// degrees. A positive d (counter-clockwise in screen coordinates, where y grows upward)
		// returns 1, a negative d returns -1, and collinear points return 0. Example: p1 = (200,
		// 0) and p = (0, 200) give a = 90 and d = 40000, so 1.
		float d = p1.x * p.y - p1.y * p.x;
		float cos = (p1.x * p.x + p1.y * p.y) / pm / cm;

		a = Mathf.Acos (cos) * 180 / 3.1415926f;
		if (d > 0) {
			return 1;
		}

		if (d < 0) {
			return -1;
		}

		return 0;
	}


	//重制游戏界面
	void Reset()
	{       
		m_aniFrame = 0;
		m_inResultState = false;
		aList = new float[calcCount];
		alistCount = 0;
		rotationAll = 0;
		currMoveNum = 0;
		currSpeed = 0;
		frameCount = 0;
		m_pointDown = false;
		currDir = 0;
		dragSpeed = 0;
		if (role != null) {
			role.transform.rotation = Quaternion.identity;
		}

		if (m_roleRunEffect != null) 
		{
			m_roleRunEffect.transform.rotation = Quaternion.identity;
		}

		UpdateUI ();
	}


	//展示滚动结束时的结果
	void ShowResult()
	{	
		AllInOneSDK.LoadAd ("16002");

		for (int i = 0; i < m_roleRunEffectParticleList.Count; i++) 
		{
			m_roleRunEffectParticleList [i].startColor = m_roleRunEffectParticleColorList [i] / 255f;
		}

		m_gameNumberObject.gameObject.SetActive (false);
		DisplayGreateObject (false);	//隐藏Greate信息
		m_inResultState = true;
		m_pointDown = false;
		resultObj.SetActive (true);
		role.SetActive (false);
		m_gameUiObject.SetActive (false);
		m_scoreDisplayList.Clear ();
		m_scoreDisplayIndex = 0;
		m_greateIndex = 1;

		//等待结果状态标记为关闭
		m_inWaitResultState = false;

		//总回合数
		m_currentScore = Mathf.FloorToInt (rotationAll / 360f);
		currScoreTxt.text = m_currentScore.ToString ();
		MainTitleUiScript.AddGold (m_currentScore);

		if (m_currentScore > bestRound) 
		{
			bestRound = m_currentScore;
			MainTitleUiScript.m_bestScore = m_currentScore;
			PlayerPrefs.SetInt (GameTool.SAVE_BEST, m_currentScore);
		}
		bestScoreTxt.text = bestRound.ToString ();

		MainTitleUiScript.m_totalSpins += m_currentScore;
		PlayerPrefs.SetInt(GameTool.SAVE_TOTAL_SPINS,MainTitleUiScript.m_totalSpins);
		allScoreTxt.text = MainTitleUiScript.m_totalSpins.ToString ();
		m_resultCollectText.text = m_currentScore.ToString ();

		//---------------数据上传--------------
		SendDataToServer ();
	}


	//游戏界面金币和总次数滚动动画
	void ScoreUiAniManager()
	{
		//*******如果在点击再玩一次或者点击滚动条的时候，停止下列执行
		if (m_inResultState) 
		{
			return;
		}

		//*******金币处理方式*******
		int p_goldValue = int.Parse (m_coinValueText.text);
		int p_changeValue = Mathf.Abs(p_goldValue - MainTitleUiScript.m_gold) / 20; 
		if (p_changeValue <= 0) 
		{
			p_changeValue = 1;
		}
		if (p_goldValue <= MainTitleUiScript.m_gold) 
		{
			p_goldValue = p_goldValue + p_changeValue;
			if (p_goldValue > MainTitleUiScript.m_gold) 
			{
				p_goldValue = MainTitleUiScript.m_gold;
			}
		}
		// When the values are equal both branches run and each clamps back, so the value stays
		// put.
		if (p_goldValue >= MainTitleUiScript.m_gold) 
		{
			p_goldValue = p_goldValue - p_changeValue;
			if (p_goldValue < MainTitleUiScript.m_gold)
			{
				p_goldValue = MainTitleUiScript.m_gold;
			}
		}
		m_coinValueText.text = p_goldValue.ToString ();

		//*******总次数处理*******
		int p_totalValue = int.Parse (m_TotalSpinText.text);
		if (p_totalValue <= MainTitleUiScript.m_totalSpins) 
		{
			p_totalValue += 1;
			if (p_totalValue > MainTitleUiScript.m_totalSpins) 
			{
				p_totalValue = MainTitleUiScript.m_totalSpins;
			}
		}
		m_TotalSpinText.text = p_totalValue.ToString ();
	}


	//Grate显示界面
	void DisplayGreateObject(bool _isOpen,float _value = -1)
	{
		//最开始是全部隐藏，特殊情况即游戏开始后，不需要显示Great信息，其他情况全部隐藏
		m_GreateObject.transform.FindChild ("Greate0").gameObject.SetActive(false);
		m_GreateObject.transform.FindChild ("Greate1_1").gameObject.SetActive(false);
		m_GreateObject.transform.FindChild ("Greate1_2").gameObject.SetActive(false);
		m_GreateObject.transform.FindChild ("Greate1_3").gameObject.SetActive(false);
		m_GreateObject.transform.FindChild ("Greate1_4").gameObject.SetActive(false);
		m_GreateObject.transform.FindChild ("Greate2").gameObject.SetActive(false);
		if (!_isOpen) 
		{
			return;
		}
		m_greateStartTime = Time.time;
		Transform p_object = null;
		if (_value >= 0.91f) {    //等级1
			if (m_greateIndex > 4) {
				p_object = m_GreateObject.transform.FindChild ("Greate2");
				m_audioManager.FindChild ("AudioGreateObject/3").GetComponent<AudioSource> ().Play ();
			}
			else {
				p_object = m_GreateObject.transform.FindChild ("Greate1_" + m_greateIndex);
				m_greateIndex++;
				m_audioManager.FindChild ("AudioGreateObject/2").GetComponent<AudioSource> ().Play ();
			}
		} 
		else 		//等级0
		{		
			m_greateIndex = 1;
			p_object = m_GreateObject.transform.FindChild ("Greate0");
			m_audioManager.FindChild ("AudioGreateObject/1").GetComponent<AudioSource> ().Play ();
		}
		p_object.gameObject.SetActive (true);

		//-----动画处理------

		p_object.GetComponent<TweenScale> ().ResetToBeginning ();
		p_object.GetComponent<TweenScale> ().Play ();

		p_object.GetComponent<TweenAlpha> ().ResetToBeginning ();
		p_object.GetComponent<TweenAlpha> ().Play ();

		for (int i = 0; i < p_object.childCount; i++) 
		{
			p_object.GetChild (i).GetComponent<TweenAlpha> ().ResetToBeginning ();
			p_object.GetChild (i).GetComponent<TweenAlpha> ().Play ();
		}
	}


	//游戏界面Great广告界面
	void GreateObjectTimeManager()
	{
		if (m_GreateObject.activeSelf == true) 
		{
			if (Time.time - m_greateStartTime >= TableManager.GetInstance().miscTable.GetById("time").parameterA)	
			{
			}
		}
	}


	/// <summary>
	/// Sets the message, restarts each alpha tween on the notice together with the text's tween at
	/// the same index, and makes the notice visible.
	/// </summary>
	public void ShowNotice(string _value)
	{
		Text p_textObject = m_noticeObject.FindChild ("Text").GetComponent<Text> ();
		p_textObject.text = _value;

		TweenAlpha[] p_alphaArray = m_noticeObject.GetComponents<TweenAlpha> ();
		TweenAlpha[] p_textAlphaArray = p_textObject.GetComponents<TweenAlpha> ();

		for (int i = 0; i < p_alphaArray.Length; i++) 
		{
			p_alphaArray [i].ResetToBeginning ();
			p_alphaArray [i].Play ();

			p_textAlphaArray [i].ResetToBeginning ();
			p_textAlphaArray [i].Play ();
		}

		if (!m_noticeObject.gameObject.activeSelf)
		{
			m_noticeObject.gameObject.SetActive (true);
		} 
	}


	/// <summary>
	/// true shows the play face of all three ad buttons and false the loading face;
	/// OnClickAccountMoiveButton refuses presses while the loading face is active.
	/// </summary>
	void OpenMoiveButton(bool _open)
	{
		//结算界面
		m_accountMoiveButton.transform.FindChild ("PlayObject").gameObject.SetActive (_open);
		m_accountMoiveButton.transform.FindChild ("LoadingObject").gameObject.SetActive (!_open);

		//游戏界面
		m_gameMoiveButton.transform.FindChild ("PlayObject").gameObject.SetActive (_open);
		m_gameMoiveButton.transform.FindChild ("LoadingObject").gameObject.SetActive (!_open);

		//商店界面
		m_shopMoiveButton.transform.FindChild ("PlayObject").gameObject.SetActive (_open);
		m_shopMoiveButton.transform.FindChild ("LoadingObject").gameObject.SetActive (!_open);
	}



	/// <summary>
	/// Reward-ad handler: credits the advertising_coin amount from the misc table, shows a notice
	/// and lifts the press lock early.
	/// </summary>
	void PlayMoiveFinishCallback(object _object)
	{
		Debug.Log ("-----------------------------------------------------------------PlayMoiveFinishCallback");
		MainTitleUiScript.AddGold (TableManager.GetInstance ().miscTable.GetById ("advertising_coin").parameterA);

		ShowNotice (MainTitleUiScript.m_languageTool.Word (22));
		m_canPressMoive = true;
	}


	/// <summary>
	/// A reward ad has been preloaded, so all ad buttons switch to their play face.
	/// </summary>
	void ReloadMoiveFinishCallback(object _object)
	{
		Debug.Log ("-----------------------------------------------------------------ReloadMoiveFinishCallback");
		OpenMoiveButton (true);
	}


	/// <summary>
	/// After a failed load, immediately requests another reward ad.
	/// </summary>
	void ReloadMoiveFailCallback(object _object)
	{
		Debug.Log ("-----------------------------------------------------------------ReloadMoiveFailCallback");
		AllInOneSDK.LoadRewardAd ("16004");
	}


	//金币状态处理
	void PlayGoldResultAni(int _gold)
	{
		int p_goldIntervalCount = (_gold / 8) + 3;
		if (_gold <= 0) 
		{
			p_goldIntervalCount = 0;
		}

		for (int i = 0; i < p_goldIntervalCount; i++) 
		{
			GameObject p_goldGameObject = Instantiate (m_goldPrefab) as GameObject;
			p_goldGameObject.transform.parent = m_goldEndObject.parent;
			p_goldGameObject.transform.localScale = Vector3.one;
			p_goldGameObject.transform.localPosition = new Vector3(Random.Range(-100,100),Random.Range(-100,100),-1000);
			TweenTransform p_tweenTransform = p_goldGameObject.transform.GetComponent<TweenTransform> ();
			// The start point is the coin's own transform at its random position.
			p_tweenTransform.from = p_tweenTransform.transform;
			p_tweenTransform.to = m_goldEndObject.transform;
			p_tweenTransform.AddOnFinished (delegate {
				Object.DestroyObject(p_goldGameObject);
			});
			p_tweenTransform.ResetToBeginning ();
			p_tweenTransform.Play ();

		}
	}


	//---------------数据上传------------------
	void SendDataToServer()
	{
		string p_strDeviceID = SystemInfo.deviceUniqueIdentifier;

		string content = "role_id=" + p_strDeviceID + "&circle=" + bestRound;
		string sendContent = m_serverUrl + "/zjtlOperate/insertex?" + content + "&ip=127.0.0.1";
		Debug.Log ("SendDataToServer  sendContent = " + sendContent);

		transform.GetComponent<HttpTool> ().Get (sendContent, SendScoreCallback);
	}


	/// <summary>
	/// Ignores the upload response and asks the server for this device's rank.
	/// </summary>
	void SendScoreCallback(string _value)
	{
		string p_strDeviceID = SystemInfo.deviceUniqueIdentifier;

		string getRankUrl = m_serverUrl + "/zjtlOperate/selects?role_id=" + p_strDeviceID;
		transform.GetComponent<HttpTool> ().Get (getRankUrl, SendRankCallback);
	}

	/// <summary>
	/// The rank shown is the text between the first two double quotes of the response.
	/// </summary>
	void SendRankCallback(string _value)
	{
		m_accountRankValueText.text = _value.Split ('"')[1];
	}


	//更新图标
	void UpdateUI()
	{
		UpdateMoveCount ();
		UpdateSpeedBar ();
	}

	//更新移动次数
	private void UpdateMoveCount()
	{
		maxMoveNum = TableManager.GetInstance ().miscTable.GetById ("game_number").parameterA;
		m_timesCountText.text = (maxMoveNum - currMoveNum).ToString ();
	}


	//转盘转速状态栏的变化
	private void UpdateSpeedBar()
	{        
		float p_speed = currSpeed / 5f;

		m_speedBar.fillAmount = (p_speed >= 0 ? p_speed : -p_speed) / TableManager.GetInstance ().miscTable.GetById ("maxspeed").parameterA;
		float rotate = 360 * m_speedBar.fillAmount;

		m_speedArrow.localEulerAngles = new Vector3 (0, 0, -rotate);

		int p_round = Mathf.FloorToInt(rotationAll / 360f);

		m_spinText.text = p_round.ToString ();

		m_speedText.text = ((int)currSpeed / 5).ToString ();

		WeightManager ();		//跟随滚动条更新，角色本身的控制力也会跟着变化

		//展示数字滚动动画,每次滚动出不一样的整数划分
		if(m_scoreDisplayList != null)
		{
			int p_lastRound = m_scoreDisplayList.Count > 0 ? m_scoreDisplayList [m_scoreDisplayList.Count - 1] : 0;
			if (p_round > 0 && p_round > p_lastRound && !m_scoreDisplayList.Contains (p_round)) 
			{
				m_scoreDisplayList.Add (p_round);
			}		
		}
	}


	/// <summary>
	/// Plays queued turn counts one at a time, starting the next only after the number object's
	/// current animation has finished.
	/// </summary>
	void ScoreDisplayManager()
	{
		if (m_scoreDisplayList == null)
		{
			return;
		}
		if (m_scoreDisplayList.Count <= 0)
		{
			return;
		}
		if (m_gameNumberObject.m_isInAni) 
		{
			return;
		}
		if (m_scoreDisplayIndex >= m_scoreDisplayList.Count)
		{
			return;
		}

		int p_value = m_scoreDisplayList [m_scoreDisplayIndex];
		m_gameNumberObject.StartNumber (p_value);
		m_scoreDisplayIndex++;
	}
}
