/*
 * Runs a support-battle window with two flows, both started from an embedded SupportWnd whose
 * callbacks are registered in Start. In the create flow the player picks a point on an area map.
 * The map points, connecting lines, difficulty buttons and a walking hero figure are rebuilt from
 * game data and the player's map records, then StageDetail opens and a create-battle packet is
 * posted. In the help flow a room-list request is posted, the returned rooms are grouped by
 * difficulty and shown in pages of six, and a chosen room goes through StageDetail to a join
 * packet. m_Type decides which flow the arrow buttons serve, and m_Page counts navigation depth so
 * OnBackBtn can undo one step at a time.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.GameData.Protocol;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Network.Protocols.HummerNet.Protocol;
using FY.Logic;
using TELRELIN.Battle;
using TELRELIN.Battle.BattleAction;
using TELRELIN.Battle.BattleLog;
using TELRELIN.Battle.BattleObject;
using static TELRELIN.Battle.BattleSkill;
using TELRELIN.Battle.BattleState;

public class SupportMapWnd : BaseWnd
{
	/// <summary>
	/// Single live instance; CreateSupportMapWnd returns it instead of loading a second window.
	/// </summary>
	public static SupportMapWnd g_Instance;
	
	/// <summary>
	/// Lines between consecutive map points; line i joins point i to point i+1, which HeroWalk
	/// relies on when indexing segments.
	/// </summary>
	List<MapLine>				m_MapLine					= new List<MapLine>();
	List<MapPointObj>			m_MapPointObjs				= new List<MapPointObj>();
	/// <summary>
	/// Public rooms from the last room list, keyed by map difficulty; filled by SetRoomObjs and
	/// paged by PageObjDelegate.
	/// </summary>
	Dictionary<byte, List<RoomObj>> m_RoomObjs				= new Dictionary<byte, List<RoomObj>>();
	List<StageObj>				m_StageObjs					= new List<StageObj>();
	List<PageObj>				m_PageObjs					= new List<PageObj>();

	public UISprite				m_MapBG;
	public GameObject			m_BackBtn;
	public GameObject			m_LeftArrowBtn;
	public GameObject			m_RightArrowBtn;
	public GameObject			m_MapPointArea;
	public GameObject			m_MapPointAreaBoxCollider;
	public GameObject[]			m_MapPointHardBtns;
	public UISprite[]			m_MapPointHardSprites;
	public UILabel[]			m_MapPointHardLabels;

	public StageDetail 			m_StageDetail;

	public SupportWnd			m_SupportWnd;
	public GameObject			m_SupportStageArea;
	public GameObject[]			m_StageAreaHardBtns;
	public UISprite[]			m_StageAreaHardSprites;
	public UILabel[]			m_StageAreaHardLabels;
	public UIGrid				m_StageObjGrid;
	public UIGrid				m_PageObjGrid;
	public UILabel				m_NoHelpLabel;
	public GameObject			m_SelectCreateRoomType;
	public GameObject			m_PublicBtn;
	public GameObject			m_PrivateBtn;

	public GameObject			m_DotArea;
	public GameObject			m_DotCatch;

	public GameObject			m_BlackScreem;
	float						m_CloseBlackScreemTime;
	/// <summary>
	/// Map point the hero figure currently stands on; the next walk starts from its index.
	/// </summary>
	MapPointObj					m_SDStandPoint;
	[HideInInspector]public	HeroEquipAttach		m_HeroEquipAttachObj;

	/// <summary>
	/// Previous, current and next map areas; any of them is set to null unless its type is
	/// casttype, which also hides the matching arrow.
	/// </summary>
	_MAPAREADATA_ 				aPreMapAreaData;
	_MAPAREADATA_				aMapAreaData;
	_MAPAREADATA_				aNextMapAreaData;

	Dictionary<byte, Dictionary<uint, List<DB_MAP_DATA>>> m_MapDatas;
	byte						m_MapDefficult				= 0;
	uint						m_MapAreaID					= 0;
	DB_MAP_DATA					m_NowDBMapData				= null;
	byte						m_StageAreaNowHard			= 0;
	/// <summary>
	/// Zero-based page of the help room list currently shown; each page holds up to six rooms.
	/// </summary>
	int							m_NowStagePage				= 0;
	bool						m_IsPrivate					= false;
	/// <summary>
	/// Navigation depth used by OnBackBtn. 0 is the SupportWnd menu, 1 is the map or the room list,
	/// 2 is the create-type choice or a room's detail, and 3 or more is the create flow's stage
	/// detail.
	/// </summary>
	int							m_Page						= 0;

	Type						m_Type						= Type.Null;

	/// <summary>
	/// Which flow is active, so the shared arrow buttons either switch map areas (CreateRoom) or
	/// switch room pages (Help).
	/// </summary>
	enum Type
	{
		Null,
		CreateRoom,
		Help
	}
	
	/// <summary>
	/// Returns the existing instance if one exists. Otherwise it runs the tutorial according to a
	/// tutorial flag, loads the window prefab under the main panel and pushes OnBackBtn onto the
	/// back-event stack so the back key reaches this window.
	/// </summary>
	public static SupportMapWnd CreateSupportMapWnd()
	{
		if (g_Instance != null) return g_Instance;

		TutorialWnd.RunTutorial(GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.TF_14));
		g_Instance						= GData.dataLoadManager.LoadUI<SupportMapWnd>("THSGUIEx/MapWnd/SupportMapWnd", true);
		g_Instance.transform.parent		= GData.m_MainPanel.transform;
		g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
		g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
		return g_Instance;
	}

	/// <summary>
	/// Wires all buttons, including every difficulty button in both difficulty rows, to the shared
	/// handlers. It hands SupportWnd the three entry points: create-room map, help room list and
	/// room search by name.
	/// </summary>
	protected override void Start()
	{
		m_BackBtn.SetActive(false);
		UIEventListener.Get(m_LeftArrowBtn).onClick		= OnLeftArrowBtn;
		UIEventListener.Get(m_RightArrowBtn).onClick	= OnRightArrowBtn;

		foreach (GameObject go in m_MapPointHardBtns)
		{
			UIEventListener.Get(go).onClick				+= OnMapPointHardBtn;
		}

		foreach(GameObject go in m_StageAreaHardBtns)
		{
			UIEventListener.Get(go).onClick 			+= OnStageAreaHardBtn;
		}
		
		UIEventListener.Get(m_PublicBtn).onClick 		= OnPublicBtn;
		UIEventListener.Get(m_PrivateBtn).onClick 		= OnPrivateBtn;
		m_SupportWnd.SetStageDetail(1,SetSupportMapDatas,SetSupportHelpData,FindRoom);

		StartCoroutine(GData.SetBackgroundMusic("05",true));
	}

	void Update()
	{
	}

	/// <summary>
	/// Opening again reuses the singleton and re-activates it when hidden, then clears the global
	/// lock; Resume does the same.
	/// </summary>
	public override void Open()
	{
		if (g_Instance == null) CreateSupportMapWnd();
		else if (g_Instance != null && !g_Instance.gameObject.activeInHierarchy) g_Instance.gameObject.SetActive(true);
		MainScreenControll.g_Lock = false;
	}

	public override void Resume()
	{
		if (g_Instance == null) CreateSupportMapWnd();
		else if (g_Instance != null && !g_Instance.gameObject.activeInHierarchy) g_Instance.gameObject.SetActive(true);
		MainScreenControll.g_Lock = false;
	}

	/// <summary>
	/// Entry into the create flow from SupportWnd. It restores the last difficulty and area from
	/// PlayerPrefs, defaulting to 0 and 5001, before building the map, then tells a running
	/// tutorial the step is done.
	/// </summary>
	public void SetSupportMapDatas()
	{
		m_Page++;
		m_Type							= Type.CreateRoom;
		m_SupportWnd.gameObject.SetActive(false);
		m_MapPointArea.SetActive(true);
		m_MapDefficult					= (byte)PlayerPrefs.GetInt("SupportDefficult",0);
		m_MapAreaID						= (uint)PlayerPrefs.GetInt("SupportArea",5001);
		SetMapPointArea();
		if (TutorialWnd.g_Instance != null) TutorialWnd.g_Instance.ServerResponse();
	}

	/// <summary>
	/// Rebuilds the whole map view for m_MapAreaID and m_MapDefficult. Old points and lines are
	/// destroyed first so indices restart at zero. After that it places points and lines, decides
	/// arrow visibility from the player's records, sets the difficulty buttons and background, and
	/// puts the hero figure on the chosen point.
	/// </summary>
	void SetMapPointArea()
	{
		m_RightArrowBtn.SetActive(false);
		m_LeftArrowBtn.SetActive(false);
		foreach (MapPointObj go in m_MapPointObjs)
		{
			Destroy(go.gameObject);
		}
		m_MapPointObjs.Clear();
		foreach (MapLine go in m_MapLine)
		{
			Destroy(go.gameObject);
		}
		m_MapLine.Clear();

		aMapAreaData					= _GAMEDATA_<uint, _MAPAREADATA_>.GetData(m_MapAreaID);
		// An area that is missing or not of casttype leaves the map empty, with arrows hidden,
		// because the old objects were already cleared.
		if (aMapAreaData != null && aMapAreaData.type != _MAPAREADATA_.Type.casttype)
		{
			aMapAreaData				= null;
		}
		if (aMapAreaData == null)
		{
			return;
		}
		// Maps of this area sorted by id, so a map's position in this array is its point index and
		// line numbering follows it.
		_MAPDATA_[] mapDatas			= _GAMEDATA_<uint, _MAPDATA_>.GetDataList().Where(m => m.uAreaXID == m_MapAreaID).OrderBy(m => m.id).ToArray();
		_MAPDATA_ md					= null;
		// With no layout data, points go in a flat row 100 apart starting at x = -537. For
		// example, the point at index 3 sits at x = -237, y = 0.
		if (aMapAreaData.fMapPointVal.Length == 0)
		{
			for(int i = 0;i < mapDatas.Count();i++)
			{
				bool bSetOffLine		= SetMapPoint(mapDatas[i], -537 + i * 100, 0, i);
				if(i == 0)
				{
					md					= mapDatas[i];
				}
				else
				{
					// Each point after the first gets a line from the previous point; the flag
					// from SetMapPoint marks the line leading into that point.
					SetMapPointLine(i - 1, i, 0, bSetOffLine);
				}
			}
		}
		else
		{
			for(int i = 0;i < mapDatas.Count();i++)    
			{
				float x					= aMapAreaData.fMapPointVal[i * 2];
				float y					= aMapAreaData.fMapPointVal[i * 2 + 1];
				bool bSetOffLine		= SetMapPoint(mapDatas[i], x, y, i);
				if (i == 0)
				{
					md					= mapDatas[i];
				}
				else
				{
					// Line i-1 to i reads its height at 2*count + i - 1. For example, with count 3
					// and i 2, that is index 7.
					float h				= aMapAreaData.fMapPointVal[mapDatas.Count() * 2 + i - 1];
					SetMapPointLine(i - 1, i, h, bSetOffLine);
				}
			}
		}

		aPreMapAreaData					= _GAMEDATA_<uint, _MAPAREADATA_>.GetData(aMapAreaData.uPreArea);
		if (aPreMapAreaData != null && aPreMapAreaData.type != _MAPAREADATA_.Type.casttype)
		{
			aPreMapAreaData				= null;
		}
		aNextMapAreaData				= _GAMEDATA_<uint, _MAPAREADATA_>.GetData(aMapAreaData.uNextArea);
		if (aNextMapAreaData != null && aNextMapAreaData.type != _MAPAREADATA_.Type.casttype)
		{
			aNextMapAreaData			= null;
		}
		// The right arrow appears only when the player has a record for the next area's first map
		// at difficulty 0. At a higher difficulty it needs a record of the next area's last map at
		// one difficulty lower.
		if (aNextMapAreaData != null)
		{
			_MAPDATA_ mapData			= _GAMEDATA_<uint, _MAPDATA_>.GetData(aNextMapAreaData.uPreMap);
			if (mapData != null)
			{
				if (m_MapDefficult == 0)
				{
					if (GData.PlayerParams.m_Maps.Values.FirstOrDefault(r => r.uMapXID == aNextMapAreaData.uPreMap) != null)
					{
						m_RightArrowBtn.SetActive(true);
					}
				}
				else 
				{
					if (GData.PlayerParams.m_Maps.Values.FirstOrDefault(r => r.uMapXID == aNextMapAreaData.uLastMap && r.cMapDifficulty == m_MapDefficult - 1) != null)
					{
						m_RightArrowBtn.SetActive(true);
					}
				}
			}
		}
		// The left arrow uses the same rule, checked against this area's uPreMap at difficulty 0
		// and against the previous area's last map at the difficulty below otherwise.
		if (aPreMapAreaData != null)
		{
			_MAPDATA_ mapData			= _GAMEDATA_<uint, _MAPDATA_>.GetData(aMapAreaData.uPreMap);
			if (mapData != null)
			{
				if (m_MapDefficult == 0)
				{
					if (GData.PlayerParams.m_Maps.Values.FirstOrDefault(r => r.uMapXID == aMapAreaData.uPreMap) != null)
					{
						m_LeftArrowBtn.SetActive(true);
					}
				}
				else 
				{
					if (GData.PlayerParams.m_Maps.Values.FirstOrDefault(r => r.uMapXID == aPreMapAreaData.uLastMap && r.cMapDifficulty == m_MapDefficult - 1) != null)
					{
						m_LeftArrowBtn.SetActive(true);
					}
				}
			}
		}

		// The first map must have a wave entry for the chosen difficulty. For example, difficulty
		// 2 needs at least 3 entries. If not, every difficulty button is hidden and the method
		// stops before the background and hero are set.
		if (md.aMapWaveData.Count() < m_MapDefficult + 1)
		{
			for (int i = 0;i < m_MapPointHardBtns.Length;i++)
			{
				m_MapPointHardBtns[i].SetActive(false);
			}
			return;
		}

		// Takes the player's highest difficulty recorded on this area's last map, plus one. A
		// record at difficulty 0 gives 1, which shows buttons 0 and 1. No record gives 0, which
		// shows only button 0.
		int lastMapDefficult			= 0;
		foreach(DB_MAP_DATA data in GData.PlayerParams.m_Maps.Values)
		{
			if (data.uMapXID != aMapAreaData.uLastMap)
			{
				continue;
			}

			if (data.cMapDifficulty + 1 > lastMapDefficult)
			{
				lastMapDefficult		= data.cMapDifficulty + 1;
			}
		}
		for (int i = 0;i < m_MapPointHardBtns.Length;i++)
		{
			// Difficulty names are string ids 2110 + i; the bracketed hex prefixes are NGUI inline
			// colour tags that set the selected and unselected label colours.
			string str					= _STRINGDATA_.GetString((uint)(2110 + i));
			if (lastMapDefficult >= i)
			{
				m_MapPointHardBtns[i].SetActive(true);
			}
			else
			{
				m_MapPointHardBtns[i].SetActive(false);
			}

			if (i == m_MapDefficult)
			{
				m_MapPointHardSprites[i].spriteName = "HardBtn_Light";
				m_MapPointHardLabels[i].text		= "[412D23]" + str;
			}
			else
			{
				m_MapPointHardSprites[i].spriteName = "HardBtn_Dark";
				m_MapPointHardLabels[i].text		= "[897962]" + str;
			}
		}

		if (aMapAreaData.pAtlas != string.Empty && aMapAreaData.pSprite != string.Empty)
		{
			m_MapBG.atlas				= GData.dataLoadManager.LoadAtlas(aMapAreaData.pAtlas);
			m_MapBG.spriteName			= aMapAreaData.pSprite;
		}

		MapPointObj newObj				= null;
		// Picks the map point whose bottom sprite is one of these four names; if several match,
		// the last one in map order wins. The hero figure is placed on it.
		foreach (MapPointObj go in m_MapPointObjs)
		{
			if (go.m_ButtomSprite.spriteName == "0140" || go.m_ButtomSprite.spriteName == "0137" || go.m_ButtomSprite.spriteName == "0138" || go.m_ButtomSprite.spriteName == "0139")
			{
				newObj					= go;
			}
		}
		if (newObj != null) 
		{
			newObj.m_NewObj.SetActive(true);
			// The figure is built from the hero with heroID 101 and that hero's equipped item;
			// without either, no figure is created, but the point's markers are still shown.
			DB_HERO_DATA heroData		= GData.PlayerParams.m_Heros.Values.FirstOrDefault(r => r.heroID == 101);
			if (heroData != null)
			{
				DB_EQUIP_DATA equipData	= GData.PlayerParams.GetHeroSetEquip(heroData);
				if (equipData != null)
				{
					if(m_HeroEquipAttachObj != null)
					{
						// Any earlier figure is destroyed immediately so only one exists when the
						// map is rebuilt.
						DestroyImmediate(m_HeroEquipAttachObj.gameObject);
					}
					m_HeroEquipAttachObj	= HeroEquipAttach.CreateSD();
					m_HeroEquipAttachObj.AddHeroSDObj(heroData.HeroData.id, equipData.EquipData.id, equipData.cElement, equipData.lUniqueID);
					m_HeroEquipAttachObj.SetStay();
					m_HeroEquipAttachObj.gameObject.layer = gameObject.layer;
					m_HeroEquipAttachObj.transform.parent = m_MapPointArea.transform;
					// The figure sits 4 units above the point and 4 units lower in z. Its x scale
					// is negated at 0.9 of the hero's scale, which mirrors it horizontally.
					m_HeroEquipAttachObj.transform.localPosition = new Vector3(newObj.transform.localPosition.x, newObj.transform.localPosition.y + 4, newObj.transform.localPosition.z - 4);
					m_HeroEquipAttachObj.transform.localScale = new Vector3(heroData.HeroData.fScale * -0.9f, heroData.HeroData.fScale * 0.9f, 0);
					m_SDStandPoint = newObj;
				}
			}
			newObj.m_StepObj.SetActive(true);
		}
	}

	/// <summary>
	/// Loads one map point under the map area. Its z comes from y as -(720 - y)/10, so y = 0 gives
	/// -72 and y = 200 gives -52. It returns true when the point's bottom sprite is "0141", which
	/// becomes the line flag for the line ending at this point.
	/// </summary>
	bool SetMapPoint(_MAPDATA_ mapData, float x, float y, int index)
	{
		MapPointObj go					= GData.dataLoadManager.LoadUI<MapPointObj>("THSGUIEx/MapWnd/MapPointObj", true);
		go.transform.parent				= m_MapPointArea.transform;
		go.transform.localPosition		= new Vector3(x, y, -(720 - y) / 10);
		go.SetMapPointObj(index, mapData, m_MapDefficult, MapPointObjDelegate);
		m_MapPointObjs.Add(go);
		return go.m_ButtomSprite.spriteName == "0141";
	}

	void SetMapPointLine(int start, int end, float hight, bool bSetOffLine = false)
	{
		MapLine Line					= GData.dataLoadManager.LoadUI<MapLine>("THSGUIEx/MapWnd/MapLine", true);
		Line.transform.parent			= m_MapPointArea.transform;
		// Uses world positions of the already placed points, so both points must exist before
		// their line is built.
		Line.SetMapEditerLine(m_MapPointObjs[start].transform.position, m_MapPointObjs[end].transform.position, hight, bSetOffLine);
		m_MapLine.Add(Line);
	}

	/// <summary>
	/// Click handler for a map point. Clicks are ignored while StageDetail is open.
	/// </summary>
	public void MapPointObjDelegate(DB_MAP_DATA dbMapData,MapPointObj aMapPointObj)
	{
		GData.PlayAudioClip("010b");

		if (m_StageDetail.gameObject.activeSelf)
		{
			return;
		}
		// This collider stays active during the walk and is switched off only at the end of
		// HeroWalk.
		m_MapPointAreaBoxCollider.SetActive(true);

		// With a figure on the map the walk starts from where it stands. Without one, start equals
		// the clicked index, so HeroWalk skips straight to its final steps.
		int startIndex = (m_SDStandPoint != null && m_HeroEquipAttachObj != null) ? m_SDStandPoint.m_Index : aMapPointObj.m_Index;
		StartCoroutine(HeroWalk(dbMapData,aMapPointObj,startIndex,aMapPointObj.m_Index));
		m_SDStandPoint					= aMapPointObj;
	}

	/// <summary>
	/// Moves the figure along each line between the two indices, then switches the view to the
	/// create-type choice and raises m_Page. The final steps run even when no walking happened.
	/// </summary>
	IEnumerator HeroWalk(DB_MAP_DATA dbMapData,MapPointObj aMapPointObj,int startIndex,int endIndex)
	{
		float initScale					= m_HeroEquipAttachObj != null ? m_HeroEquipAttachObj.transform.localScale.y : 0f;
		if (startIndex < endIndex)
		{
			m_HeroEquipAttachObj.SetMove();
			long tick					= 10000000 / (endIndex - startIndex);
			for (int i = startIndex;i < endIndex;i ++)
			{
				MapLine tarMapLine		= m_MapLine[i];
				Vector3 lastVector		= Vector3.zero;
				long startTime			= DateTime.Now.Ticks,tTime = DateTime.Now.Ticks - startTime;
				while (tTime < tick)
				{
					// The line is a parabola in its own frame. x runs from 0 to the line's width
					// over the segment time, y = a·x² + b·x + c, and the point is rotated by the
					// line's z angle and offset from its first dot.
					float x				= tarMapLine.width * tTime / tick;
					float y				= tarMapLine.a * x * x + tarMapLine.b * x + tarMapLine.c;
					Vector2 showPoint	= new Vector2(x, y);
					Vector2 NewVector	= Quaternion.AngleAxis(tarMapLine.transform.localEulerAngles.z, new Vector3(0, 0, 1)) * showPoint;
					x					= tarMapLine.m_FirstDot.x + NewVector.x;
					y					= tarMapLine.m_FirstDot.y + NewVector.y;
					float z				= -(720 - y) / 10 - 10;
					m_HeroEquipAttachObj.transform.localPosition		= new Vector3(x, y, z);
					// The figure faces left or right depending on whether x fell or rose since the
					// last frame. The first frame (lastVector zero) and frames without movement
					// keep the current facing.
					if (lastVector != Vector3.zero && lastVector != m_HeroEquipAttachObj.transform.localPosition)
					{
						m_HeroEquipAttachObj.transform.localScale	= new Vector3(lastVector.x > m_HeroEquipAttachObj.transform.localPosition.x ? initScale : -initScale, initScale, 1); 
					}
					lastVector			= m_HeroEquipAttachObj.transform.localPosition;
					
					tTime				= DateTime.Now.Ticks - startTime;
					yield return null;
				}
				// When the segment time runs out, the figure snaps exactly onto point i+1, since
				// the time-based position rarely lands on the end. The z is 10 below the point
				// formula.
				m_HeroEquipAttachObj.transform.localPosition				= new Vector3(m_MapPointObjs[i + 1].transform.localPosition.x, m_MapPointObjs[i + 1].transform.localPosition.y, -(720 - m_MapPointObjs[i + 1].transform.localPosition.y) / 10 - 10);
			}
			m_HeroEquipAttachObj.SetStay();
		}
		else if (startIndex > endIndex)
		{
			m_HeroEquipAttachObj.SetMove();
			// Walking backwards uses line i for the step from point i+1 to point i, so the loop
			// runs i from startIndex-1 down to endIndex.
			long tick					= 10000000 / (startIndex - endIndex);
			for (int i = startIndex - 1;i >= endIndex;i --)
			{
				MapLine tarMapLine		= m_MapLine[i];
				Vector3 lastVector		= Vector3.zero;
				long startTime			= DateTime.Now.Ticks,tTime = DateTime.Now.Ticks - startTime;
				while (tTime < tick)
				{
					// x runs from the line's width back to 0, tracing the same parabola in
					// reverse.
					float x				= tarMapLine.width * (tick - tTime) / tick;
					float y				= tarMapLine.a * x * x + tarMapLine.b * x + tarMapLine.c;
					Vector2 showPoint	= new Vector2(x, y);
					Vector2 NewVector	= Quaternion.AngleAxis(tarMapLine.transform.localEulerAngles.z, new Vector3(0, 0, 1)) * showPoint;
					x					= tarMapLine.m_FirstDot.x + NewVector.x;
					y					= tarMapLine.m_FirstDot.y + NewVector.y;
					float z				= -(720 - y) / 10 - 10;
					m_HeroEquipAttachObj.transform.localPosition		= new Vector3(x, y, z);
					if (lastVector != Vector3.zero && lastVector != m_HeroEquipAttachObj.transform.localPosition)
					{
						m_HeroEquipAttachObj.transform.localScale	= new Vector3(lastVector.x > m_HeroEquipAttachObj.transform.localPosition.x ? initScale : -initScale, initScale, 1); 
					}
					lastVector			= m_HeroEquipAttachObj.transform.localPosition;
					
					tTime				= DateTime.Now.Ticks - startTime;
					yield return null;
				}
				m_HeroEquipAttachObj.transform.localPosition				= new Vector3(m_MapPointObjs[i].transform.localPosition.x, m_MapPointObjs[i].transform.localPosition.y, -(720 - m_MapPointObjs[i].transform.localPosition.y) / 10 - 10);
			}
			m_HeroEquipAttachObj.SetStay();
		}


		// Only the clicked point keeps its step marker once the walk ends.
		for (int i = 0; i < m_MapPointObjs.Count; i++) 
		{
			m_MapPointObjs[i].m_StepObj.SetActive(false);
		}

		m_Page++;
		m_SelectCreateRoomType.SetActive(true);
		m_MapPointArea.SetActive(false);
		m_RightArrowBtn.SetActive(false);
		m_LeftArrowBtn.SetActive(false);
		m_NowDBMapData					= dbMapData;
		aMapPointObj.m_StepObj.SetActive(true);
		m_MapPointAreaBoxCollider.SetActive(false);
		if (m_HeroEquipAttachObj != null)
		{
			// The figure is re-seated on the clicked point with the same offsets and mirrored
			// scale used when it was first placed.
			m_HeroEquipAttachObj.transform.localScale						= new Vector3(-initScale, initScale, 1);
			m_HeroEquipAttachObj.transform.localPosition					= new Vector3(aMapPointObj.transform.localPosition.x, aMapPointObj.transform.localPosition.y + 4, aMapPointObj.transform.localPosition.z - 4);
		}
		yield break;
	}

	/// <summary>
	/// Entry into the help flow. It swaps to the room list area and asks the server for rooms;
	/// SetRoomObjs fills the list once the rooms arrive.
	/// </summary>
	public void SetSupportHelpData()
	{
		m_Page++;
		m_Type							= Type.Help;
		m_SupportWnd.gameObject.SetActive(false);
		m_SupportStageArea.SetActive(true);
		m_MapBG.gameObject.SetActive(false);
		MainScreenControll.g_Instance.PostPacket(new C2M_GetRoomObj());
	}

	/// <summary>
	/// Posts a room search by name and type; the matching room is shown through SetRoomObj.
	/// </summary>
	public void FindRoom(string roomName,byte cType)
	{
		C2M_GetRoomObjByID p			= new C2M_GetRoomObjByID();
		p.sRoomName						= roomName;
		p.cRoomType						= cType;
		MainScreenControll.g_Instance.PostPacket(p);
	}

	/// <summary>
	/// Shows one room's detail. Privacy comes from the room itself, whereas SupportTypeDelegate
	/// uses m_IsPrivate.
	/// </summary>
	public void SetRoomObj(RoomObj aRoomObj)
	{
		m_Page++;
		m_SupportWnd.gameObject.SetActive(false);
		m_StageDetail.SetStageDetailByRoomObj(aRoomObj,aRoomObj.bIsPrivate,StageDetail.ActionMode.Support,StageDetailApBtnByRoomObjDelegate);
	}

	/// <summary>
	/// Rebuilds the room groups from scratch. It skips private rooms, rooms whose map or area is
	/// missing, and rooms in areas that are not casttype, then groups the rest by difficulty and
	/// redraws the selected difficulty.
	/// </summary>
	public void SetRoomObjs(RoomObj[] aRoomObjs)
	{
		m_RoomObjs.Clear();
		foreach (RoomObj obj in aRoomObjs)
		{
			if (obj.bIsPrivate)
			{
				continue;
			}

			_MAPDATA_ md				= _GAMEDATA_<uint, _MAPDATA_>.GetData(obj.uMapXID);
			if (md == null)
			{
				continue;
			}
			_MAPAREADATA_ mad			= _GAMEDATA_<uint, _MAPAREADATA_>.GetData(md.uAreaXID);
			if (mad == null)
			{
				continue;
			}
			if (mad.type != _MAPAREADATA_.Type.casttype)
			{
				continue;
			}

			if (m_RoomObjs.ContainsKey(obj.cMapDifficulty))
			{
				m_RoomObjs[obj.cMapDifficulty].Add(obj);
			}
			else
			{
				m_RoomObjs.Add(obj.cMapDifficulty,new List<RoomObj>());
				m_RoomObjs[obj.cMapDifficulty].Add(obj);
			}
		}
		SetStageAreaHardStage();
	}

	/// <summary>
	/// In the create flow the previous area becomes current and is stored for the next visit. In
	/// the help flow the page moves back by one. The arrow is only shown when that target exists.
	/// </summary>
	public void OnLeftArrowBtn(GameObject obj)
	{
		if (m_Type == Type.CreateRoom)
		{
			m_MapAreaID					= aPreMapAreaData.id;
			SetMapPointArea();
			PlayerPrefs.SetInt("SupportArea",(int)m_MapAreaID);
		}
		else if (m_Type == Type.Help)
		{
			m_NowStagePage				--;
			PageObjDelegate(m_NowStagePage);
		}
	}

	public void OnRightArrowBtn(GameObject obj)
	{
		if (m_Type == Type.CreateRoom)
		{
			m_MapAreaID					= aNextMapAreaData.id;
			SetMapPointArea();
			PlayerPrefs.SetInt("SupportArea",(int)m_MapAreaID);
		}
		else if (m_Type == Type.Help)
		{
			m_NowStagePage				++;
			PageObjDelegate(m_NowStagePage);
		}
	}

	/// <summary>
	/// Selecting the already active difficulty does nothing. Otherwise the map is rebuilt first and
	/// the choice is then stored in PlayerPrefs.
	/// </summary>
	public void OnMapPointHardBtn(GameObject obj)
	{
		int index						= Array.IndexOf<GameObject>(m_MapPointHardBtns, obj);
		if (index >= m_MapPointHardBtns.Length)
		{
			return;
		}
		if (m_MapDefficult == (byte)index)
		{
			return;
		}
		m_MapDefficult					= (byte)index;
		SetMapPointArea();

		PlayerPrefs.SetInt("SupportDefficult",m_MapDefficult);
	}

	/// <summary>
	/// Changes the help list's difficulty tab and rebuilds its pages; clicking the current tab does
	/// nothing.
	/// </summary>
	public void OnStageAreaHardBtn(GameObject obj)
	{
		int index						= Array.IndexOf<GameObject>(m_StageAreaHardBtns, obj);
		if (index >= m_StageAreaHardBtns.Length)
		{
			return;
		}
		if(m_StageAreaNowHard == (byte)index)
		{
			return;
		}
		m_StageAreaNowHard				= (byte)index;
		SetStageAreaHardStage();
	}

	/// <summary>
	/// Recreates one page button for every six rooms of the selected difficulty and shows page 0.
	/// For example, 13 rooms give ceil(13/6) = 3 pages, and the grid is shifted to x = -28 (14 per
	/// extra page). No rooms for the difficulty leaves no page buttons.
	/// </summary>
	public void SetStageAreaHardStage()
	{
		foreach (PageObj aobj in m_PageObjs)
		{
			DestroyImmediate(aobj.gameObject);
		}
		m_PageObjs.Clear();

		for (int i = 0;i < m_StageAreaHardBtns.Length;i++)
		{
			string str					= _STRINGDATA_.GetString((uint)(2110 + i));
			if (i == m_StageAreaNowHard)
			{
				m_StageAreaHardSprites[i].spriteName = "HardBtn_Light";
				m_StageAreaHardLabels[i].text		= "[412D23]" + str;
			}
			else
			{
				m_StageAreaHardSprites[i].spriteName = "HardBtn_Dark";
				m_StageAreaHardLabels[i].text		= "[897962]" + str;
			}
		}

		List<RoomObj> aList				= null;
		if (m_RoomObjs.TryGetValue(m_StageAreaNowHard, out aList))
		{
			int pageCount				= Convert.ToInt32(Math.Ceiling(aList.Count / 6.0));
			m_PageObjGrid.transform.localPosition	= new Vector3(0 - 14 * (pageCount - 1), -338, 0);
			for (int i = 0;i < pageCount;i++)
			{
				PageObj aobj			= GData.dataLoadManager.LoadUI<PageObj>("THSGUIEx/MapWnd/PageObj", true);
				aobj.transform.parent	= m_PageObjGrid.transform;
				aobj.transform.localPosition		= m_PageObjGrid.transform.localPosition;
				aobj.SetPageObj(i,PageObjDelegate);
				m_PageObjs.Add(aobj);
			}
		}

		m_PageObjGrid.gameObject.SetActive(true);
		PageObjDelegate(0);
	}

	/// <summary>
	/// Shows one page of up to six rooms, highlights the matching page button and shows arrows only
	/// when more than one page exists and the page is not at that end.
	/// </summary>
	public void PageObjDelegate(int page)
	{
		m_NowStagePage					= page;
		m_RightArrowBtn.SetActive(false);
		m_LeftArrowBtn.SetActive(false);
		foreach (StageObj aobj in m_StageObjs)
		{
			DestroyImmediate(aobj.gameObject);
		}
		m_StageObjs.Clear();
		foreach (PageObj obj in m_PageObjs)
		{
			obj.SetType(m_NowStagePage);
		}
		// The empty-list label reflects rooms across all difficulties, not just the selected one.
		m_NoHelpLabel.SetActive(m_RoomObjs.Count <= 0);
		List<RoomObj> aList				= null;
		if (m_RoomObjs.TryGetValue(m_StageAreaNowHard, out aList))
		{
			// Takes at most six rooms from page*6. For example, with 13 rooms, page 2 gives 13 -
			// 12 = 1 room, from index 12.
			int count					= aList.Count - m_NowStagePage * 6 > 6 ? 6 : aList.Count - m_NowStagePage * 6;
			List<RoomObj> dbList		= aList.GetRange(m_NowStagePage * 6, count);
			foreach (RoomObj dbRoom in dbList)
			{
				StageObj aObj			= GData.dataLoadManager.LoadUI<StageObj>("THSGUIEx/MapWnd/StageObj", true);
				aObj.transform.parent	= m_StageObjGrid.transform;
				// New entries start far off-screen and are placed by the grid on its next
				// reposition, requested below.
				aObj.transform.localPosition		= new Vector3(-2000, -2000, m_StageObjGrid.transform.localPosition.z);
				aObj.SetSupportTypeStageObj(dbRoom,SupportTypeDelegate);
				m_StageObjs.Add(aObj);
			}
		}
		m_StageObjGrid.repositionNow	= true;
		if (m_PageObjs.Count > 1)
		{
			if (m_NowStagePage != 0)
			{
				m_LeftArrowBtn.SetActive(true);
			}
			if (m_NowStagePage != m_PageObjs.Count - 1)
			{
				m_RightArrowBtn.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Opens the detail of a room picked from the help list and raises m_Page so back returns to
	/// the list.
	/// </summary>
	public void SupportTypeDelegate(RoomObj aRoomObj)
	{
		m_Page++;
		m_SupportStageArea.SetActive(false);
		m_StageDetail.SetStageDetailByRoomObj(aRoomObj,m_IsPrivate,StageDetail.ActionMode.Support,StageDetailApBtnByRoomObjDelegate);
	}

	/// <summary>
	/// A hero UID of 0 means no hero was chosen, so no join packet is sent.
	/// </summary>
	public void StageDetailApBtnByRoomObjDelegate(RoomObj aRoomObj,long heroUID)
	{
		if (heroUID == 0)
		{
			return;
		}

		C2M_JoinBattle p				= new C2M_JoinBattle();
		p.sRoomName						= aRoomObj.sRoomName;
		p.cRoomType						= 1;
		p.lHeroID						= heroUID;
		MainScreenControll.g_Instance.PostPacket(p);
	}

	/// <summary>
	/// Public and private creation differ only in m_IsPrivate. That flag is later read when the
	/// create-battle packet is built.
	/// </summary>
	public void OnPublicBtn(GameObject obj)
	{
		m_Page++;
		m_IsPrivate						= false;
		m_SelectCreateRoomType.SetActive(false);
		m_MapPointArea.SetActive(true);
		m_StageDetail.SetStageDetailByDBMapData(m_NowDBMapData,m_IsPrivate,StageDetail.ActionMode.Support,StageDetailReadyBtnDelegate,StageDetailApBtnDelegate);
	}

	public void OnPrivateBtn(GameObject obj)
	{
		m_Page++;
		m_IsPrivate						= true;
		m_SelectCreateRoomType.SetActive(false);
		m_MapPointArea.SetActive(true);
		m_StageDetail.SetStageDetailByDBMapData(m_NowDBMapData,m_IsPrivate,StageDetail.ActionMode.Support,StageDetailReadyBtnDelegate,StageDetailApBtnDelegate);
	}

	public void StageDetailReadyBtnDelegate()
	{
		m_Page++;
	}

	/// <summary>
	/// Plays the map's pre-battle talk and posts the create-battle request only when the dialog's
	/// callback runs. m_IsPrivate is read at that moment.
	/// </summary>
	public void StageDetailApBtnDelegate(DB_MAP_DATA dbMapData,List<long> heroUIDs,int iParty)
	{
		_MAPDATA_ md					= _GAMEDATA_<uint, _MAPDATA_>.GetData(dbMapData.uMapXID);
		if (md == null)
		{
			return;
		}
		DialogWnd.Create(md.uPreBattleTalk, ()=>{
			C2M_CreateBattle p			= new C2M_CreateBattle();
			p.cBattleType				= 3;
			p.lMapUID					= dbMapData.lUID;
			p.uMapID					= dbMapData.uMapXID;
			p.cMapDifficulty			= dbMapData.cMapDifficulty;
			p.cParty					= iParty;
			p.aHeroUIDs					= heroUIDs.ToArray();
			p.bIsPrivate				= m_IsPrivate;
			MainScreenControll.g_Instance.PostPacket(p);});
	}

	/// <summary>
	/// Undoes one navigation step based on m_Page. Every branch except page 0 pushes OnBackBtn back
	/// onto the back-event stack so the next back press reaches this window again. At page 0 the
	/// window is destroyed instead.
	/// </summary>
	public void OnBackBtn(GameObject obj)
	{
		if (m_Page == 0)
		{
			Back();
			Destroy(gameObject);
		}
		else if (m_Page == 1)
		{
			m_Page--;
			m_Type						= Type.Null;
			m_SupportWnd.gameObject.SetActive(true);
			m_SupportWnd.ReSet();
			m_MapPointArea.SetActive(false);
			m_SupportStageArea.SetActive(false);
			m_RightArrowBtn.SetActive(false);
			m_LeftArrowBtn.SetActive(false);
			m_StageDetail.gameObject.SetActive(false);
			m_MapBG.gameObject.SetActive(true);
			// Restores the menu background that SetSupportHelpData hid and the map may have
			// replaced.
			m_MapBG.atlas				= GData.dataLoadManager.LoadAtlas("Atlas/TmpAtlas");
			m_MapBG.spriteName			= "tmpBg2";
			g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
		}
		else if (m_Page == 2)
		{
			m_Page--;
			if (m_Type == Type.CreateRoom)
			{
				m_SelectCreateRoomType.SetActive(false);
				m_MapPointArea.SetActive(true);
				SetMapPointArea();
			}
			else if (m_Type == Type.Help)
			{
				m_SupportStageArea.SetActive(true);
				m_StageDetail.gameObject.SetActive(false);
			}
			g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
		}
		else if (m_Page >= 3)
		{
			m_Page						= 2;
			if (m_Type == Type.CreateRoom)
			{
				m_StageDetail.CloseTeamByMore();
				m_SelectCreateRoomType.SetActive(true);
				m_MapPointArea.SetActive(false);
				m_StageDetail.gameObject.SetActive(false);
			}
			m_RightArrowBtn.SetActive(false);
			m_LeftArrowBtn.SetActive(false);
			g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
		}
	}

	/// <summary>
	/// Lets the tutorial click the first map point as if the player had tapped it.
	/// </summary>
	public void Tutorial_SupportMapWnd_PointObjClick()
	{
		m_MapPointObjs[0].ClickMapPointObj(null);
	}
}
