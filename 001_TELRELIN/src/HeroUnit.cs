/*
 * Shows one hero as an icon cell in a list. The cell holds references to its sprites, labels and
 * marker objects and fills them from a player hero record or a static hero definition. It passes
 * NGUI click and drag messages on to callbacks that its owner assigns. The usual order is Create,
 * then SetData, then optional extras such as HeroJobSprite and OrderLabel, which read the
 * m_DBHeroData that SetData stores. A cell with no bound record ignores clicks: that covers a cell
 * after ResetData, and a fresh cell whose SetData lookup failed.
 */
using System;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using TELRELIN.GameData.Data_Define;

public class HeroUnit : MonoBehaviour
{
    public UISprite m_Job;
    public UISprite m_HeroPic;
    public UISprite m_RankpPic;
    public GameObject m_HeroInfo;
    public UILabel m_OrderLabel;
    public UILabel m_pName;
    public GameObject m_Mark; //是否勾選
    public GameObject m_Select;
    public UISprite m_Leader; //是否為出戰武將
    public UISprite m_ExclamationMarkSprite;
    public UISprite m_NewSprite;
    [HideInInspector]
    public DB_HERO_DATA m_DBHeroData;

    [HideInInspector]
    public Click m_ClickFunc = null;
    [HideInInspector]
    public delegate void Click(HeroUnit NowHero);

    [HideInInspector]
    public Drag m_DragFunc = null;
    [HideInInspector]
    public delegate void Drag(Vector2 Delta);    

    private UIPanel m_Panel;

    /// <summary>
    /// Adds a second HeroUnit to the same GameObject that shares only the job, portrait, rank and
    /// info references. Labels, marks and callbacks stay null. The copy is disabled, so the enabled
    /// check in OnClick makes it ignore clicks.
    /// </summary>
    public HeroUnit Clone()
    {
        HeroUnit NewObj = gameObject.AddComponent<HeroUnit>();
        NewObj.m_Job = m_Job;
        NewObj.m_HeroPic = m_HeroPic;
        NewObj.m_RankpPic = m_RankpPic;
        NewObj.m_HeroInfo = m_HeroInfo;
        NewObj.enabled = false;
        NewObj.CreatePanel();
        return NewObj;
    }

    private void CreatePanel()
    {
        // Looks up the panel only once and reuses the cached one on later calls.
        if (m_Panel == null)
        {
            m_Panel = UIPanel.Find(transform);
        }
    }

    void OnDrag(Vector2 Delta)
    {
        if (m_DragFunc != null)
        {
            m_DragFunc(Delta);
        }
    }

    public void ResetData()
    {
        // Clearing the record is what makes OnClick stop calling back. The name label, leader icon
        // and badges keep whatever they last showed.
        m_DBHeroData = null;
        m_HeroPic.spriteName = string.Empty;
        // Rank 0 selects the sprite used for an empty slot's rank frame.
        m_RankpPic.spriteName = GData.PlayerParams.GetHeroRankSprite(0);
        
        if (m_Mark != null)
        {
            m_Mark.SetActive(false);
        }
    }

    public void SetData(DB_HERO_DATA hero, bool bShowInfo = true)
    {
        _HERODATA_ HeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(hero.heroID);
        // If the hero ID has no static definition, the method returns before binding, so the cell
        // keeps its earlier state.
        if (HeroData == null)
        {
            return;
        }
        m_DBHeroData = hero;
        m_HeroPic.atlas = GData.dataLoadManager.LoadHeroAtlas("Data/ICON/merc1/merc1", gameObject);
        // Portraits in this atlas are named by the numeric hero ID, so hero 1203 uses sprite
        // "1203".
        m_HeroPic.spriteName = hero.heroID.ToString();
        m_RankpPic.spriteName = GData.PlayerParams.GetHeroRankSprite((int)hero.rank);
        m_pName.text = HeroData.pName;
        if (m_Mark != null)
        {
            m_Mark.SetActive(false);
        }
        // The caller decides whether the info overlay shows. HeroWnd passes true and then hides it
        // again.
        m_HeroInfo.SetActive(bShowInfo);

        ShowLeaderIcon(hero.heroID);
    }

    public void SetData(_HERODATA_ hero,bool bGet)
    {
        if (hero == null)
        {
            return;
        }
        // Builds a stub record with only heroID set, so OnClick still fires. Level, rank and
        // unique ID keep the type's defaults.
        m_DBHeroData = new DB_HERO_DATA();
        m_DBHeroData.heroID = hero.id;
        if (bGet)
        {
            m_HeroPic.atlas = GData.dataLoadManager.LoadHeroAtlas("Data/ICON/merc1/merc1", gameObject);
            m_HeroPic.spriteName = hero.id.ToString();
        }
        else
        {
            m_HeroPic.atlas = GData.dataLoadManager.LoadHeroAtlas("Atlas/Atlas1", gameObject);
            m_HeroPic.spriteName = "unknown";
            gameObject.GetComponent<Collider>().enabled = false;
        }
        m_HeroInfo.SetActive(false);
    }

