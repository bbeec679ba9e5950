/*
 * Shows one team slot on the map. Awake clears the slot and registers a click that forwards the
 * stored hero to the delegate. SetMapHeroObj fills the rank markers and replaces the equipped hero
 * figure as a child of this object. Init empties the slot again, and m_IsInit records whether the
 * slot is empty.
 */
using static GData;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// 各英雄展示界面
/// </summary>
public class MapTeamHero : MonoBehaviour
{
    #region MapTeamHero control

    public UISprite m_BG;                             // BG
    public GameObject[] m_RankObjs;                   // MapHeroObjRank

    #endregion

    #region 当前英雄数据

    public delegate void MapTeamHeroDelegate(DB_HERO_DATA aDBHeroData);
    public MapTeamHeroDelegate m_MapTeamHeroDelegate;
    [HideInInspector]
    public HeroEquipAttach m_HeroEquipAttachObj;
    public DB_HERO_DATA m_DBHeroData;
    private DB_EQUIP_DATA m_DBEquipData;
    [HideInInspector]
    public bool m_IsInit;

    #endregion

    private void Awake()
    {
        Init();
        UIEventListener.Get(this.gameObject).onClick = (GameObject obj) =>
        {
            if (m_DBHeroData != null && m_MapTeamHeroDelegate != null)
            {
                m_MapTeamHeroDelegate(m_DBHeroData);
            }
        };
    }

    /// <summary>
    /// 创建地图上组队显示界面
    /// </summary>
    /// <param name="aDBHeroData">数据</param>
    /// <param name="func">需传的method</param>
    public void SetMapHeroObj(DB_HERO_DATA aDBHeroData, MapTeamHeroDelegate func)
    {
        this.m_DBHeroData = aDBHeroData;
        // m_DBHeroData is set before the checks, so a hero without equipment keeps its data while
        // the figure, ranks and delegate stay unchanged.
        if (m_DBHeroData == null)
            return;
    
        m_DBEquipData = PlayerParams.GetHeroSetEquip(m_DBHeroData);
        if (m_DBEquipData == null)
            return;

        this.m_IsInit = false;
        this.m_MapTeamHeroDelegate = func;
        for (int i = 0; i < m_RankObjs.Length; i++)
        {
            // Markers below the rank are shown: rank 3 turns on entries 0, 1 and 2.
            m_RankObjs[i].SetActive(i < m_DBHeroData.rank);
        }
        if (m_HeroEquipAttachObj != null)
        {
            // DestroyImmediate removes the old figure at once, so it never overlaps the new one in
            // the same frame.
            DestroyImmediate(m_HeroEquipAttachObj.gameObject);
        }
        this.m_HeroEquipAttachObj = HeroEquipAttach.CreateSD();
        m_HeroEquipAttachObj.AddHeroSDObj(m_DBHeroData.HeroData.id, m_DBEquipData.EquipData.id, m_DBEquipData.cElement, m_DBEquipData.lUniqueID);
        m_HeroEquipAttachObj.SetStay();
        m_HeroEquipAttachObj.gameObject.layer = gameObject.layer;
        m_HeroEquipAttachObj.transform.parent = gameObject.transform;
        m_HeroEquipAttachObj.transform.localPosition = new Vector3(0, -45, -4);
        // Scale is 90% of the hero's fScale, so 1.2 gives 1.08; the z scale is 0.
        m_HeroEquipAttachObj.transform.localScale = new Vector3(m_DBHeroData.HeroData.fScale * 0.9f, m_DBHeroData.HeroData.fScale * 0.9f, 0f);


    }

    public void Init()
    {
        if (m_HeroEquipAttachObj != null)
        {
            DestroyImmediate(m_HeroEquipAttachObj.gameObject);
        }
        foreach (GameObject rankObj in m_RankObjs)
        {
            rankObj.SetActive(false);
        }
        // Clearing the delegate and data makes later clicks do nothing until SetMapHeroObj runs
        // again.
        this.m_IsInit = true;
        this.m_MapTeamHeroDelegate = null;
        this.m_DBHeroData = null;
    }
}
