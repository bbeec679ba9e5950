/*
 * Drives one formation slot of the team screen, showing a hero's background, level, name, rank
 * icons and an equipped hero model, or an empty frame once cleared. A hero enters a slot through
 * ClickAddTeam, which reads the hero picked in TeamWnd, asks RemoverTeamHero to clear any current
 * occupant and then fills the slot through SetData and LoadHeroSD. RemoverTeamHero restores the
 * hero's list entry and calls CloseTeamHero to empty the slot. Selection is shared through
 * TeamList.g_Instance.m_SelsctTeamHero, TeamWnd.g_Instance.m_SelsctObj and m_SelHeroObjList, and
 * m_UpDataFlag carries a refused removal back to ClickAddTeam.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Collections.Generic;
using TELRELIN.GameData;
using System.Linq;

public class TeamHero : BaseWnd
{
    /// <summary>
    /// Slot background from Atlas3; CloseTeamHero sets sprite 0143 and SetData sets 0144, so the
    /// sprite name marks an empty or a filled slot.
    /// </summary>
    public UISprite    m_SpriteGB;
    /// <summary>
    /// Parent transform the hero model is attached to in LoadHeroSD.
    /// </summary>
    public Transform   m_HeroTrans;
    /// <summary>
    /// Rank icons; SetData shows as many of them as the hero's rank and hides the rest.
    /// </summary>
    public UISprite[]  m_HeroRank;
    public UILabel     m_LevelNam;
    /// <summary>
    /// Selection highlight; SelectTeamHero and the drag hit test in TeamHeroObj turn it off on
    /// every slot before turning it on for one.
    /// </summary>
    public GameObject  m_SelectFrom;
    public UILabel     m_HeroName;
    /// <summary>
    /// Exit button; its click passes its own GameObject to RemoverTeamHero, which enables the check
    /// that keeps at least one hero in the team.
    /// </summary>
    public GameObject    m_ExitBtn;
    public UILabel     m_ComboDes;

    [HideInInspector]
    public HeroEquipAttach m_HeroEquipAttachObj = null;
    [HideInInspector]
    public DB_HERO_DATA m_DBHero = null;

    /// <summary>
    /// Created on the first combo text and reused, so later texts restart the same tween instead of
    /// adding another finish callback.
    /// </summary>
    private TweenPosition comboDesTween;
    /// <summary>
    /// Set false by RemoverTeamHero whenever it refuses a removal and set true only by
    /// CloseTeamHero; ClickAddTeam reads it after asking for removal to decide whether it may place
    /// the new hero.
    /// </summary>
    private bool m_UpDataFlag = true;

    void Awake()
    {       
        // Exit click removes the hero, a tap selects the slot and a press opens the hero detail
        // window.
        UIEventListener.Get(m_ExitBtn).onClick           = RemoverTeamHero;        
        UIEventDispatcher.Get(gameObject).onTap          = SelectTeamHero;
        UIEventDispatcher.Get(gameObject).onPressed      = ClickHeroInfo;
    }

    /// <summary>
    /// Fills the slot using the hero's equipment found through GData.PlayerParams. Each failed
    /// lookup logs a warning and returns; m_DBHero is stored before those lookups, so a failure
    /// leaves it set while the visuals keep their previous state.
    /// </summary>
    public void SetData(DB_HERO_DATA heroDBData)
    {
        if (heroDBData == null)
        {
            Debug.LogWarning("DB_HERO_DATA is Null");
            return;
        }
        m_DBHero      = heroDBData;

        _HERODATA_ heroData = TELRELIN.GameData._GAMEDATA_<uint, _HERODATA_>.GetData(heroDBData.heroID);

        if (heroData == null)
        {
            Debug.LogWarning("HERODATA is Null");
            return;
        }

        DB_EQUIP_DATA equipDBData = GData.PlayerParams.GetHeroSetEquip(heroDBData);
        if(equipDBData == null)
        {
            Debug.LogWarning("DB_EQUIP_DATA is Null");
            return;
        }

        _EQUIPDATA_ equipData = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(equipDBData.uEquipID);
        if (equipData == null)
        {
            Debug.LogWarning("EQUIPDATA is Null");
            return;
        }

        m_SpriteGB.atlas = GData.dataLoadManager.LoadAtlas("Atlas/Atlas3");
        m_SpriteGB.spriteName = "0144";
        m_LevelNam.text = "LV." + heroDBData.level;
        m_HeroName.text = heroData.pName;
        m_LevelNam.gameObject.SetActive(true);

        // Name and exit button are shown only while the team window exists; elsewhere only level
        // and rank icons are shown.
        if (TeamWnd.g_Instance != null)
        {
            m_HeroName.gameObject.SetActive(true);
            m_ExitBtn.gameObject.SetActive(true);
        }

        // Example: rank 3 with five icons activates indices 0, 1 and 2 (i + 1 <= 3) and hides
        // indices 3 and 4.
        for (int i = 0; i < m_HeroRank.Length; ++i)
        {
            if (i + 1 <= heroDBData.rank)
            {
                m_HeroRank[i].gameObject.SetActive(true);
            }
            else
            {
                m_HeroRank[i].gameObject.SetActive(false);
            }
        }

        LoadHeroSD(heroData, equipData, equipDBData.cElement, equipDBData.lUniqueID);
    }

    /// <summary>
    /// Works like the one-argument overload, except the equipment comes from the supplied array,
    /// matched by the hero's lEquipUID, instead of from the player's data.
    /// </summary>
    public void SetData(DB_HERO_DATA heroDBData, DB_EQUIP_DATA[] equipDBData)
    {
        if (heroDBData == null)
        {
            Debug.LogWarning("DB_HERO_DATA is Null");
            return;
        }
        m_DBHero = heroDBData;

        _HERODATA_ heroData = TELRELIN.GameData._GAMEDATA_<uint, _HERODATA_>.GetData(heroDBData.heroID);

        if (heroData == null)
        {
            Debug.LogWarning("HERODATA is Null");
            return;
        }

        DB_EQUIP_DATA equipDBData1 = equipDBData.FirstOrDefault(r => r.lUniqueID == heroDBData.lEquipUID);
        if(equipDBData1 == null)
        {
            Debug.LogWarning("DB_EQUIP_DATA is Null");
            return;
        }

        _EQUIPDATA_ equipData = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(equipDBData1.uEquipID);
        if (equipData == null)
        {
            Debug.LogWarning("EQUIPDATA is Null");
            return;
        }

        m_SpriteGB.atlas = GData.dataLoadManager.LoadAtlas("Atlas/Atlas3");
        m_SpriteGB.spriteName = "0144";
        m_LevelNam.text = "LV." + heroDBData.level;
        m_HeroName.text = heroData.pName;
        m_LevelNam.gameObject.SetActive(true);

        if (TeamWnd.g_Instance != null)
        {
            m_HeroName.gameObject.SetActive(true);
            m_ExitBtn.gameObject.SetActive(true);
        }

        for (int i = 0; i < m_HeroRank.Length; ++i)
        {
            if (i + 1 <= heroDBData.rank)
            {
                m_HeroRank[i].gameObject.SetActive(true);
            }
            else
            {
                m_HeroRank[i].gameObject.SetActive(false);
            }
        }

        LoadHeroSD(heroData, equipData, equipDBData1.cElement, equipDBData1.lUniqueID);
    }

    /// <summary>
    /// Shows the combo text moving toward (0, 70, -10) over 1.3 seconds, and OnComboDesTweenFinish
    /// hides it when the tween ends; a null or empty text hides the label at once.
    /// </summary>
    public void ShowComboDes(string stPassiveDes)
    {
        if (!string.IsNullOrEmpty(stPassiveDes))
        {
            m_ComboDes.text = stPassiveDes;
    
            m_ComboDes.SetActive(true);

            if(comboDesTween == null)
            {
                comboDesTween = TweenPosition.Begin(m_ComboDes.gameObject, 1.3f, new Vector3(0f, 70f, -10f));
                EventDelegate ed = new EventDelegate(OnComboDesTweenFinish);
                comboDesTween.AddOnFinished(ed);
            }
            else
            {
                comboDesTween.ResetToPlay();
            }

        }
        else
            m_ComboDes.SetActive(false);
       
    }

    public void OnComboDesTweenFinish()
    {
        m_ComboDes.SetActive(false);  
    }

    /// <summary>
    /// Destroys the old model immediately so two never exist together, then creates one for the
    /// hero, equipment, element and equipment unique ID, sets it to stay, moves it to the Main
    /// layer and places it 72 units below m_HeroTrans.
    /// </summary>
    private void LoadHeroSD(_HERODATA_ heroData, _EQUIPDATA_ equipData, byte bElement ,long lUID)
    {
        if (m_HeroEquipAttachObj != null)
        {
            UnityEngine.Object.DestroyImmediate(m_HeroEquipAttachObj.gameObject);
        }
        
        m_HeroEquipAttachObj = HeroEquipAttach.CreateSD();
        m_HeroEquipAttachObj.AddHeroSDObj(heroData.id, equipData.id, bElement, lUID);
        m_HeroEquipAttachObj.SetStay();

        NGUITools.SetLayer(m_HeroEquipAttachObj.gameObject, LayerMask.NameToLayer("Main"));
        GameMainObject.InitTransform(m_HeroTrans, m_HeroEquipAttachObj.gameObject.transform, new UnityEngine.Vector3(0f, -72f, 0f));
        // Shrunk to 0.9 while the main map window exists, otherwise full size.
        m_HeroEquipAttachObj.gameObject.transform.localScale = MainMapWnd.g_Instance == null ? new Vector3(1f, 1f, 1f) : new Vector3(0.9f, 0.9f, 0.9f);
    }

    /// <summary>
    /// 點中已加入陣的勇者
    /// </summary>
    public void SelectTeamHero(GameObject obj = null)
    {       
        // Selection only happens in the formation screen: an active main map, an active activity
        // map or any PVP window ends the call without change.
        if (MainMapWnd.g_Instance != null && MainMapWnd.g_Instance.gameObject.activeSelf)
        {
            return;
        }

        if (ActivityMapWnd.g_Instance != null && ActivityMapWnd.g_Instance.gameObject.activeSelf)
        {
            return;
        }

        if (PVPWnd.g_Instance != null)
        {
            return;
        }

        // Clears every slot's highlight so that only this slot shows as selected; it is recorded
        // as the target for the next hero picked from the list.
        foreach(TeamHero tempTeamHeroObj in TeamList.g_Instance.m_TeamObj)
        {
            tempTeamHeroObj.m_SelectFrom.SetActive(false);
        }

        m_SelectFrom.SetActive(true);
        TeamList.g_Instance.m_SelsctTeamHero = this;
    }

    /// <summary>
    /// 點中的勇者加入陣
    /// </summary>
    public void ClickAddTeam(bool flag = true)
    {
        // Does nothing unless the team window has a hero picked in its list; that picked hero is
        // the one placed here.
        if (TeamWnd.g_Instance != null && TeamWnd.g_Instance.m_SelsctObj != null)
        {
            DB_HERO_DATA heroData = TeamWnd.g_Instance.m_SelsctObj.m_DBHeroData;
            long uID = TeamWnd.g_Instance.m_SelsctObj.m_DBHeroData.lUniqueID;
            // With flag true, a hero whose unique ID already sits in any slot is refused with
            // message 3005; passing false skips this check.
            if(flag && TeamList.g_Instance.m_TeamObj.Any(x=> x.m_DBHero != null && x.m_DBHero.lUniqueID == uID))    
            {
                CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(3005));
                return;
            }

            // A hero can only be placed when both its stored equipment and that equipment's game
            // data exist, else message 3014 appears.
            DB_EQUIP_DATA equipDBData = GData.PlayerParams.GetHeroSetEquip(heroData);
            if (equipDBData == null )
            {
                CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(3014));
                return;
            }

            _EQUIPDATA_ equipData = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(equipDBData.uEquipID);
            if (equipData == null)
            {
                CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(3014));
                return;
            }

            // An occupied slot is emptied first. RemoverTeamHero gets no object here, so its
            // at-least-one-hero check is skipped and only the required-hero rule can refuse; a
            // refusal leaves m_UpDataFlag false and skips the placement below.
            if(m_DBHero != null )
            {
                RemoverTeamHero();
            }

            if (m_UpDataFlag)
            {
                m_DBHero = TeamWnd.g_Instance.m_SelsctObj.m_DBHeroData;
                SetData(m_DBHero);
                // The list entry is greyed and its label replaced with text 3004 to mark it as
                // placed; RemoverTeamHero undoes this when the hero leaves.
                TeamWnd.g_Instance.m_SelsctObj.m_HeroIcon.color = Color.gray;
                TeamWnd.g_Instance.m_SelsctObj.m_LevelNum.color = Color.red;
                TeamWnd.g_Instance.m_SelsctObj.m_LevelNum.text = _STRINGDATA_.GetString(3004);
                TeamWnd.g_Instance.m_SelHeroObjList.Add(TeamWnd.g_Instance.m_SelsctObj);

            }
        }
    }

    /// <summary>
    /// Press handler: for an occupied slot it sends the team data through TeamList, selects the
    /// slot, queues the hero detail window as the main screen controller's next window, advances,
    /// then hides whichever team, main map and activity map windows exist.
    /// </summary>
    public void ClickHeroInfo(GameObject obj)
    {
        if(m_DBHero == null)//防止無勇者
        {
            return;
        }
        TeamList.g_Instance.SendTeamHeroData();

        SelectTeamHero();

        HeroDetailWnd heroInfoWnd       = HeroDetailWnd.CreateHeroDetailWnd(false);

        heroInfoWnd.setHeroData(m_DBHero);
        m_MainScreenControll.m_NextWnd  = heroInfoWnd;
           
        m_MainScreenControll.m_NextWnd.transform.parent  = m_MainScreenControll.transform;
        m_MainScreenControll.m_NextAction                = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.NextStep();

        if (TeamWnd.g_Instance   != null)
            TeamWnd.g_Instance.gameObject.SetActive(false);
        if (MainMapWnd.g_Instance != null)
            MainMapWnd.g_Instance.gameObject.SetActive(false);
        if (ActivityMapWnd.g_Instance != null)
            ActivityMapWnd.g_Instance.gameObject.SetActive(false);
    }

    /// <summary>
    /// Refusals set m_UpDataFlag false and leave the slot unchanged. They cover an empty slot or
    /// missing team window, the hero that Feel mode requires (message 3807), and, for exit button
    /// clicks outside Feel mode, a team of one hero or fewer (message 3016).
    /// </summary>
    public void RemoverTeamHero(GameObject obj = null)
    {
        if (m_DBHero == null || TeamWnd.g_Instance == null)//防止無英雄
        {
            m_UpDataFlag = false;
            return;
        }

        if (TeamWnd.g_Instance.m_OpenType == TeamWnd.OpenType.Feel && TeamWnd.g_Instance.m_NeedHeroId == m_DBHero.heroID)
        {
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(3807));
            m_UpDataFlag = false;
            return;
        }

        if (TeamWnd.g_Instance.m_OpenType != TeamWnd.OpenType.Feel && obj != null)
        {
            List<DB_HERO_DATA> teamHeroDBList = new List<DB_HERO_DATA>();
            // Counts occupied slots; removing the last hero would leave the team empty.
            foreach (TeamHero tempTeamHeroObj in TeamList.g_Instance.m_TeamObj)
            {
                if (tempTeamHeroObj.m_DBHero != null)
                    teamHeroDBList.Add(tempTeamHeroObj.m_DBHero);
            }

            if (teamHeroDBList.Count <= 1)
            {
                CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(3016));
                m_UpDataFlag = false;
                return;
            }
        }

        // Finds this hero's list entry by reference, restores its colours, rewrites its label for
        // the order saved under the HeroOrder preference and drops it from the placed list.
        TeamHeroObj tempTeamHeroObj1 = System.Linq.Enumerable.FirstOrDefault<TeamHeroObj>(TeamWnd.g_Instance.m_SelHeroObjList, (TeamHeroObj x) =>
        {
            return x.m_DBHeroData == m_DBHero;
        });

        if (tempTeamHeroObj1 != null)
        {
            tempTeamHeroObj1.m_HeroIcon.color = Color.white;
            tempTeamHeroObj1.m_LevelNum.color = Color.white;

            tempTeamHeroObj1.OrderLabel((OrderObject.HeroOrderType)PlayerPrefs.GetInt("HeroOrder"));

            TeamWnd.g_Instance.m_SelHeroObjList.Remove(tempTeamHeroObj1);
        }

        CloseTeamHero();
    }

    /// <summary>
    /// 關閉點中的勇者
    /// </summary>
    public void CloseTeamHero()
    {
        // Empties the slot: destroys the model, clears the hero, shows the empty background 0143,
        // hides level, name, exit button and rank icons, and re-arms m_UpDataFlag for the next
        // placement.
        if (m_HeroEquipAttachObj != null)
        {
            UnityEngine.Object.DestroyImmediate(m_HeroEquipAttachObj.gameObject);
        }

        m_DBHero        = null;

        m_SpriteGB.atlas = GData.dataLoadManager.LoadAtlas("Atlas/Atlas3");
        m_SpriteGB.spriteName = "0143";

        m_LevelNam.gameObject.SetActive(false);
        m_HeroName.gameObject.SetActive(false);
        m_ExitBtn.gameObject.SetActive(false);

        m_UpDataFlag = true;

        foreach (UISprite temp in m_HeroRank)
        {
            temp.gameObject.SetActive(false);
        }
    }
}