    /// <summary>
    /// 顯示新武將閃爍
    /// </summary>
    public void ShowExclamationMark()
    {
        m_ExclamationMarkSprite.SetActive(true);
    }

    /// <summary>
    /// 顯示new
    /// </summary>
    public void ShowNew()
    {
        m_NewSprite.SetActive(true);
    }

    /// <summary>
    /// 顯示是否為出戰武將
    /// </summary>
    public void ShowLeaderIcon(uint heroXID)
    {
        // The cell is marked as the leader when its hero ID equals the player's chat picture ID.
        if (GData.PlayerParams.m_ChatPicXid == heroXID)
        {
            m_Leader.gameObject.SetActive(true);
        }
        else
        {
            m_Leader.gameObject.SetActive(false);
        }
    }

    void OnClick()
    {
        if (!enabled)
        {
            return;
        }
        if (m_ClickFunc != null && m_DBHeroData != null)
        {
            m_ClickFunc(this);
        }
    }

    /// <summary>
    /// 單位頭上圖案
    /// </summary>
    public void HeroJobSprite(DB_HERO_DATA dbHero)
    {
        if (dbHero == null)
        {
            return;
        }
        _HERODATA_ data = null;
        data = _GAMEDATA_<uint, _HERODATA_>.GetData(dbHero.heroID);
        if (data == null)
        {
            return;
        }

        string heroJob = string.Empty;
        // Any profession not listed here falls back to the "Saber" sprite.
        switch (data.eProfessionType)
        {
            case _HERODATA_.ProfessionType.Rider:
                heroJob = "Rider";
                break;
            case _HERODATA_.ProfessionType.Caster:
                heroJob = "Caster";
                break;
            case _HERODATA_.ProfessionType.Priest:
                heroJob = "Priest";
                break;
            case _HERODATA_.ProfessionType.Pope:
                heroJob = "Pope";
                break;
            case _HERODATA_.ProfessionType.Archer:
                heroJob = "Archer";
                break;
            default:
                heroJob = "Saber";
                break;
        }
        m_Job.gameObject.SetActive(true);
        m_Job.atlas = GData.dataLoadManager.LoadAtlas("Atlas/Atlas_Battle", false);
        m_Job.spriteName = heroJob;
    }

    /// <summary>
    /// 單位頭上ORDER內容
    /// </summary>
    public void OrderLabel(OrderObject.HeroOrderType orderType)
    {
        // Needs m_DBHeroData to be bound first. An order type with no case below still shows the
        // label, with its old text.
        m_OrderLabel.gameObject.SetActive(true);

        switch (orderType)
        {
            case OrderObject.HeroOrderType.Get: //入手順
                m_OrderLabel.text = "LV." + m_DBHeroData.level.ToString();
                break;

            case OrderObject.HeroOrderType.Rank: //武將位階
                m_OrderLabel.text = "LV." + m_DBHeroData.level.ToString();
                break;

            case OrderObject.HeroOrderType.Attack: //武將攻擊力
                // Shows index 1 of the base attributes, the same slot HeroWnd shows as ATK. Every
                // other case shows the level, so level 12 gives "LV.12".
                m_OrderLabel.text = GData.PlayerParams.GetHeroBaseAttr(m_DBHeroData)[1].ToString();
                break;

            case OrderObject.HeroOrderType.Saber:
                m_OrderLabel.text = "LV." + m_DBHeroData.level.ToString();
                break;

            case OrderObject.HeroOrderType.Rider:
                m_OrderLabel.text = "LV." + m_DBHeroData.level.ToString();
                break;

            case OrderObject.HeroOrderType.Caster:
                m_OrderLabel.text = "LV." + m_DBHeroData.level.ToString();
                break;

            case OrderObject.HeroOrderType.Priest:
                m_OrderLabel.text = "LV." + m_DBHeroData.level.ToString();
                break;

            case OrderObject.HeroOrderType.Pope:
                m_OrderLabel.text = "LV." + m_DBHeroData.level.ToString();
                break;

            case OrderObject.HeroOrderType.Archer:
                m_OrderLabel.text = "LV." + m_DBHeroData.level.ToString();
                break;
        }
    }

    /// <summary>
    /// Creates a cell from the prefab, parents it under tParent and activates it. The caller must
    /// still call SetData.
    /// </summary>
    public static HeroUnit Create(Transform tParent)
    {
        UnityEngine.Object obj = Resources.Load("THSGUIEx/HeroWnd/HeroUnit");
        HeroUnit script = ((GameObject)GameObject.Instantiate(obj)).GetComponent<HeroUnit>();
        GameMainObject.InitTransform(tParent, script.transform);
        script.gameObject.SetActive(true);
        return script;
    }
}
