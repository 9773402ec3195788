/*
 * Drives the title screen. Awake starts table loading, wires the play button, collects the
 * background objects under the sibling BgObject and sets the button label. Clicking play loads
 * saved progress from PlayerPrefs into static fields, then hides this screen and shows the game
 * objects. AddGold and ChangeBg are static so that other code can update the saved gold and
 * background. ChangeBg depends on Awake having filled m_bgList first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System.Collections.Generic;
using System.Linq;

public class MainTitleUiScript : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by all instances; index i holds the object named Bg(i+1).
    /// </summary>
    private static List<GameObject> m_bgList;

    public GameObject m_Game;
    public Button m_buttonPlay;
    public GameObject m_tuoluo;

    public static int m_gold;
    public static int m_totalSpins;
    public static List<int> m_hasSpinsList;//目前拥有转盘
    public static int m_currentSpinId;

    public static int m_currentBgId;
    public static int m_bestScore;//最高记录

    public static LocalLanguageTool m_languageTool;

    void Awake()
    {
        TableManager.GetInstance().Init(new List<string>(), 2);
        StartCoroutine(TableManager.GetInstance().DownloadTables());


        m_buttonPlay.onClick.AddListener(() => {
            OnClickButtonPlay(m_buttonPlay.gameObject);
        });

        m_bgList = new List<GameObject>();
        var BgObjects = transform.parent.FindChild("BgObject");
        // Looks up Bg1 to BgN by name, where N is BgObject's child count, rather than by child
        // index.
        for (int i = 0; i < BgObjects.childCount; i++)
        {
            m_bgList.Add(BgObjects.FindChild("Bg" + (i + 1)).gameObject);
        }

        m_languageTool = new LocalLanguageTool();
        m_buttonPlay.transform.FindChild("Text").GetComponent<Text>().text = m_languageTool.Word(1);
    }

    void InitGameSaveData()
    {
        m_gold = PlayerPrefs.GetInt(GameTool.SAVE_GOLD, GameTool.DEFAULT_GOLD);
        m_totalSpins = PlayerPrefs.GetInt(GameTool.SAVE_TOTAL_SPINS, 0);

        //	"SPINID_"赋值
        PlayerPrefs.SetInt(GameTool.SAVE_SPIN_LIST + GameTool.DEFAULT_SPIN_ID, 1);
        m_hasSpinsList = new List<int>();
        var itemTable = TableManager.GetInstance().itemTable;
        for (int i = 0; i < itemTable.elements.Count; i++)
        {
            ItemInfo itemInfo = itemTable.elements[i];

            //转动背景
            if (itemInfo.type == 1)
            {
                // Per-item key, such as SPINID_5 for id 5; a value of 0, or no saved value, means
                // not owned.
                int owned = PlayerPrefs.GetInt(GameTool.SAVE_SPIN_LIST + itemInfo.id, 0);
                if (owned > 0)
                {
                    m_hasSpinsList.Add(itemInfo.id);
                }
            }
            //购买部份
            else if (IAPDemo1.Instance != null)
            {

                // Other item types count as owned when the store product with id "shop" plus the
                // item id (for example shop7) has a receipt. These items are skipped entirely
                // while IAPDemo1.Instance is null.
                Product pProduct = IAPDemo1.Instance.m_Controller.products.all.FirstOrDefault(p => p.definition.id == "shop"+itemInfo.id);
                if (pProduct != null && pProduct.hasReceipt)
                {
                    m_hasSpinsList.Add(itemInfo.id);
                }
            }
        }

        m_currentSpinId = PlayerPrefs.GetInt(GameTool.SAVE_USE_SPIN, GameTool.DEFAULT_SPIN_ID);

        m_currentBgId = PlayerPrefs.GetInt(GameTool.SAVE_BG_ID, 1);
        // Reapplies the saved background, which also writes it back to PlayerPrefs.
        ChangeBg(m_currentBgId);

        m_bestScore = PlayerPrefs.GetInt(GameTool.SAVE_BEST, 0);

        Debug.Log("InitGameSaveData success");
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void OnClickButtonPlay(GameObject _button)
    {
        // Save data is loaded on each click, not at startup.
        InitGameSaveData();

        m_tuoluo.SetActive(true);
        gameObject.SetActive(false);
        m_Game.SetActive(true);
    }

    public static void AddGold(int _gold)
    {
        // Updates the static total and saves it at once.
        m_gold += _gold;
        PlayerPrefs.SetInt(GameTool.SAVE_GOLD, m_gold);
    }

    public static void ChangeBg(int _bgId)
    {
        m_currentBgId = _bgId;

        PlayerPrefs.SetInt(GameTool.SAVE_BG_ID, m_currentBgId);

        // Deactivates every background and reactivates only the one at index bgId-1, so bgId 2
        // shows Bg2, while an id outside 1 to the count leaves all of them hidden.
        for (int i = 0; i < m_bgList.Count; i++)
        {
            m_bgList[i].SetActive(false);
            if (i + 1 == m_currentBgId)
            {
                m_bgList[i].SetActive(true);
            }
        }
    }
}
