/*
 * Runs the main-story map screen as a single window instance. It lays out stage points and the
 * lines between them for the current area and difficulty, and uses the player's map records to
 * decide which difficulty buttons and area arrows to show. When a stage is tapped, it walks the
 * hero figure along the lines to that stage and then opens the stage detail panel. The area and
 * difficulty are read from PlayerPrefs in Start, saved again whenever the arrows or difficulty
 * buttons change them, and every change goes through SetMapPointArea, which destroys and rebuilds
 * all points and lines. m_Page counts how far into the detail panel the player is, and OnBackBtn
 * steps back through it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TELRELIN;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using GameData = TELRELIN.GameData;

public class MainMapWnd : BaseWnd
{
	/// <summary>
	/// Suffix of the PlayerPrefs key; Start and OnHardBtn prefix it with the saved account name so
	/// each account keeps its own difficulty.
	/// </summary>
	public const string c_MainDefficulty = "MainDefficult"; //主界面地图难度
		
	/// <summary>
	/// Set by CreateMainMapWnd; while it is non-null, further calls return this same window instead
	/// of loading another.
	/// </summary>
	public static MainMapWnd g_Instance;
	public UISprite m_MapBG;
	public GameObject[] m_HardBtns;
	public UISprite[] m_HardSprites;
	public UILabel[] m_HardLabels;
	public GameObject m_BackBtn;
	public GameObject m_LeftArrowBtn;
	public GameObject m_RightArrowBtn;
	public GameObject m_MapPointArea;
	public GameObject m_MapPointAreaBoxCollider;
	public StageDetail m_StageDetail;
	
	public GameObject m_DotArea;
	public GameObject m_DotCatch;
	
	public GameObject m_BlackScreem;
	private float m_CloseBlackScreemTime;
	
	
	/// <summary>
	/// The previous, current and next areas are set by SetMapPointArea. Previous and next are
	/// cleared unless their type is MAIN, and the arrow handlers read their id, which they can only
	/// do while the matching arrow is shown.
	/// </summary>
	private GameData._MAPAREADATA_ aPreMapAreaData;
	private GameData._MAPAREADATA_ aMapAreaData;
	private GameData._MAPAREADATA_ aNextMapAreaData;
	
	private Dictionary<byte, Dictionary<uint, List<DB_MAP_DATA> >> m_MapDatas; //所有属性
	
	
	private byte m_MapDefficult;
	private uint m_MapAreaID;
	/// <summary>
	/// 0 while only the map is shown; HeroWalk raises it when the detail panel opens, and OnBackBtn
	/// handles the values 0, 1 and 2.
	/// </summary>
	private int m_Page;



	
	/// <summary>
	/// Index-aligned with m_MapPointObjs: line i joins point i to point i + 1, and HeroWalk depends
	/// on that order.
	/// </summary>
	private List<MapLine> m_MapLine = new List<MapLine>();
	[HideInInspector] public List<MapPointObj> m_MapPointObjs = new List<MapPointObj>();
	[HideInInspector] 
	public HeroEquipAttach m_HeroEquipAttachObj;
	/// <summary>
	/// The point the hero figure currently stands on, and the start of the next walk.
	/// </summary>
	private MapPointObj m_SDStandPoint;
	
	/// <summary>
	/// Loads the window prefab, parents it under the main panel and pushes OnBackBtn onto the
	/// back-event stack.
	/// </summary>
	public static MainMapWnd CreateMainMapWnd()
	{
		if (g_Instance != null)
		{
			return g_Instance;
		}
		
		g_Instance = GData.dataLoadManager.LoadUI<MainMapWnd>("THSGUIEx/MapWnd/MainMapWnd", true);
		
		g_Instance.transform.parent = GData.m_MainPanel.transform;
		
		g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
		
		g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
		
		return g_Instance;
	}
	
	protected override void Start()
	{
		StartCoroutine(GData.SetBackgroundMusic("01"));
		m_BackBtn.SetActive(false);
		
		foreach (GameObject hardBtn in m_HardBtns)
		{
			UIEventListener.Get(hardBtn).onClick += this.OnHardBtn;
		}
		
		UIEventListener.Get(m_LeftArrowBtn).onClick = this.OnLeftArrowBtn;
		UIEventListener.Get (m_RightArrowBtn).onClick = this.OnRightArrowBtn;
		
		// With nothing saved, difficulty defaults to 0 and the area to 101.
		string s = string.Format("{0}_{1}", PlayerPrefs.GetString("Account"), c_MainDefficulty);
		m_MapDefficult = (byte)PlayerPrefs.GetInt(s, 0);
		m_MapAreaID = (uint)PlayerPrefs.GetInt("MainArea", 101);
		
		SetMapPointArea();
	}
	
	void Update()
	{
	}
	
	/// <summary>
	/// Open and Resume do the same thing: create the window if none exists, otherwise reactivate
	/// it, and then clear the global lock.
	/// </summary>
	public override void Open()
	{
		if (g_Instance == null)
		{
			CreateMainMapWnd();
		}
		else
		{
			if (g_Instance != null && g_Instance.gameObject.activeInHierarchy == false)
			{
				g_Instance.gameObject.SetActive(true);
			}
		}
		
		MainScreenControll.g_Lock = false;
	}
	
	public override void Resume()
	{
		if (g_Instance == null)
		{
			CreateMainMapWnd();
		}
		else
		{
			if (g_Instance != null && g_Instance.gameObject.activeInHierarchy == false)
			{
				g_Instance.gameObject.SetActive(true);
			}
		}
		MainScreenControll.g_Lock = false;
	}
	
	/// <summary>
	/// Rebuilds the whole map for m_MapAreaID and m_MapDefficult. It clears the old points and
	/// lines, lays out the new ones, sets the arrows, the difficulty buttons and the background,
	/// then places the hero figure on the target point.
	/// </summary>
	private void SetMapPointArea()
	{
		//重置左右箭头
		m_RightArrowBtn.SetActive(false);
		m_LeftArrowBtn.SetActive(false);
		
		//清除所有KPoint
		foreach (MapPointObj _MapPointObj in m_MapPointObjs)
		{
			Object.Destroy(_MapPointObj.gameObject);
		}
		
		m_MapPointObjs.Clear();
		
		//清除所有线
		foreach (MapLine _MapLine in m_MapLine)
		{
			Object.Destroy(_MapLine.gameObject);
		}
		
		m_MapLine.Clear();
			
		// If the area is missing or is not MAIN, the method returns here with the old points
		// cleared and both arrows hidden.
		aMapAreaData = GameData._GAMEDATA_<uint, GameData._MAPAREADATA_>.GetData(m_MapAreaID);
		
		if (aMapAreaData != null)
		{
			if (aMapAreaData.type != GameData._MAPAREADATA_.Type.MAIN)
			{
				aMapAreaData = null;
			}
		}
		if (aMapAreaData == null)
		{
			return;
		}
		
		//关卡左右箭头
		GameData._MAPDATA_ [] MapDatas = GameData._GAMEDATA_<uint, GameData._MAPDATA_>.GetDataList().Where(m => (m.uAreaXID == m_MapAreaID)).OrderBy(m => m.id).ToArray();

		// The maps are sorted by id, so the point index (and the line index) follows id order.
		GameData._MAPDATA_ FirstMapData = null;
		
		// With no layout values, the points sit in a flat row 100 units apart starting at x =
		// -537, so i = 2 lands at (-337, 0), and every line has height 0.
		if (aMapAreaData.fMapPointVal.Length == 0)
		{
			for (int i = 0; i < MapDatas.Count(); i++)
			{
				// The result is true when the new point's bottom sprite is "0141"; it is passed on
				// as the line's bSetOffLine flag.
				bool isSet = this.SetMapPoint(MapDatas[i], -537 + i * 100, 0, i);
				
				if (i == 0)
				{
					FirstMapData = MapDatas[i];
					continue;
				}
				else
				{
					this.SetMapPointLine(i - 1, i, 0, isSet);
				}
			}
		}
		else
		{
			// fMapPointVal holds one x,y pair per map followed by one height per line. For 3 maps,
			// indices 0–5 are the coordinates, and the line into point 2 reads index 3*2 + 2 - 1 =
			// 7.
			for (int i = 0; i < MapDatas.Count(); i++)
			{
				//根据地图线排列点
				float x = aMapAreaData.fMapPointVal[i * 2];
				float y = aMapAreaData.fMapPointVal[i * 2 + 1];
				
				
				
				bool isSet = this.SetMapPoint(MapDatas[i], x, y, i);
				
				if (i == 0)
				{
					FirstMapData = MapDatas[i];
					continue;
				}
				else
				{
					float hight = aMapAreaData.fMapPointVal[MapDatas.Count() * 2 + i - 1];
					this.SetMapPointLine(i - 1, i, hight, isSet);
				}
			}
		}
		
		aPreMapAreaData = GameData._GAMEDATA_<uint, GameData._MAPAREADATA_>.GetData(aMapAreaData.uPreArea);
		
		if (aPreMapAreaData != null)
		{
			if (aPreMapAreaData.type != GameData._MAPAREADATA_.Type.MAIN)
			{
				aPreMapAreaData = null;
			}
		}
		
		
		aNextMapAreaData = GameData._GAMEDATA_<uint, GameData._MAPAREADATA_>.GetData(aMapAreaData.uNextArea);
		
		if (aNextMapAreaData != null)
		{
			if (aNextMapAreaData.type != GameData._MAPAREADATA_.Type.MAIN)
			{
				aNextMapAreaData = null;
			}
		}
		
		
		//读取第一个点
		
		if (aNextMapAreaData != null)
		{
			// The right arrow needs the next area's uPreMap to exist. It is then shown if the
			// player has a record of that map at this difficulty, if the difficulty is 0, or if
			// the player has a record of the next area's last map at one difficulty lower.
			GameData._MAPDATA_ NextFirstMapData = GameData._GAMEDATA_<uint, GameData._MAPDATA_>.GetData(aNextMapAreaData.uPreMap);
			
			if (NextFirstMapData != null)
			{
				DB_MAP_DATA aPlayerParamDBMapData = GData.PlayerParams.m_Maps.Values.FirstOrDefault(r => (r.uMapXID == aNextMapAreaData.uPreMap && r.cMapDifficulty == m_MapDefficult));
				
				if (aPlayerParamDBMapData != null)
				{
					m_RightArrowBtn.SetActive(true);
				}
				else
				{
					//如果等级
					if (m_MapDefficult == 0)
					{
						m_RightArrowBtn.SetActive(true);
					}
					else
					{
						aPlayerParamDBMapData = GData.PlayerParams.m_Maps.Values.FirstOrDefault(r => (r.uMapXID == aNextMapAreaData.uLastMap && r.cMapDifficulty == m_MapDefficult - 1));
						if (aPlayerParamDBMapData != null)
						{
							m_RightArrowBtn.SetActive(true);
						}
					}

				}
			}
			
		}
		
		if (aPreMapAreaData != null)
		{
			// The left arrow is shown when the player has a record of the previous area's last map
			// at the current difficulty.
			GameData._MAPDATA_ PreLestMapData = GameData._GAMEDATA_<uint, GameData._MAPDATA_>.GetData(aMapAreaData.uPreMap);
			
			if (PreLestMapData != null)
			{
				DB_MAP_DATA aPlayerParamDBMapData = GData.PlayerParams.m_Maps.Values.FirstOrDefault(r => (r.uMapXID == aPreMapAreaData.uLastMap && r.cMapDifficulty == m_MapDefficult));
				if (aPlayerParamDBMapData != null)
				{
					m_LeftArrowBtn.SetActive(true);
				}	
			}
		}
		
		{
			// Button 0 is never hidden by the record checks. Button i > 0 needs a record of this
			// area's last map at difficulty i - 1, and when there is a previous area, also a
			// record of that area's last map at difficulty i. Each label is string 2110 + i.
			for (int i = 0; i < m_HardBtns.Length; i++)
			{
				string s = GameData._STRINGDATA_.GetString((uint)(2110 + i));
			
				if (aPreMapAreaData == null)
				{
					if (i == 0)
					{
					}
					else
					{
						DB_MAP_DATA aPlayerParamDBMapData = GData.PlayerParams.m_Maps.Values.FirstOrDefault(r => (r.uMapXID == aMapAreaData.uLastMap && r.cMapDifficulty == (i - 1)));
						if (aPlayerParamDBMapData == null)
						{
							m_HardBtns[i].SetActive(false);
							continue;
						}
					}
				}
				else
				{
					if (i == 0)
					{
					}
					else
					{
						DB_MAP_DATA aPlayerParamDBMapData = GData.PlayerParams.m_Maps.Values.FirstOrDefault(r => (r.uMapXID == aPreMapAreaData.uLastMap && r.cMapDifficulty == i));
						if (aPlayerParamDBMapData == null)
						{
							m_HardBtns[i].SetActive(false);
							continue;
						}
						else
						{
							aPlayerParamDBMapData = GData.PlayerParams.m_Maps.Values.FirstOrDefault(r => (r.uMapXID == aMapAreaData.uLastMap && r.cMapDifficulty == (i - 1)));
							if (aPlayerParamDBMapData == null)
							{
								m_HardBtns[i].SetActive(false);
								continue;
							}
						}
					}
					
				}
				
				
				// The first map's wave count caps the difficulties: with 2 entries, only buttons 0
				// and 1 can be shown.
				if (FirstMapData.aMapWaveData.Length < i + 1)
				{
					m_HardBtns[i].SetActive(false);
				}
				else
				{
					m_HardBtns[i].SetActive(true);
					// Only the selected difficulty gets the light sprite; the bracketed hex prefix
					// is NGUI colour markup for the label.
					if (i == m_MapDefficult)
					{
						m_HardSprites[i].spriteName = "HardBtn_Light";
						m_HardLabels[i].text = string.Format("[412D23]{0}", s);
					}
					else
					{
						m_HardSprites[i].spriteName = "HardBtn_Dark";
						m_HardLabels[i].text = string.Format("[897962]{0}", s);
					}
				}
			}
			
		}
		
		// The background is replaced only when both the atlas and the sprite are set; otherwise
		// the previous one stays.
		if (aMapAreaData.pAtlas != string.Empty && aMapAreaData.pSprite != string.Empty)
		{
			m_MapBG.atlas = GData.dataLoadManager.LoadAtlas(aMapAreaData.pAtlas);
			m_MapBG.spriteName = aMapAreaData.pSprite;
		}
		
		//更改人的方向，判断是否是关卡的点从前排序
		MapPointObj _TarMapPointObj = null;
		// The last point whose bottom sprite is one of these four names becomes the target. If
		// there is none, the first point is used and given the "0140" sprite.
		foreach (MapPointObj _MapPointObj in m_MapPointObjs)
		{
			if (_MapPointObj.m_ButtomSprite.spriteName == "0140" || _MapPointObj.m_ButtomSprite.spriteName == "0137" || _MapPointObj.m_ButtomSprite.spriteName == "0138" || _MapPointObj.m_ButtomSprite.spriteName == "0139")
			{
				_TarMapPointObj = _MapPointObj;
			}
		}
		
		if (_TarMapPointObj == null)
		{
			if (m_MapPointObjs[0] != null)
			{
				_TarMapPointObj = m_MapPointObjs[0];
				_TarMapPointObj.m_ButtomSprite.spriteName = "0140";
			}
		}
		
		if (_TarMapPointObj != null)
		{
			_TarMapPointObj.m_NewObj.SetActive(true);
			// The figure is built only when the hero matching m_ChatPicXid and its set equipment
			// are both found. It is recreated on each rebuild, placed 4 up and 4 lower in z than
			// the target point, and scaled to 90% of the hero's scale.
			DB_HERO_DATA HeroData = GData.PlayerParams.m_Heros.Values.FirstOrDefault(r => (r.heroID == GData.PlayerParams.m_ChatPicXid));
			if (HeroData != null)
			{
				DB_EQUIP_DATA EquipData = GData.PlayerParams.GetHeroSetEquip(HeroData);
				if (EquipData != null)
				{
					if (m_HeroEquipAttachObj != null)
					{
						DestroyImmediate(m_HeroEquipAttachObj.gameObject);
					}
					
					m_HeroEquipAttachObj = HeroEquipAttach.CreateSD();
					m_HeroEquipAttachObj.AddHeroSDObj(HeroData.HeroData.id, EquipData.EquipData.id, EquipData.cElement, EquipData.lUniqueID);
					m_HeroEquipAttachObj.SetStay();			
					m_HeroEquipAttachObj.gameObject.layer = gameObject.layer;
					m_HeroEquipAttachObj.transform.parent = m_MapPointArea.transform;
					m_HeroEquipAttachObj.transform.localPosition = new Vector3(_TarMapPointObj.transform.localPosition.x, _TarMapPointObj.transform.localPosition.y + 4, _TarMapPointObj.transform.localPosition.z - 4);
					m_HeroEquipAttachObj.transform.localScale = new Vector3(HeroData.HeroData.fScale * 0.9f, HeroData.HeroData.fScale * 0.9f, 1);
					m_SDStandPoint = _TarMapPointObj;
				}
			}
			_TarMapPointObj.m_StepObj.SetActive(true);
		}
		
	}

	
	/// <summary>
	/// Creates one point. Its z is -(720 - y) / 10, so y = 220 gives z = -50 and y = 720 gives z =
	/// 0. The call also registers MapPointObjDelegate as the tap handler.
	/// </summary>
	private bool SetMapPoint(GameData._MAPDATA_ mapData, float x, float y, int index)
	{
		MapPointObj _MapPointObj = GData.dataLoadManager.LoadUI<MapPointObj>("THSGUIEx/MapWnd/MapPointObj", true);
		_MapPointObj.transform.parent = m_MapPointArea.transform;
		_MapPointObj.transform.localPosition = new Vector3(x, y, -(720-y) / 10);
		_MapPointObj.SetMapPointObj(index, mapData, m_MapDefficult, MapPointObjDelegate);
		m_MapPointObjs.Add(_MapPointObj);
		
		return _MapPointObj.m_ButtomSprite.spriteName == "0141";
		
	}
	
	/// <summary>
	/// Uses the world positions of both points, so both points must already exist when this is
	/// called.
	/// </summary>
	private void SetMapPointLine(int start, int end, float hight, bool bSetOffLine = false)
	{
		MapLine _MapLine = GData.dataLoadManager.LoadUI<MapLine>("THSGUIEx/MapWnd/MapLine", true);
		_MapLine.transform.parent = m_MapPointArea.transform;
		_MapLine.SetMapEditerLine(m_MapPointObjs[start].transform.position, m_MapPointObjs[end].transform.position, hight, bSetOffLine);
		m_MapLine.Add (_MapLine);
	}
	
	//点击关卡点
	public void MapPointObjDelegate(DB_MAP_DATA dbMapData, MapPointObj aMapPointObj)
	{
		// Taps are ignored while the detail panel is open. The box collider stays on until
		// HeroWalk finishes. With no figure, the start index is the tapped point itself, so no
		// walk happens. The stand point is updated at once, so the next walk starts from the new
		// target.
		GData.PlayAudioClip("010b");
		
		if (m_StageDetail.gameObject.activeSelf)
		{
			return;
		}
		
		m_MapPointAreaBoxCollider.SetActive(true);
		
		int startIndex = (m_SDStandPoint != null && m_HeroEquipAttachObj != null) ? m_SDStandPoint.m_Index : aMapPointObj.m_Index;
		StartCoroutine(HeroWalk(dbMapData, aMapPointObj, startIndex, aMapPointObj.m_Index));
		
		m_SDStandPoint = aMapPointObj;
	}
	
	IEnumerator HeroWalk(DB_MAP_DATA dbMapData, MapPointObj aMapPointObj, int startIndex, int endIndex)
	{
		if (startIndex < endIndex)
		{
			m_HeroEquipAttachObj.SetMove();
			
			// The total walk takes 10,000,000 ticks (one second), split evenly across segments:
			// walking 4 segments gives each one 2,500,000 ticks.
			long timer = 10000000 / (endIndex - startIndex);
			// Each forward segment i follows line i from point i to point i + 1, then snaps the
			// figure exactly onto point i + 1.
			for (int i = startIndex; i < endIndex; i++)
			{
				MapLine tarMapLine = m_MapLine[i];
				
				//这是来判断是不是到达终点方向发生改变的变量
				Vector3 lastVector = Vector3.zero;
				
				long startTime = System.DateTime.Now.Ticks;
				long tTime = System.DateTime.Now.Ticks - startTime;
				while (tTime < timer)
				{
					// x advances along the line's width in proportion to the elapsed time, and y
					// follows the line's parabola a·x² + b·x + c. That local point is then rotated
					// by the line's z angle and offset from m_FirstDot.
					float x = (tarMapLine.width * tTime / timer);
					float y = tarMapLine.a * x * x + tarMapLine.b * x + tarMapLine.c;
					
					Vector2 showPoint = new Vector2((float)x, (float)y);
					
						
					Vector2 NewVector = Quaternion.AngleAxis(tarMapLine.transform.localEulerAngles.z, new Vector3(0, 0, 1)) * showPoint;
					
					x = tarMapLine.m_FirstDot.x + NewVector.x;
					y = tarMapLine.m_FirstDot.y + NewVector.y;
					
					// Uses the same depth formula as the points, minus 10, so the figure keeps a
					// lower z than the point under it.
					float z = -(720f-y) / 10 - 10;
					m_HeroEquipAttachObj.transform.localPosition = new Vector3(x, y, z);
					
					//下面是来判断是不是到达终点方向发生改变
					if (lastVector != Vector3.zero)
					{
						// A facing change is sent only once the figure has actually moved between
						// frames: false on forward walks, true on backward ones.
						if (lastVector != m_HeroEquipAttachObj.transform.localPosition)
						{
							m_HeroEquipAttachObj.ChangeDirection(false);
						}
					}
					
					lastVector = m_HeroEquipAttachObj.transform.localPosition;

					tTime = System.DateTime.Now.Ticks - startTime;
					yield return 0;
				}
				
				//补刀到终点的位置
				m_HeroEquipAttachObj.transform.localPosition = new Vector3(m_MapPointObjs[i + 1].transform.localPosition.x, m_MapPointObjs[i + 1].transform.localPosition.y, -(720f-m_MapPointObjs[i + 1].transform.localPosition.y) / 10 - 10);
			}
			m_HeroEquipAttachObj.SetStay();
		}
		else if (startIndex > endIndex)
		{
			m_HeroEquipAttachObj.SetMove();
			
			long timer = 10000000 / (startIndex - endIndex);
			
			// Walking backward retraces lines startIndex - 1 down to endIndex, and each one ends
			// with a snap onto point i.
			for (int i = startIndex - 1; i >= endIndex; i--)
			{
				MapLine tarMapLine = m_MapLine[i];
				
				//这是来判断是不是到达终点方向发生改变的变量
				Vector3 lastVector = Vector3.zero;
				
				long startTime = System.DateTime.Now.Ticks;
				long tTime = System.DateTime.Now.Ticks - startTime;
				while (tTime < timer )
				{
					// x runs from the full width down to 0, so the figure moves along the same
					// curve in reverse.
					float x = (tarMapLine.width * (timer - tTime) / timer);
					float y = tarMapLine.a * x * x + tarMapLine.b * x + tarMapLine.c;
					
					Vector2 showPoint = new Vector2((float)x, (float)y);
						
					Vector2 NewVector = Quaternion.AngleAxis(tarMapLine.transform.localEulerAngles.z, new Vector3(0, 0, 1)) * showPoint;
					
					x = tarMapLine.m_FirstDot.x + NewVector.x;
					y = tarMapLine.m_FirstDot.y + NewVector.y;
					
					float z = -(720f-y) / 10 - 10;
					m_HeroEquipAttachObj.transform.localPosition = new Vector3(x, y, z);
					
					//下面是来判断是不是到达终点方向发生改变
					if (lastVector != Vector3.zero)
					{
						if (lastVector != m_HeroEquipAttachObj.transform.localPosition)
						{
							m_HeroEquipAttachObj.ChangeDirection(true);
						}
					}
					
					lastVector = m_HeroEquipAttachObj.transform.localPosition;
					
					tTime = System.DateTime.Now.Ticks - startTime;
					yield return 0;
				}
				
				//补刀到终点的位置
				m_HeroEquipAttachObj.transform.localPosition = new Vector3(m_MapPointObjs[i].transform.localPosition.x, m_MapPointObjs[i].transform.localPosition.y, -(720f-m_MapPointObjs[i].transform.localPosition.y) / 10 - 10);
			}
			m_HeroEquipAttachObj.SetStay();
		}
		
		// Runs after any walk, including none when the indices are equal. It clears the step
		// markers, raises m_Page, opens the detail panel, marks the target point and releases the
		// collider.
		foreach (MapPointObj tar in m_MapPointObjs)
		{
			tar.m_StepObj.SetActive(false);
		}
		
		//进入关卡页数变动
		m_Page += 1;
		m_StageDetail.SetStageDetailByDBMapData(dbMapData, false, StageDetail.ActionMode.Main, StageDetailReadyBtnDelegate, StageDetailApBtnDelegate);
		
		aMapPointObj.m_StepObj.SetActive(true);
		m_MapPointAreaBoxCollider.SetActive(false);
		if (m_HeroEquipAttachObj != null)
		{
			m_HeroEquipAttachObj.ChangeDirection(false);
			m_HeroEquipAttachObj.transform.localPosition = new Vector3(aMapPointObj.transform.localPosition.x, aMapPointObj.transform.localPosition.y + 4, aMapPointObj.transform.localPosition.z - 4);
		}
	}
	
	public void StageDetailReadyBtnDelegate()
	{
		
	}
	
	/// <summary>
	/// Builds the request that creates the battle. It is sent at once if the player already has a
	/// record keyed by this map's lUID; otherwise the pre-battle dialog runs first and sends it as
	/// its callback. Nothing happens if the map data is missing.
	/// </summary>
	public void StageDetailApBtnDelegate(DB_MAP_DATA dbMapData, List<long> heroUIDs, int iParty)
	{
		GameData._MAPDATA_ mapData = GameData._GAMEDATA_<uint, GameData._MAPDATA_>.GetData(dbMapData.uMapXID);
		if (mapData == null)
		{
			return;
		}
		System.Action action = () => {

		
			//先到战斗
			C2M_CreateBattle c2mpkt = new C2M_CreateBattle();
			c2mpkt.cBattleType = (byte)2;  //cBattleType - 1:文字 2:PVE 3:PVP
			c2mpkt.lMapUID = dbMapData.lUID;
			c2mpkt.uMapID = dbMapData.uMapXID;
			c2mpkt.cMapDifficulty = dbMapData.cMapDifficulty;
			c2mpkt.cParty = iParty;
			c2mpkt.aHeroUIDs = heroUIDs.ToArray();
			
			MainScreenControll.g_Instance.PostPacket(c2mpkt);
		};
		if (GData.PlayerParams.m_Maps.ContainsKey(dbMapData.lUID))
		{
			action();
		}
		else 
		{
			DialogWnd.Create(mapData.uPreBattleTalk, action);
		}
	}
	
	/// <summary>
	/// The clicked button's position in m_HardBtns is the new difficulty. Clicking the current one
	/// does nothing; any other rebuilds the map and saves the choice for the account.
	/// </summary>
	public void OnHardBtn(GameObject obj)
	{
		int index = System.Array.IndexOf(m_HardBtns, obj);
		
		if (index >= m_HardBtns.Length)
		{
			return;
		}
		
		if (m_MapDefficult == index)
		{
			return;
		}
		else
		{
			m_MapDefficult = (byte)index;
			SetMapPointArea();
			
			string s = string.Format("{0}_{1}",  PlayerPrefs.GetString("Account"), c_MainDefficulty);
			PlayerPrefs.SetInt(s, m_MapDefficult);	
		}
	}
	
	/// <summary>
	/// Both arrow handlers move to the neighbouring area, rebuild the map and save the area id.
	/// </summary>
	public void OnLeftArrowBtn(GameObject obj)
	{
		m_MapAreaID = aPreMapAreaData.id;
		SetMapPointArea();
		PlayerPrefs.SetInt("MainArea", (int)m_MapAreaID);
	}
	
	public void OnRightArrowBtn(GameObject obj)
	{
		m_MapAreaID = aNextMapAreaData.id;
		SetMapPointArea();
		PlayerPrefs.SetInt("MainArea", (int)m_MapAreaID);
	}
	
	/// <summary>
	/// Page 0 leaves the window and destroys it. Page 1 hides the detail panel and page 2 closes
	/// its team list; both step back one page and push the handler again. Any other value does
	/// nothing.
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
			m_Page -= 1;
			m_StageDetail.gameObject.SetActive(false);
			g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
		}
		else if (m_Page == 2)
		{
			m_Page -= 1;
			m_StageDetail.CloseTeamList();
			g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
		}
	}
}
