/*
 * Runs the encounter-battle window: it shows the boss from the player's encounter record, opens a
 * stage detail panel for deploying heroes, checks the expiry and the key item, and asks the server
 * to check the key before a battle is created. SetData, ClickStageObj and OpenWinWnd each show one
 * of the three panels (info, stage detail, win) and hide the other two. StageDetailApBtnDelegate
 * stores the deploy choice in fields, and SendCreateBattle reads them later, so it needs that call
 * first. A missing record or table entry closes the window through OnBackButtonClick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

public class EncounterBattleWnd : BaseWnd
{
    /// <summary>
    /// Set by Create; Open and Resume reuse it and only reactivate a hidden window instead of
    /// loading a second one.
    /// </summary>
    public static EncounterBattleWnd g_Instance;
    public GameObject m_EncounterInfo;
    public StageDetail m_StageDetail;
    public GameObject m_WinWnd;

    //遭遇战信息
    public GameObject m_BossSD;
    public UILabel m_BossName;
    public UILabel m_KeyNum;
    public UILabel m_EndTime;
    public GameObject m_StageObj;
    public UISprite m_BossHPSprite;
    public UILabel m_BossHP;
    public UILabel m_BossATK;
    public MapShowObj m_ShowBossObj;

    //遭遇战胜利信息
    public GameObject m_WinBossSD;
    public UILabel m_WinBossName;
    public UISprite m_WinBossHPSprite;
    public UILabel m_WinBossHP;
    public MapShowObj m_WinBossObj;
    public GameObject m_GetAwardBtn;

    /// <summary>
    /// Called by OnBackButtonClick before the window is popped and destroyed, so the opener can
    /// react to the close.
    /// </summary>
    Action m_BackAction;

    //boss休闲装
    private HeroEquipAttach m_SD;
    /// <summary>
    /// Holds the boss model now on screen; SetBossSD destroys it before building a new one, so
    /// moving between the info and win panels never leaves two models.
    /// </summary>
    private _MONSTERDATA_ m_BossData;
    private _MAPDATA_ m_Map;
    private DB_ENCOUNTERBATTLE_DATA m_DBEncounter;
    private DB_MAP_DATA m_DBMapData;
    private List<long> m_HeroUIDs;
    private int m_iParty;

    /// <summary>
    /// Item whose count is shown as the key number and checked before a battle; a missing entry
    /// counts as zero.
    /// </summary>
    private int m_ItemKeyID = 204;
    /// <summary>
    /// Loads the prefab under the main panel and pushes OnBackButtonClick onto the main screen's
    /// back-event stack, so the shared back action also closes this window.
    /// </summary>
    public static EncounterBattleWnd Create(Action backAction = null)
    {
        g_Instance = GData.dataLoadManager.LoadUI<EncounterBattleWnd>("THSGUIEx/MapWnd/EncounterBattleWnd", true);
        g_Instance.m_BackAction = backAction;
        g_Instance.transform.parent = GData.m_MainPanel.transform;

        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        g_Instance.m_MainScreenControll.m_BackEvent.Push(new MainScreenControll.BackEvent(g_Instance.OnBackButtonClick));
        return g_Instance;
    }

    /// <summary>
    /// Open and Resume behave alike: they create the window if none exists, otherwise they
    /// reactivate it, then they clear the global lock.
    /// </summary>
    public override void Open()
    {
        if (g_Instance == null)
        {
            Create(null);
        }
        else if (g_Instance != null && !g_Instance.gameObject.activeInHierarchy)
        {
            g_Instance.gameObject.SetActive(true);
        }
        MainScreenControll.g_Lock = false;
    }

    public override void Resume()
    {
        if (g_Instance == null)
        {
            Create(null);
        }
        else if (g_Instance != null && !g_Instance.gameObject.activeInHierarchy)
        {
            g_Instance.gameObject.SetActive(true);
        }
        MainScreenControll.g_Lock = false;
    } 

    //设置遭遇战信息
    public void SetData()
    {
        m_EncounterInfo.SetActive(true);
        m_StageDetail.gameObject.SetActive(false);
        m_WinWnd.SetActive(false);

        if (GData.PlayerParams.m_DBEncounterBattleData == null)
        {
            OnBackButtonClick(null);
            return;
        }
        m_DBEncounter = GData.PlayerParams.m_DBEncounterBattleData;
        m_Map = _GAMEDATA_<uint, _MAPDATA_>.GetData(m_DBEncounter.uMapAreaID);
        if (m_Map == null)
        {
            OnBackButtonClick(null);
            return;
        }

        m_BossData = _GAMEDATA_<uint, _MONSTERDATA_>.GetData(m_Map.uBoss);
        if (m_BossData == null)
        {
            OnBackButtonClick(null);
            return;
        }

        var item = GData.PlayerParams.m_Items.Values.FirstOrDefault(x => (long)x.ItemID == m_ItemKeyID);
        // iDifficultyLV indexes the per-difficulty HP and attack arrays; an index past the end
        // yields 0.
        var maxBossHP = m_BossData.iHP.ElementAtOrDefault(m_DBEncounter.iDifficultyLV);
        var bossATK = m_BossData.iAtk.ElementAtOrDefault(m_DBEncounter.iDifficultyLV);
        // Bar fill is current over max HP, e.g. 3000 of 12000 gives 0.25.
        var cur = (float)m_DBEncounter.iBossHP / maxBossHP;

        //显示boss
        SetBossSD(m_BossSD);

        m_BossName.text = m_BossData.pName;
        m_KeyNum.text = item == null ? "0" : item.Num.ToString();
        // lEndTime is read as DateTime ticks, the same unit StageDetailApBtnDelegate compares with
        // DateTime.Now.Ticks.
        m_EndTime.text = new DateTime(m_DBEncounter.lEndTime).ToString("yyyy-MM-dd HH:mm:ss");
        m_BossHPSprite.fillAmount = cur;
        m_BossHP.text = m_DBEncounter.iBossHP + " / " + maxBossHP;
        m_BossATK.text = string.Format(_STRINGDATA_.GetString(441u), bossATK);
        m_ShowBossObj.SetMapShowObj(null, m_BossData, null, null);
        UIEventListener.Get(m_StageObj).onClick = ClickStageObj;
    }

    //show boss休闲装
    private void SetBossSD(GameObject obj)
    {
        if (m_SD != null)
        {
            Destroy(m_SD.gameObject);
        }
        m_SD = HeroEquipAttach.CreateSD();
        m_SD.AddOnlySDObj(Convert.ToUInt32(m_BossData.pSprite));
        m_SD.SetStay();
        NGUITools.SetLayer(m_SD.gameObject, LayerMask.NameToLayer("Main"));
        GameMainObject.InitTransform(obj.transform, m_SD.gameObject.transform, Vector3.zero);
        m_SD.gameObject.SetActive(true);

        m_BossSD.transform.localScale = new Vector3(2, 2, 1);
    }

    //点击进入关卡详情
    private void ClickStageObj(GameObject obj)
    {
        m_EncounterInfo.SetActive(false);
        m_StageDetail.gameObject.SetActive(true);
        m_WinWnd.SetActive(false);

        // The stage detail gets a built record rather than a stored one, and reports the deploy
        // choice back through StageDetailApBtnDelegate.
        m_StageDetail.SetStageDetailByDBMapData(GetDBMap(m_Map), false, StageDetail.ActionMode.Encounter, null, StageDetailApBtnDelegate);
    }

    //出兵
    public void StageDetailApBtnDelegate(DB_MAP_DATA dbMapData, List<long> heroUIDs, int iParty)
    {
        // Kept for SendCreateBattle, which is called later outside this method.
        m_DBMapData = dbMapData;
        m_HeroUIDs = heroUIDs;
        m_iParty = iParty;
        // Expiry is checked before the key, so an expired encounter shows its message even if the
        // player has keys.
        if (m_DBEncounter.lEndTime <= DateTime.Now.Ticks)
        {
            CommonAskWnd.CreateCommonAskWnd(
               _STRINGDATA_.GetString(3006u),
               _STRINGDATA_.GetString(1736u), 
               null,
                null);
            return;
        }
        var item = GData.PlayerParams.m_Items.Values.FirstOrDefault(x => (long)x.ItemID == m_ItemKeyID);
        if (item == null || item.Num == 0)
        {
            CommonAskWnd.CreateCommonAskWnd(
               _STRINGDATA_.GetString(3006u),
               _STRINGDATA_.GetString(1737u), 
               null,
                null);
            return;
        }

        // Confirming only asks the server to check the key item; no battle is created in this
        // step.
        CommonAskWnd.Func CrtBattle = () =>
        {
            C2M_CheckOpenEncounterBattleItem t = new C2M_CheckOpenEncounterBattleItem();
            MainScreenControll.g_Instance.PostPacket(t);
            return true;
        };

        CommonAskWnd.CreateCommonYesNoWnd(_STRINGDATA_.GetString(3006u), _STRINGDATA_.GetString(1738u), CrtBattle, null, true);
    }

    /// <summary>
    /// Uses the fields stored by StageDetailApBtnDelegate; if the map is not in the table it
    /// returns with no message and no packet.
    /// </summary>
    public void SendCreateBattle()
    {
        var map = _GAMEDATA_<uint, _MAPDATA_>.GetData(m_DBMapData.uMapXID);
        if (map == null)
        {
            return;
        }

        // The create-battle packet is posted only when the pre-battle dialog finishes; it is
        // always public and of encounter type.
        DialogWnd.Create(map.uPreBattleTalk, delegate()
        {
            C2M_CreateBattle vC2M_CreateBattle = new C2M_CreateBattle();
            vC2M_CreateBattle.cBattleType = (byte)E_BattleType.EncounterBattle;
            vC2M_CreateBattle.lMapUID = m_DBMapData.lUID;
            vC2M_CreateBattle.uMapID = m_DBMapData.uMapXID;
            vC2M_CreateBattle.cMapDifficulty = m_DBMapData.cMapDifficulty;
            vC2M_CreateBattle.cParty = (byte)m_iParty;
            vC2M_CreateBattle.aHeroUIDs = m_HeroUIDs.ToArray();
            vC2M_CreateBattle.bIsPrivate = false;
            MainScreenControll.g_Instance.PostPacket(vC2M_CreateBattle);
        });
    }

    //通过遭遇战组伪DBMapData
    private DB_MAP_DATA GetDBMap(_MAPDATA_ mapData)
    {
        return new DB_MAP_DATA()
        {
            uMapXID = m_DBEncounter.uMapAreaID,
            cMapDifficulty = (byte)m_DBEncounter.iDifficultyLV,
            bFakeData = true
        };
    }

    //打开战斗胜利界面
    public void OpenWinWnd()
    {
        if(BattleReportWin.g_Instance != null)
        {
            Destroy(BattleReportWin.g_Instance.gameObject);
        }
        m_EncounterInfo.SetActive(false);
        m_StageDetail.gameObject.SetActive(false);
        m_WinWnd.SetActive(true);

        var dbAward = new DB_AWARD_RECORD();
        // A missing award record or one whose Count is 0 shows a message and closes the window.
        if (!GData.PlayerParams.m_AwardRecords.TryGetValue((byte)E_AwardType.EncounterBattle, out dbAward) || dbAward.Count == 0 )
        {
            CommonAskWnd.CreateCommonAskWnd(
               _STRINGDATA_.GetString(3006u),
               _STRINGDATA_.GetString(200u), 
               null,
                null);
            OnBackButtonClick(null);
            return;
        }
        // The award record's Count is used as the monster ID for the boss look-up.
        m_BossData = _GAMEDATA_<uint, _MONSTERDATA_>.GetData((uint)dbAward.Count);
        if (m_BossData == null)
        {
            OnBackButtonClick(null);
            return;
        }

        SetBossSD(m_WinBossSD);

        m_WinBossName.text = m_BossData.pName;
        // The defeated boss is shown with an empty HP bar.
        m_WinBossHPSprite.fillAmount = 0;
        m_WinBossHP.text = "0";
        m_WinBossObj.SetMapShowObj(null, m_BossData, null, null);
        UIEventListener.Get(m_GetAwardBtn).onClick = GetAward;
    }

    /// <summary>
    /// Only posts the claim request; this method changes no local state.
    /// </summary>
    private void GetAward(GameObject obj)
    {
        C2M_GetEncounterBattleAward vC2MGetEncounterBattleAward = new C2M_GetEncounterBattleAward();
        MainScreenControll.g_Instance.PostPacket(vC2MGetEncounterBattleAward);
    }

    /// <summary>
    /// Also serves as the failure exit of SetData and OpenWinWnd, so it runs the callback, pops the
    /// window and destroys it in that order.
    /// </summary>
    public void OnBackButtonClick(GameObject button)
    {
        if (m_BackAction != null) m_BackAction();
        Back();
        Destroy(gameObject);
    }
}
