/*
 * Shows one hero team, chosen by an index from 0 to 5, as a row of TeamHero slots; lets the player
 * page between teams; and posts the edited team to the server. One instance is kept in g_Instance,
 * and both Create and FeelCreate destroy the previous one before loading the prefab. Create reads
 * the stored index and calls OpenPage, which filters the player's heroes by party slot and passes
 * them to SetData. SetData fills the slots, recomputes combo texts and total power, and greys the
 * chosen heroes in TeamWnd's list. FeelCreate instead hides paging and power, fills the slots from
 * given hero ids and wires a button that starts a battle.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.CommonFunction;
using TELRELIN;
using TELRELIN.GameData;

public class TeamList : MonoBehaviour
{
    /// <summary>
    /// The single live instance; replaced on every Create or FeelCreate call.
    /// </summary>
    public static TeamList g_Instance = null;

    public UISprite m_SpritePage;
    public UILabel m_PowerNum;
    public GameObject m_PowerBtnBg;
    public TeamHero[] m_TeamObj;
    public UISprite[] m_PagePoint;
    public GameObject m_LeftBtn;
    public GameObject m_RightBtn;
    public GameObject m_GoFeelBattleBtn;
    public UILabel m_GoFeelBattleBtnLabel;
    /// <summary>
    /// Zero-based team index, kept within 0 to 5 only by hiding the paging buttons at the ends; it
    /// indexes m_PagePoint and each hero's acParty.
    /// </summary>
    [HideInInspector]
    public int m_TeamIndex = 0;

    //用來記錄目前
    [HideInInspector]
    public TeamHero m_SelsctTeamHero = null;

    /// <summary>
    /// Heroes whose acParty entry at m_TeamIndex is non-zero; rebuilt on each OpenPage.
    /// </summary>
    [HideInInspector]
    public List<DB_HERO_DATA> m_TeamHeroData = new List<DB_HERO_DATA>(); 

    public static void Create(Transform parentTransform)
    {
        if(g_Instance != null)
        {
            // Destroy is deferred to the end of the frame, so the old and new windows coexist for
            // that frame; FeelCreate uses DestroyImmediate instead.
            Destroy(g_Instance.gameObject);
        }

        g_Instance = GData.dataLoadManager.LoadUI<TeamList>(@"THSGUIEx/TeamWnd/TeamList", true);
        g_Instance.transform.SetParent(parentTransform);
        g_Instance.transform.localPosition = new Vector3(0.0f, 0.0f, -5.0f);
        // CheckSetTeamIndex writes "HeroTeam" only for a team with heroes, so the window reopens
        // on the last team that held one.
        g_Instance.m_TeamIndex = PlayerPrefs.GetInt("HeroTeam", 0);
        g_Instance.OpenPage();
    }

    public void SetData(List<DB_HERO_DATA> teamHero , int index)
    {
        if (m_GoFeelBattleBtn != null)
        {
            // The trial-battle button is shown only by SetFeelMapData, so normal team pages hide
            // it.
            m_GoFeelBattleBtn.SetActive(false);
        }
        m_TeamIndex = index;
        m_SpritePage.atlas = GData.dataLoadManager.LoadAtlas("Atlas/Atlas3", false);
        // The sprite name is 145 plus the index, padded to four digits; for example, index 2 gives
        // "0147".
        m_SpritePage.spriteName = ((int)(145 + index)).ToString("0000");

        // Slots must be filled before SetSelHeroObjList greys the same heroes in TeamWnd's list.
        UpdateTeamHero(teamHero);
        SetSelHeroObjList(teamHero);
    }

    /// <summary>
    /// 如果跳出team就會重新看是不是為當下第一隊伍，如果是把第一隊資訊抓出來
    /// 重新記錄送過去的隊伍
    /// </summary>
    public void OpenPage(bool flag = false)
    {
        //隊伍小圖示
        UIAtlas TeamButtonAtlas = GData.dataLoadManager.LoadAtlas("Atlas/Atlas2", false);
        m_TeamHeroData.Clear();
        // With flag set, the stored index replaces the current paging position.
        if (flag)
        {
            m_TeamIndex = PlayerPrefs.GetInt("HeroTeam",0);
        }
        m_LeftBtn.SetActive(m_TeamIndex > 0);
        m_RightBtn.SetActive(m_TeamIndex < 5);

        // Every point is reset to "0131" and then only the current one is set to "0132";
        // m_PagePoint needs at least m_TeamIndex + 1 entries.
        foreach (UISprite point in m_PagePoint)
        {
            point.atlas = TeamButtonAtlas;
            point.spriteName = "0131";
        }
        m_PagePoint[m_TeamIndex].atlas = TeamButtonAtlas;
        m_PagePoint[m_TeamIndex].spriteName = "0132";

        // ElementAtOrDefault yields 0 when acParty is shorter than m_TeamIndex + 1, so such heroes
        // are left out of the team.
        m_TeamHeroData = GData.PlayerParams.m_Heros.Values.Where(dbhero => dbhero.acParty.ElementAtOrDefault(m_TeamIndex) != (int)0).ToList();
            
        SetData(m_TeamHeroData, m_TeamIndex);
    }

    public void ChangePage(GameObject obj = null)
    {
        //先存下目前更換的隊伍
        SendTeamHeroData();

        // Any other obj, including the null default, keeps the index and just reloads the page.
        if (obj == m_LeftBtn) m_TeamIndex--;
        if (obj == m_RightBtn) m_TeamIndex++;

        m_LeftBtn.SetActive(m_TeamIndex > 0);
        m_RightBtn.SetActive(m_TeamIndex < 5);

        OpenPage();

        //有時候用最後一隊資訊是不行的，所已做假如沒有任何伍長就是秀第一隊
        CheckSetTeamIndex();
    }

    /// <summary>
    /// 更具隊伍切換拿到當下是第一只的英雄資料，做一次LIST就給TEAMOBJ更新顯示
    /// </summary>
    public void UpdateTeam()
    {
        // GetHerosByParty is given a one-based number, unlike the zero-based m_TeamIndex.
        UpdateTeamHero(GData.PlayerParams.GetHerosByParty(m_TeamIndex + 1).Values.ToList());
    }

    private void UpdateTeamHero(List<DB_HERO_DATA> teamHero)
    {
        // Slots are neither filled nor closed while no TeamWnd exists.
        if (TeamWnd.g_Instance == null) return; 
 
        // Slot i gets the i-th hero; heroes beyond the slot count are not shown, and slots without
        // a hero are closed.
        for (int i = 0; i < m_TeamObj.Length; i++)
        {
            if (teamHero.ElementAtOrDefault(i) != null)
            {
                m_TeamObj[i].SetData(teamHero.ElementAtOrDefault(i));
            }
            else
            {
                m_TeamObj[i].CloseTeamHero();
            }
        }

        CheckComboDesAndTotalForce();

        // Without a prior selection the first slot is selected, so m_TeamObj must not be empty.
        if (m_SelsctTeamHero == null) m_SelsctTeamHero = m_TeamObj[0];
        m_SelsctTeamHero.m_SelectFrom.SetActive(true);
    }

    /// <summary>
    /// 內部檢視英雄之間有加成關系的，給予顯示出描述
    /// </summary>
    public void CheckComboDesAndTotalForce()
    {
        // Collects the heroes in filled slots for the power total at the end.
        List<DB_HERO_DATA> heroList = new List<DB_HERO_DATA>();
        foreach (TeamHero Hero in m_TeamObj)
        {
            DB_HERO_DATA HeroData = Hero.m_DBHero;
            if (HeroData == null || Hero.m_ComboDes == null) continue;
            heroList.Add(HeroData);
            string EquipPassiveNames = string.Empty;

            Dictionary<uint, uint> targetHeroSkill;
            // The hero's relation map is keyed by partner heroID and gives a passive skill id. For
            // example, if A's map holds B → 7 and B is in a slot, A shows skill 7's name followed
            // by a newline.
            if (_RELATEDDATA_.m_RelatedData.TryGetValue(HeroData.heroID, out targetHeroSkill))
            {
                foreach (TeamHero Hero1 in m_TeamObj)
                {
                    DB_HERO_DATA HeroData1 = Hero1.m_DBHero;
                    if (HeroData1 == null || Hero1.m_ComboDes == null) continue;
                    if (HeroData == HeroData1) continue;
                    if (!targetHeroSkill.ContainsKey(HeroData1.heroID)) continue;
                    _PASSIVESKILLDATA_ passiveSkillData = _GAMEDATA_<uint, _PASSIVESKILLDATA_>.GetData(targetHeroSkill[HeroData1.heroID]);
                    if (passiveSkillData == null) continue;
                    EquipPassiveNames += passiveSkillData.pName + "\n";
                }
                // This is called even with an empty string, which replaces any earlier combo text
                // when no partner is present.
                Hero.ShowComboDes(EquipPassiveNames);
            }
        }
        //算出戰力加總
            m_PowerNum.text = _STRINGDATA_.GetString(3003u) + " " + GData.PlayerParams.GetHerosTotalForce(heroList);
    }

    // 反灰蒙板問題
    private void SetSelHeroObjList(List<DB_HERO_DATA> teamHero)
    {
        // Only works when TeamWnd exists and its hero list is populated.
        if (TeamWnd.g_Instance != null)
        if (TeamWnd.g_Instance.m_HeroObjList.Count > 0)
        {
            //重置
            foreach (TeamHeroObj HeroObj in TeamWnd.g_Instance.m_SelHeroObjList)
            {
                // Heroes greyed by the previous call are restored, with their order label rebuilt
                // from the stored "HeroOrder", before the list is cleared.
                HeroObj.m_HeroIcon.color = Color.white;
                HeroObj.m_LevelNum.color = Color.white;
                HeroObj.OrderLabel((OrderObject.HeroOrderType)PlayerPrefs.GetInt("HeroOrder"));
            }
            TeamWnd.g_Instance.m_SelHeroObjList.Clear();

            foreach (DB_HERO_DATA Hero in teamHero)
            {
                DB_HERO_DATA tar = Hero;
                // Matched by heroID and taking the first hit, not by unique id.
                TeamHeroObj HeroObj = TeamWnd.g_Instance.m_HeroObjList.FirstOrDefault(x => x.m_DBHeroData.heroID == tar.heroID);
                if (HeroObj != null)
                {
                    // The level label is replaced by string 3004, and the hero is tracked so the
                    // next call can restore it.
                    HeroObj.m_HeroIcon.color = Color.gray;
                    HeroObj.m_LevelNum.color = Color.red;
                    HeroObj.m_LevelNum.text = _STRINGDATA_.GetString(3004u);
                    TeamWnd.g_Instance.m_SelHeroObjList.Add(HeroObj);
                }
            }
        }
    }

    public void SendTeamHeroData()
    {
        //每一次送之前都記錄當下目前送哪一隊
        CheckSetTeamIndex();

        List<DB_HERO_DATA> teamHero = new List<DB_HERO_DATA>();
        teamHero.Clear();
        {
            // Empty slots are skipped, so the sent array is packed without gaps.
            foreach (TeamHero TeamHero in m_TeamObj)
            {
                if (TeamHero.m_DBHero != null)
                {
                    teamHero.Add(TeamHero.m_DBHero);
                }
            }
        }

        if (TeamWnd.g_Instance != null)
        {
            // The team type is set to 1 both on the window and in the packet.
            TeamWnd.g_Instance.m_TeamType = 1;
        }

        C2M_AtouTeamHero c2wSetTeamHero = new C2M_AtouTeamHero();
        c2wSetTeamHero.Teamtype = 1;
        c2wSetTeamHero.TeamIndex = m_TeamIndex;
        c2wSetTeamHero.TeamHeros = teamHero.ToArray();
        MainScreenControll.g_Instance.PostPacket(c2wSetTeamHero);
    }

    /// <summary>
    /// If every slot is empty, the previously stored index stays.
    /// </summary>
    public void CheckSetTeamIndex()
    {
        foreach (TeamHero TeamHero in m_TeamObj)
        {
            if (TeamHero.m_DBHero != null)
            { 
                //主要是記錄資訊到下次戰鬥的第一隊的位置
                PlayerPrefs.SetInt("HeroTeam", m_TeamIndex);
                break;
            }
        }
    }

    public void CheckGYMTeamHero()
    {
        string removeNames = string.Empty;
        string hintText;
        foreach (TeamHero teamHero in m_TeamObj)
        {
            if (teamHero.m_DBHero == null) continue;
            // Heroes for which IsGYM is true are removed from their slot unless the window was
            // opened in Feel mode.
            if (new WholeHero(teamHero.m_DBHero).IsGYM() && TeamWnd.g_Instance.m_OpenType != TeamWnd.OpenType.Feel)
            {
                _HERODATA_ heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(teamHero.m_DBHero.heroID);
                removeNames += " " + heroData.pName + " ";
                teamHero.RemoverTeamHero(null);
            }
        }
        // The hint lists the removed names and appears only if at least one was removed.
        if (removeNames != string.Empty)
        {
            hintText = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3018u).pString, removeNames);
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006u), hintText, null, null);
        }
    }

    //-------------------------------試玩界面------------------------------
    public static void FeelCreate(List<long> NeedHeroUIds)
    {
        if (g_Instance != null)
        {
            DestroyImmediate(g_Instance.gameObject);
        }

        g_Instance = GData.dataLoadManager.LoadUI<TeamList>(@"THSGUIEx/TeamWnd/TeamList", true);
        // This needs TeamWnd.g_Instance; OpenPage is not called, so m_TeamHeroData stays empty.
        g_Instance.transform.parent = TeamWnd.g_Instance.gameObject.transform;
        g_Instance.m_TeamIndex = PlayerPrefs.GetInt("HeroTeam", 0);



        g_Instance.SetFeelMapData(NeedHeroUIds);
    }

    private void SetFeelMapData(List<long> NeedHeroUIds)
    {
        if (m_GoFeelBattleBtn != null)
        {
            m_GoFeelBattleBtn.SetActive(true);
            UIEventListener.Get(m_GoFeelBattleBtn).onClick = GoFeelBattle;
            // The label shows the first entry of the map's AP cost.
            m_GoFeelBattleBtnLabel.text = string.Format(_STRINGDATA_.GetString(3845u), TeamWnd.g_Instance.m_FeelMap.nCostAP[0]);
        }

        m_LeftBtn.SetActive(false);
        m_RightBtn.SetActive(false);

        m_PowerNum.gameObject.SetActive(false);
        m_PowerBtnBg.gameObject.SetActive(false);

        m_SpritePage.gameObject.SetActive(false);

        foreach (UISprite point in m_PagePoint)
        {
            point.gameObject.SetActive(false);
        }


        //顯示英雄

        List<DB_HERO_DATA> heroList = new List<DB_HERO_DATA>();

        foreach (long id in NeedHeroUIds)
        {
            // Zero ids and ids the player does not own are skipped.
            if (id == 0)
                continue;
            if (GData.PlayerParams.m_Heros.ContainsKey(id))
                heroList.Add(GData.PlayerParams.m_Heros[id]);

        }

        // If no id matches, the slots are left as the prefab loaded them.
        if (heroList.Count <= 0)
            return;

        UpdateTeamHero(heroList);
    }

    private void GoFeelBattle(GameObject obj)
    {
        //發送強制編輯的英雄資訊過去
        List<long> BattleHeros = new List<long>();
        // Unique ids are collected in slot order, skipping empty slots.
        foreach (TeamHero TeamHero in m_TeamObj)
        {
            if (TeamHero.m_DBHero != null)
            {
                BattleHeros.Add(TeamHero.m_DBHero.lUniqueID);
            }
        }
        
        // The player's own record for the trial map; this may be null.
        DB_MAP_DATA m_DBMapData = GData.PlayerParams.m_Maps.Values.FirstOrDefault(r => r.uMapXID == TeamWnd.g_Instance.m_FeelMap.id);
        uint talk = 0;

        _MAPDATA_ data = _GAMEDATA_<uint, _MAPDATA_>.GetData(TeamWnd.g_Instance.m_FeelMap.id);

        // The AP check applies only when that record exists; on a shortfall a message is shown and
        // nothing is sent.
        if (m_DBMapData != null && GData.PlayerParams.GetRealAP() < data.nCostAP[0])
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(2010u).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(2021u).pString, null, null);
            return;
        }

        // Without map data the pre-battle talk id stays 0.
        if (data != null)
        {
            talk = data.uPreBattleTalk;
        }

        // The battle packet is posted only from the dialog's callback, after the talk ends.
        DialogWnd.Create(talk, () =>
        {
            C2M_CreateBattle peb = new C2M_CreateBattle();

            peb.cBattleType = 2;
            // The map UID is 0 when the player has no record for the map.
            peb.lMapUID = m_DBMapData != null ? m_DBMapData.lUID : 0;
            peb.uMapID = TeamWnd.g_Instance.m_FeelMap.id;

            peb.aHeroUIDs = BattleHeros.ToArray();
            MainScreenControll.g_Instance.PostPacket(peb);
        });
    }
}
