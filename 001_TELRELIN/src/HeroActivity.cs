/*
 * Fills a hero activity panel from a hero record and a map area: face, preview model, name,
 * profession icon, stage slots and a countdown to the first matching active event's end. A
 * repeating timer refreshes that countdown and, once time is up or no event matched, hides the
 * panel and calls the activity window's back button. Stage slots are bound to placeholder map
 * records, and picking one opens the shared stage detail view of ActivityMapWnd.g_Instance. That
 * view's AP button leads, through a pre-battle dialog, to a private battle-creation packet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

public class HeroActivity : MonoBehaviour 
{
	public UISprite m_HeroFace;
	public MapShowObj m_ShowHeroObj;
	public UILabel m_HeroName;
	public UILabel m_Number;
	public UILabel m_EndTime;
	public UISprite m_JobSprite;
	public StageObj[] m_StageObj;
	public GameObject m_HeroInfo;
	
	private List<_MAPDATA_> m_ActivityHeroMaps = new List<_MAPDATA_>();
	[HideInInspector]
	public event Action OnAction;
	private DB_ACTIVITY_DATA m_Activity;
	
	public void SetData(_HERODATA_ heroData, _MAPAREADATA_ aMapArea, Action action)
	{
		// Assigning rather than adding replaces any handler left from an earlier SetData call.
		OnAction = action;
		
		string lPath = "Data/MERC/face/" + heroData.id + "/face";
		m_HeroFace.atlas = GData.dataLoadManager.LoadAtlas(lPath, false);
		m_HeroFace.spriteName = "large-1";
		m_HeroFace.MakePixelPerfect();
		m_HeroFace.transform.localScale = new Vector3(0.7f,0.7f,1f);
		
		m_ShowHeroObj.SetMapShowObj(heroData,null,null,null);
		
		m_HeroName.text = heroData.pName;
		m_Number.text = string.Empty;
		
		// Picks the first event targeting this map area that is active at server time; if none
		// matches, m_Activity stays null and GetEndTime treats the event as ended.
		m_Activity = GData.PlayerParams.m_Activities.FirstOrDefault(x => x.target == aMapArea.id && x.IsActive(GData.ServerTime));
		// The first refresh runs after 0.01 s and then every 5 s, so the shown time can lag by up
		// to five seconds.
		InvokeRepeating("GetEndTime",0.01f,5.0f);
		
		m_JobSprite.atlas = GData.dataLoadManager.LoadObject("Atlas/TmpAtlas").GetComponent<UIAtlas>();
		m_JobSprite.spriteName = ChangeProfessionTypeToSprite(heroData.eProfessionType);
		m_JobSprite.MakePixelPerfect();
		GetActivityStage(heroData);
		UIEventListener.Get(m_HeroInfo).onClick = x =>
		{
			HeroInfo(heroData);
		};
	}

	private void GetEndTime()
	{
		// Example: an end 26 h 30 min 40 s away gives TotalHours 26.51, floored to 26, and Minutes
		// 30. Whole days fold into the hour count.
		var lSpan = m_Activity != null ? m_Activity.date_end - GData.ServerTime : TimeSpan.Zero;
		if(lSpan.TotalSeconds > 0)
		{
			m_EndTime.text = string.Format(_STRINGDATA_.GetString(213), Math.Floor(lSpan.TotalHours), lSpan.Minutes);
		}
		else
		{
			m_EndTime.text = "00:00:00";
			// A null event yields a zero span and lands here, so the panel closes on its first
			// tick.
			gameObject.SetActive(false);
			ActivityMapWnd.g_Instance.OnBackBtn(null);
		}

	}
	
	private void GetActivityStage(_HERODATA_ heroData)
	{
		_MAPAREADATA_ MapArea;
		m_ActivityHeroMaps.Clear();
		// Heroes without an entry in ActivityHeroMap get no slot binding; every slot keeps its
		// previous content.
		if(_MAPAREADATA_.ActivityHeroMap.TryGetValue(heroData.id,out MapArea))
		{
			var lSortList = _MAPDATA_.GetDataList().Where(m => m.uAreaXID == MapArea.id).OrderBy(m => m.id).ToList();
			var lStageObjIdx = 0;
			// The index advances only when a slot is bound, so map i goes to slot i. With 3 maps
			// and 5 slots, slots 3 and 4 are skipped and left as they were.
			foreach (var lStageObj in m_StageObj)
			{
				var lMapData = lSortList.ElementAtOrDefault(lStageObjIdx);
				if (lMapData == null)
					continue;
				
				var lDBMapData = GetDBMap(lMapData);
				if(lDBMapData == null)
					continue;
				
				lStageObj.SetFightTogetherCreateTypeStageObj(lMapData,lDBMapData,FightTogetherCreateTypeDelegate);
				++lStageObjIdx;
			}
		}
	}
	
	/// <summary>
	/// Hides the hard-mode area and opens stage detail in ActivitySingel mode. The window's own
	/// ready handler is wired together with this class's AP handler.
	/// </summary>
	public void FightTogetherCreateTypeDelegate(DB_MAP_DATA aDBMapData)
	{
		ActivityMapWnd.g_Instance.m_HardArea.SetActive(false);
		ActivityMapWnd.g_Instance.m_StageDetail.SetStageDetailByDBMapData(aDBMapData, true,StageDetail.ActionMode.ActivitySingel, ActivityMapWnd.g_Instance.StageDetailReadyBtnDelegate, StageDetailApBtnDelegate);
	}
	
	public void StageDetailApBtnDelegate(DB_MAP_DATA dbMapData, List<long> heroUIDs,int iParty)
	{
        // An unknown map id ends here without showing a dialog or sending a request.
        var mapData = _MAPDATA_.GetData(dbMapData.uMapXID);
        if (mapData == null)
            return;
		
        // The packet is built inside the dialog callback, so heroUIDs and iParty are captured as
        // they are at this call.
        DialogWnd.Create(mapData.uPreBattleTalk, () =>
        {
            var reqPacket = new C2M_CreateBattle();
            reqPacket.cBattleType = 2;
            reqPacket.lMapUID = dbMapData.lUID;
            reqPacket.uMapID = dbMapData.uMapXID;
            reqPacket.cMapDifficulty = dbMapData.cMapDifficulty;
            reqPacket.cParty = iParty;
            reqPacket.aHeroUIDs = heroUIDs.ToArray();
			reqPacket.bIsPrivate = true;
            MainScreenControll.g_Instance.PostPacket(reqPacket);
        });
	}
	
	private DB_MAP_DATA GetDBMap(_MAPDATA_ mapData)
	{
		// The record is marked bFakeData with difficulty 0. lUID keeps its default, which the
		// battle request later sends as lMapUID.
		var lDBData = new DB_MAP_DATA();
		lDBData.uMapXID = mapData.id;
		lDBData.cMapDifficulty = 0;
		lDBData.bFakeData = true;
		return lDBData;
	}
	
	private void HeroInfo(_HERODATA_ hero)
	{
		// The detail window gets a level 0, rank HUR_R5 preview of the hero rather than an owned
		// copy.
		var dbHeroData = new DB_HERO_DATA();
		dbHeroData.heroID = hero.id;
		dbHeroData.level = 0;
		dbHeroData.rank = DBPreserveValue_HeroUnitRank.HUR_R5;

		var mHeroDetailWnd = HeroDetailWnd.CreateHeroDetailWnd(true);
		mHeroDetailWnd.transform.parent = MainScreenControll.g_Instance.gameObject.transform;
		mHeroDetailWnd.setHeroData(dbHeroData);
		mHeroDetailWnd.m_WndObj = gameObject;
		// Hiding these buttons and disabling the equip collider below leaves this detail window
		// without its upgrade and equip actions.
		mHeroDetailWnd.m_GYMBtn.SetActive(false);
		mHeroDetailWnd.m_RankUpBtn.SetActive(false);
		mHeroDetailWnd.m_ExceedBtn.SetActive(false);
		mHeroDetailWnd.m_InfoBtn.SetActive(false);
		mHeroDetailWnd.m_MainHeroInfo.m_Leader.gameObject.SetActive(false);
		mHeroDetailWnd.m_MainHeroInfo.transform.localPosition = new Vector3(-391, -26, -10);
		
		mHeroDetailWnd.m_HeroEquipUnit.GetComponent<BoxCollider>().enabled = false;
	}
	
	private string ChangeProfessionTypeToSprite(_HERODATA_.ProfessionType type)
	{
		// Sprite names refer to Atlas/TmpAtlas set above; an unlisted profession gives an empty
		// sprite name.
		switch(type)
		{
		case _HERODATA_.ProfessionType.PT_Archer:
			return "tmp3";
		case _HERODATA_.ProfessionType.PT_Mage:
			return "tmp2";
		case _HERODATA_.ProfessionType.PT_Warlock:
			return "tmp6";
		case _HERODATA_.ProfessionType.PT_Warrior:
			return "tmp5";
		case _HERODATA_.ProfessionType.PT_Assassin:
			return "tmp4";
		case _HERODATA_.ProfessionType.PT_Priest:
			return "tmp1";
		default:
			return string.Empty;
		}
	}
}
