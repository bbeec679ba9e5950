/*
 * Runs the town screen's patrol scene. It spawns one patrol figure per hero, fills five monster
 * slots on a timer from server spawn times, plays hero-versus-monster fights and treasure drops,
 * and shows a countdown banner while a town event is active. StartPatrol, called from Start,
 * refreshes the cached town data and launches the hero and monster coroutines; StopPatrol stops
 * every coroutine and destroys what was spawned. A monster slot's index is the value sent in the
 * kill and treasure packets and the key into the player's treasure node array. A slot therefore
 * keeps its object through spawn, fight and treasure, until GetTreasure destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class TownPatrol : MonoBehaviour {
	/// <summary>
	/// Patrol waypoints in local units, one per node index. NextTownNodeIndexs is parallel to this
	/// array.
	/// </summary>
	public static readonly Vector3[] TownNodes = {
	    new Vector3(210, 70, 0),//0
        new Vector3(220, -80, 0),//1
		new Vector3(540, 40, 0),//2
		new Vector3(190, -210, 0),//3
		new Vector3(-40, -170, 0),//4
		new Vector3(330, -350, 0),//5
		new Vector3(540, -330, 0),//6
		new Vector3(-200, -350, 0),//7
		new Vector3(-310, -250, 0),//8
		new Vector3(-390, -350, 0),//9

		new Vector3(-600, -270, 0),//10
		new Vector3(-530, -210, 0),//11
		new Vector3(-410, -160, 0),//12
		new Vector3(-570, -160, 0),//13
		new Vector3(-310, -160, 0),//14
		new Vector3(-290, -120, 0),//15
		new Vector3(-390, -80, 0),//16
		new Vector3(-230, -80, 0),//17
		new Vector3(-350, -40, 0)//18
	};
	/// <summary>
	/// Each entry lists the nodes linked to the node at the same index. The links shown run both
	/// ways; for example, 8 lists 14 and 14 lists 8.
	/// </summary>
	public static readonly int[][] NextTownNodeIndexs = 
	{
		new int[] {1},
		new int[] {0,2,3},
		new int[] {1},
		new int[] {1,4,5},
		new int[] {3},

		new int[] {3,6,7},            
		new int[] {5},
		new int[] {5,8,9},
		new int[] {7,14},
		new int[] {7,10},

		new int[] {9,11},
		new int[] {10,12},
		new int[] {11,13,14},
		new int[] {12},
		new int[] {8,12,15},
		
		new int[] {14,16,17},
        new int[] {15},
		new int[] {15,18},
		new int[] {17}
	};

	/// <summary>
	/// Only the last digit is used. See GetHeroFeelDialogAdjustedPositionZ.
	/// </summary>
	public int m_HeroFeelDialogPositionZAdjustIndex = 10;

	public Transform m_HerosTransform;
	public Transform m_MonstersTransform;
	public List<TownPatrolHero> m_HeroList;
	/// <summary>
	/// Five slots, matching the five spawn times in the town data. A slot index also identifies
	/// that monster to the server.
	/// </summary>
	public TownPatrolHero[] m_Monsters = new TownPatrolHero[5];
	/// <summary>
	/// Set for the whole length of ShowFighting and cleared again by StopPatrol.
	/// </summary>
	public bool m_isShowFighting = false;
    public DB_TOWN_DATA m_DBTownData;

    /// <summary>
    /// A subset of the node indexes above. It leaves out nodes such as 6, 8 and 11–14.
    /// </summary>
    public static readonly int[] TreasureNodeIndexs = new int[] { 0, 1, 2, 3, 4, 5, 7, 9, 10, 15, 17, 18 };

    public GameObject TownEventObject;
    public UILabel TownEventNameLabel;
    public UILabel TownEventTimeHourLabel;
    public UILabel TownEventTimeMinuteLabel;
    public UILabel TownEventTimeSecondLabel;

	// Use this for initialization
	void Start()
	{
        StartPatrol();
	}

    public void StartPatrol()
    {
        // Re-read here so that SetEvent and the coroutines start from the current player data.
        m_DBTownData = GData.PlayerParams.m_DBTownData;
        StartCoroutine(SetHeros()); 
        StartCoroutine(SetMonsters());
        SetEvent();
    }

	public int GetHeroFeelDialogAdjustedPositionZ()
	{
		// Maps the index's last digit d to -(2d + 410). For example, 10 gives -410 and 13 gives
		// -416, so non-negative indexes stay between -410 and -428.
		return -((m_HeroFeelDialogPositionZAdjustIndex % 10) * 2 + 410);
	}

	public IEnumerator SetHeros()
	{
		// Creates one figure per frame so a long hero list doesn't stall a single frame. The
		// window is flagged loaded only after the last one.
		foreach (DB_HERO_DATA dbHeroData in TownWnd.g_Instance.m_dictHeroIndex.Values)
		{
			TownPatrolHero townPatrolHero = TownPatrolHero.CreateTownPatrolHero(m_HerosTransform);
			townPatrolHero.SetHero(dbHeroData.lUniqueID, dbHeroData.heroID, DB_TOWN_DATA.PatrolHeroType.Simple);
			m_HeroList.Add(townPatrolHero);
			yield return null;
		}
		TownWnd.g_Instance.m_IsLoadedComplete = true;
	}

	IEnumerator SetMonsters()
	{
		// Polls once a minute for as long as the town window exists.
		while (TownWnd.g_Instance != null)
		{
            m_DBTownData = GData.PlayerParams.m_DBTownData;

			for(int _index = 0;_index<5;++_index)
			{
				// A slot is filled only when it is empty and its spawn time has passed. Occupied
				// slots are left alone even when the server time moves on.
				if(m_Monsters[_index] == null && m_DBTownData.lCreateMonsterDateTimes[_index] <= GData.ServerTime)
				{
					TownPatrolHero monster = TownPatrolHero.CreateTownPatrolHero(m_MonstersTransform);
					// A spawn within the last 30 minutes becomes a fighting monster, an older one
					// a plain monster. With a spawn at 10:00, server time 10:20 gives FightMonster
					// and 10:45 gives Monster.
					if (m_DBTownData.lCreateMonsterDateTimes[_index] >= GData.ServerTime.AddMinutes(-30))

                        monster.SetMonster(_index, (uint)Utility.GetRandomInt(1049, 1053), DB_TOWN_DATA.PatrolHeroType.FightMonster);
					else
                        monster.SetMonster(_index, (uint)Utility.GetRandomInt(1049, 1053), DB_TOWN_DATA.PatrolHeroType.Monster);
				    m_Monsters[_index] = monster;
				}
			}
			yield return new WaitForSeconds(60);
		}
		
	}

	public void SetTreasure(int nMonsterIndex)
	{
		// Reuses the monster object already in the slot, so the slot stays occupied and
		// SetMonsters won't spawn over it.
		TownPatrolHero treasure = m_Monsters[nMonsterIndex];
		treasure.SetMonster(nMonsterIndex, 0, DB_TOWN_DATA.PatrolHeroType.Treasure);
		StartCoroutine(ShowSetTreasure(treasure));
	}

	IEnumerator ShowSetTreasure(TownPatrolHero treasure)
	{
		// The collider stays off while the drop plays, so the treasure can't be clicked
		// mid-animation.
		treasure.GetComponent<Collider>().enabled = false;
		GData.CreateEffectObject("Data/par/Sys_effect/sys_smoke1", treasure.transform, 2.4f, new Vector3(0, 40, -440));
		UISprite treasureTransform = treasure.m_TreasureSprite;
		treasureTransform.transform.localPosition = new Vector3(treasureTransform.transform.localPosition.x, 100f, treasureTransform.transform.localPosition.z);
		// Starting at y 100 and dropping 5 per frame, the sprite reaches -10 after 22 frames and
		// the loop stops.
		while (treasureTransform.transform.localPosition.y > -10f)
		{
			treasureTransform.transform.localPosition = new Vector3(treasureTransform.transform.localPosition.x, treasureTransform.transform.localPosition.y - 5f, treasureTransform.transform.localPosition.z);
			yield return new WaitForEndOfFrame();
		}
		GData.CreateEffectObject("Data/par/Sys_effect/sys_smoke2", treasure.transform, 1f, new Vector3(0, 0, -440));
		treasure.GetComponent<Collider>().enabled = true;
		yield break;
	}

    public void SetEvent()
    {
        m_DBTownData = GData.PlayerParams.m_DBTownData;
        // Without an active event, the banner and its click handler are left unchanged.
        if (m_DBTownData.IsEventEffective())
        {
            _TOWN_EVENT_DATA_ townEventData = _GAMEDATA_<uint, _TOWN_EVENT_DATA_>.GetData(m_DBTownData.unEventXID);
            StartCoroutine(ShowEventBuff(townEventData));
            // The closure captures this event's data, so a click always links to the type that was
            // active when SetEvent ran.
            UIEventListener.Get(TownEventObject).onClick = delegate
            {
                TownEventLink(townEventData.bType);
            };
        }
    }

    IEnumerator ShowEventBuff(_TOWN_EVENT_DATA_ townEventData)
    {
        string stTownEventName = townEventData.stName;
        // A max count of 0 means unlimited and gets a fixed suffix. Otherwise the label shows
        // remaining/max; for example, max 3 with 1 used gives (2/3).
        if (townEventData.nMaxCount == 0)
        {
            stTownEventName += "(不限次數)";
        }
        else
        {
            stTownEventName += string.Format("({0}/{1})", townEventData.nMaxCount - m_DBTownData.nEventEffectUsedCount, townEventData.nMaxCount);
        }

        TownEventNameLabel.text = stTownEventName;
        TownEventObject.SetActive(true);

        // Each pass refreshes the countdown from the server time once a second. The banner hides
        // when the end time passes.
        while (m_DBTownData.eventEffectEndTime >= GData.ServerTime)
        {
            System.TimeSpan tsCountDown = m_DBTownData.eventEffectEndTime - GData.ServerTime;

            TownEventTimeHourLabel.text = tsCountDown.Hours.ToString("00");
            TownEventTimeMinuteLabel.text = tsCountDown.Minutes.ToString("00");
            TownEventTimeSecondLabel.text = tsCountDown.Seconds.ToString("00");

            yield return new WaitForSeconds(1);
        }
        TownEventObject.SetActive(false);
        yield break;
    }

    private void TownEventLink(byte bTownEventType)
    {
        // Types that share a case open the same target. The world boss and diamond types do
        // nothing on click.
        switch ((_TOWN_EVENT_DATA_.Type)bTownEventType)
        {
            case _TOWN_EVENT_DATA_.Type.ProductTimeShorten:
            case _TOWN_EVENT_DATA_.Type.ProductNumPlus:
                TownWnd.g_Instance.SendBuildData(1);
                break;
            case _TOWN_EVENT_DATA_.Type.RecruitCostCash0:
                TownWnd.g_Instance.SendBuildData(4);
                break;
            case _TOWN_EVENT_DATA_.Type.MergeSuccessRatioPlus:
                LinkEquipMergeWindow();
                break;
            case _TOWN_EVENT_DATA_.Type.ForgeTimeShorten:
            case _TOWN_EVENT_DATA_.Type.ForgeNumPlus:
                TownWnd.g_Instance.SendBuildData(5);
                break;
            case _TOWN_EVENT_DATA_.Type.WorldBossDamagePlus:
            case _TOWN_EVENT_DATA_.Type.DiamondGetPlus:
                break;
            case _TOWN_EVENT_DATA_.Type.ChallengeMap85:
            case _TOWN_EVENT_DATA_.Type.ChallengeEquip:
            case _TOWN_EVENT_DATA_.Type.ChallengePet:
                MainScreenControll.g_Instance.OpenMainStageWindow(null);
                break;
        }
    }

    void LinkEquipMergeWindow()
    {
        // The order matters: return from the current screen, open equipment, then press its merge
        // button.
        MainScreenControll.g_Instance.OnBackEvent(null);
        MainScreenControll.g_Instance.EquipOnClick(null);
        SelectEquipWnd.g_Instance.onClickEquipMergeBtn(null);
    }

	public void Fighting(TownPatrolHero hero, TownPatrolHero monster, Vector3 fightPosition)
	{
		if (hero == null)
		{
			// A null hero means a random patrol hero is chosen to fight.
			hero = m_HeroList[Utility.GetRandomInt(0,m_HeroList.Count -1)];
		}
		StartCoroutine(ShowFighting(hero, monster, fightPosition));
	}

	public IEnumerator ShowFighting(TownPatrolHero hero, TownPatrolHero monster, Vector3 fightPosition)
	{
		hero.m_IsFighting = true;
		monster.m_IsFighting = true;
		m_isShowFighting = true;
		Vector3 originHeroPosition = hero.transform.position;
		Vector3 originMonsterPosition = monster.transform.position;
		// Both figures are placed 40 units either side of the fight point at z 0, then turned to
		// face each other.
		hero.transform.position = new Vector3(fightPosition.x - 40, fightPosition.y, 0);
		monster.transform.position = new Vector3(fightPosition.x + 40, fightPosition.y, 0);
		TownWnd.g_Instance.AdjustPositionZ(hero.m_HeroSD.transform, -440);
		TownWnd.g_Instance.AdjustPositionZ(monster.m_HeroSD.transform, -440);

		hero.m_HeroSD.ChangeDirection(false);
		monster.m_HeroSD.ChangeDirection(true);
		hero.m_HeroSD.SetAtk(1, true);
		monster.m_HeroSD.SetHurt(true);

		yield return new WaitForSeconds(2.4f);
		// The kill is reported only after the 2.4 second animation.
		SendKillMonster(monster.m_MonsterIndex);
		if (hero.m_PatrolHeroType == DB_TOWN_DATA.PatrolHeroType.Simple)
		{
			hero.m_HeroSD.SetMove();
			// The saved value is a world position and is restored as a world position.
			hero.transform.position = originHeroPosition;
			hero.m_IsFighting = false;
			// Records the node where the monster died against its slot, for that slot's treasure.
			GData.PlayerParams.m_TownTreasureNodeIndexs[monster.m_MonsterIndex] = monster.m_CurrentNodeIndex;
		}
        else if (hero.m_PatrolHeroType == DB_TOWN_DATA.PatrolHeroType.Benefits)
        {
            // Only simple heroes return to patrol; a Benefits hero is removed.
            DestroyImmediate(hero.gameObject);
        }

		// The monster is hidden and made unclickable but not destroyed, so its slot stays occupied
		// until the treasure is collected.
		monster.m_HeroSD.gameObject.SetActive(false);
		monster.m_BriefcaseSprite.gameObject.SetActive(false);
		monster.transform.position = originMonsterPosition;
		monster.GetComponent<Collider>().enabled = false;
		monster.m_IsFighting = false;
		m_isShowFighting = false;
	}

	public void SendKillMonster(int nMonsterIndex)
	{
		C2M_KillTownMonster packet = new C2M_KillTownMonster();
		packet.nMonsterIndex = nMonsterIndex;
		MainScreenControll.g_Instance.PostPacket(packet);
	}

	public void SendGetTreasure(int nMonsterIndex)
	{
		C2M_GetTownTreasure packet = new C2M_GetTownTreasure();
		packet.nMonsterIndex = nMonsterIndex;
		MainScreenControll.g_Instance.PostPacket(packet);
	}

	public void ShowAddFeel(M2C_HeroAddFeel protocol)
	{
		if (protocol.dbHeroData == null)
		{
			return;
		}
		// Matches on the hero's unique ID and stops at the first match. An unknown ID changes
		// nothing.
		foreach (var heroSimple in m_HeroList)
		{
			if (heroSimple.m_UID == protocol.dbHeroData.lUniqueID)
			{
				heroSimple.m_DBHeroData = protocol.dbHeroData;
				ShowAddValue(protocol.nAddFeel.ToString(), heroSimple.gameObject.transform);
				return;
			}
		}
	}

	public void GetTreasure(M2C_GetTownTreasure protocol)
	{
        var dataTown = _GAMEDATA_<uint, _TOWN_TREASURE_DATA_>.GetData(protocol.unTownTreasureID);
		int nMonsterIndex = protocol.nMonsterIndex;
		
		// A reply for a slot that is already empty is ignored.
		if (m_Monsters[nMonsterIndex] != null)
		{
			// Only the first non-zero reward is shown, checked in the order reputation, money,
			// item, equip. Reputation 0 with money 500 gives the money alert.
			if (dataTown.nReputation != 0)
			{
                AlertRewardWnd.Create(_STRINGDATA_.GetString((uint)_STRINGDATA_.Type.ALERT_REWARD_TITLE), string.Format(_STRINGDATA_.GetString((uint)_STRINGDATA_.Type.ALERT_REWARD_REPUTATION), dataTown.nReputation), AlertRewardWnd.RewardType.Resource).SetResource(ResourceUnit.ResourceType.Reputation);
			}
			else if (dataTown.nMoney != 0)
			{
                AlertRewardWnd.Create(_STRINGDATA_.GetString((uint)_STRINGDATA_.Type.ALERT_REWARD_TITLE), string.Format(_STRINGDATA_.GetString((uint)_STRINGDATA_.Type.ALERT_REWARD_MONEY), dataTown.nMoney), AlertRewardWnd.RewardType.Resource).SetResource(ResourceUnit.ResourceType.Money);
			}
			else if (dataTown.unItemID != 0)
			{
				DB_ITEM_DATA itemData = new DB_ITEM_DATA();
				itemData.ItemID = dataTown.unItemID;
				itemData.Num = 1;
                AlertRewardWnd.Create(_STRINGDATA_.GetString((uint)_STRINGDATA_.Type.ALERT_REWARD_TITLE), string.Format(_STRINGDATA_.GetString((uint)_STRINGDATA_.Type.ALERT_REWARD_ITEM), _GAMEDATA_<uint, _ITEMDATA_>.GetData(dataTown.unItemID).pName), AlertRewardWnd.RewardType.Item).SetItem(new List<DB_ITEM_DATA> { itemData });
			}
			else if (dataTown.unEquipID != 0)
			{
				DB_EQUIP_DATA equipData = new DB_EQUIP_DATA();
				equipData.uEquipID = dataTown.unEquipID;
                AlertRewardWnd.Create(_STRINGDATA_.GetString((uint)_STRINGDATA_.Type.ALERT_REWARD_TITLE), string.Format(_STRINGDATA_.GetString((uint)_STRINGDATA_.Type.ALERT_REWARD_EQUIP), _GAMEDATA_<uint, _EQUIPDATA_>.GetData(dataTown.unEquipID).pName), AlertRewardWnd.RewardType.Equip).SetEquip(new List<DB_EQUIP_DATA> { equipData });
			}
			// Clearing the node and destroying the object frees the slot. Unity then compares the
			// destroyed entry equal to null, so SetMonsters can spawn there again.
			GData.PlayerParams.m_TownTreasureNodeIndexs[nMonsterIndex] = -1;
			Destroy(m_Monsters[nMonsterIndex].gameObject);
		}
	}

	public void ShowAddValue(string stValue, Transform showTransform)
	{
        // The popup is placed at the target's world position, kept when reparented under the town
        // window, and destroyed after 2 seconds.
        GameObject addValue = Instantiate(GData.dataLoadManager.LoadObject("THSGUIEx/TownWnd/AddValue")) as GameObject;
		addValue.transform.position = showTransform.position;
		addValue.transform.SetParent(TownWnd.g_Instance.transform);
		addValue.GetComponent<UILabel>().text = stValue;
		Destroy(addValue.gameObject, 2f);
	}

	public void StopPatrol()
	{
		// Coroutines are stopped first so that no spawn, fight or countdown step runs against
		// objects being destroyed below.
		StopAllCoroutines();
		m_isShowFighting = false;
		foreach (TownPatrolHero heroSimple in m_HeroList)
		{
			if (heroSimple != null)
			{
				DestroyImmediate(heroSimple.gameObject);
			}
		}
		m_HeroList.Clear();

		// The monster array itself isn't cleared. Destroyed entries compare equal to null, so a
		// later StartPatrol refills them.
		foreach (TownPatrolHero heroMonster in m_Monsters)
		{
			if (heroMonster != null)
			{
				DestroyImmediate(heroMonster.gameObject);
			}
		}

        TownEventObject.SetActive(false);
	}
}
