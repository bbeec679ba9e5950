/*
 * Shows a friend's town: it lays out six buildings from a server visit message and keeps up to
 * five wandering monsters that the player can beat. Only one window exists at a time, through
 * g_Instance. CreateVisitTownWnd loads the window, registers the back handler and passes the
 * message to UpdateBuildUI, which stores it in m_NowData and starts the monster coroutine before
 * drawing the buildings. SetMonsters then refills empty monster slots once a minute, and each
 * VisitTownPatrolHero reads m_NowData and the m_isShowFighting flag from this window when it is
 * clicked.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using GameData = TELRELIN.GameData;
public class VisitTownWnd : BaseWnd
{
    /// <summary>
    /// The single instance, set by CreateVisitTownWnd and read by VisitTownPatrolHero, which
    /// refuses to create a monster while it is null. Unity's equality treats a destroyed object as
    /// null, so a new window can be created after this one is closed.
    /// </summary>
    public static VisitTownWnd g_Instance;
    public UISprite m_Build1Sprite;
    public UILabel m_Build1Name;
    public UILabel m_TimeCount1;
    public GameObject m_WorkingObj1;
    public GameObject namecard1;
    public UISprite m_Build2Sprite;
    public UILabel m_Build2Name;
    public UILabel m_TimeCount2;
    public GameObject m_WorkingObj2;
    public GameObject namecard2;
    public UISprite m_Build3Sprite;
    public UILabel m_Build3Name;
    public UILabel m_TimeCount3;
    public GameObject m_WorkingObj3;
    public GameObject namecard3;
    public UISprite m_Build4Sprite;
    public UILabel m_Build4Name;
    public UILabel m_TimeCount4;
    public GameObject m_WorkingObj4;
    public GameObject namecard4;
    public UISprite m_Build5Sprite;
    public UILabel m_Build5Name;
    public UILabel m_TimeCount5;
    public GameObject m_WorkingObj5;
    public GameObject namecard5;
    public UISprite m_Build6Sprite;
    public UILabel m_Build6Name;
    public GameObject namecard6;
    /// <summary>
    /// Speed-up buttons for buildings 1 to 5; UpdateBuildUI hides each one whenever that building
    /// is listed.
    /// </summary>
    public GameObject m_Build1SpeedUp;
    public GameObject m_Build2SpeedUp;
    public GameObject m_Build3SpeedUp;
    public GameObject m_Build4SpeedUp;
    public GameObject m_Build5SpeedUp;
    public GameObject m_Fly;
    public GameObject m_FlyObj;
    public GameObject m_Pool;
    public GameObject m_Close;
    public GameObject m_TestBeatMonster;
    public UISprite m_BG;//野怪的游走层
    public GameObject m_MonsterObjs;
    /// <summary>
    /// Slot i holds the monster that is reported to the server as cPos i + 1; a null slot is free
    /// for SetMonsters to fill.
    /// </summary>
    public VisitTownPatrolHero[]       m_Monsters = new VisitTownPatrolHero[5];
    /// <summary>
    /// vistitTownWnd传进来的大数据
    /// </summary>
    public M2C_VisitFriendTown m_NowData;
    /// <summary>
    /// 是否正在被点击显示野怪拳拳到肉的效果，这时不允许再次点击野怪
    /// </summary>
    public bool m_isShowFighting = false;
    /// <summary>
    /// Only the close button is wired here; the data and monsters are set up by CreateVisitTownWnd.
    /// </summary>
    protected override void Start()
    {
        UIEventListener.Get(m_Close).onClick = Close;
    }
    public static VisitTownWnd CreateVisitTownWnd(M2C_VisitFriendTown recvparam, string pFriendID)
    {
        // A second call returns the open window unchanged, without applying recvparam.
        if (null != g_Instance)
        {
            return g_Instance;
        }
        g_Instance = GData.dataLoadManager.LoadUI<VisitTownWnd>("THSGUIEx/TownWnd/VisitTownWnd", true);
        g_Instance.transform.parent = GData.m_MainPanel.transform;
        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
        // UpdateBuildUI also starts the monster coroutine, so monsters are part of creating the
        // window.
        g_Instance.UpdateBuildUI(recvparam);
        return g_Instance;
    }
    public void SetTownMonster()
    {
        StartCoroutine(SetMonsters());
    }
    IEnumerator SetMonsters()
    {
        // Maps slot numbers 1 to 5 to the friend record's lUserBeatMonster time for that slot. It
        // is filled once, so beats made during this visit are not seen here; those monsters stay
        // in m_Monsters instead.
        Dictionary<byte, System.DateTime> dic = new Dictionary<byte, DateTime>();
        // If the friend is not in the local friend list, the map stays empty and dic.Count is 0,
        // so the loop below never creates a monster but still wakes every minute.
        if (GData.PlayerParams.m_Friends.ContainsKey(m_NowData.pFriendID))
        {
            dic.Add(1, GData.PlayerParams.m_Friends[m_NowData.pFriendID].lUserBeatMonster1);
            dic.Add(2, GData.PlayerParams.m_Friends[m_NowData.pFriendID].lUserBeatMonster2);
            dic.Add(3, GData.PlayerParams.m_Friends[m_NowData.pFriendID].lUserBeatMonster3);
            dic.Add(4, GData.PlayerParams.m_Friends[m_NowData.pFriendID].lUserBeatMonster4);
            dic.Add(5, GData.PlayerParams.m_Friends[m_NowData.pFriendID].lUserBeatMonster5);
        }
        while (true)
        {

            // Index i maps to key i + 1 and to m_Monsters[i], so dic.Count must not exceed the
            // array's five entries.
            for (int i = 0; i < dic.Count; ++i)
            {
                if (m_Monsters[i] == null)
                {
                    // A slot is refilled only when its stored time falls on a different date from
                    // the server's current date. For example, if slot 3 holds a time from today,
                    // m_Monsters[2] stays null and is retried every minute, and its monster
                    // appears on the first pass after the server date changes.
                    if (dic[Convert.ToByte(i + 1)].Date != GData.ServerTime.Date)
                    {
                        VisitTownPatrolHero monster = VisitTownPatrolHero.CreateVisitTownPatrolHero(m_MonsterObjs.transform);
                        // The slot number becomes the monster's m_Pos and is sent back as cPos
                        // when the monster is beaten.
                        monster.SetMonster(Convert.ToByte(i + 1), (uint)Utility.GetRandomInt(1049, 1053));
                        m_Monsters[i] = monster;
                    }
                }
            }
            // The pass repeats every 60 seconds while the window lives; destroying the window
            // stops the coroutine along with it.
            yield return new WaitForSeconds(60f);
        }
    }
    /// <summary>
    /// 根据传过来的参数，更新bulid的UI
    /// </summary>
    /// <param name="param"></param>
    public void UpdateBuildUI(M2C_VisitFriendTown recvparam)
    {
        // m_NowData must be set before SetTownMonster, because StartCoroutine runs SetMonsters up
        // to its first yield at once, and SetMonsters reads m_NowData.pFriendID there.
        m_NowData = recvparam;
        SetTownMonster();
        // Buildings are matched by uBuildID 1 to 6. Other ids are ignored, and buildings missing
        // from the list keep the prefab's look.
        foreach (var buildData in recvparam.dbBuildDataS)
        {
            if (buildData.uBuildID == 1u)//竞技场
            {
                // If the config is missing for the id, the building is skipped entirely and its
                // name card keeps its prefab state.
                GameData._BUILD_ _Build = GameData._GAMEDATA_<uint, GameData._BUILD_>.GetData(1u);
                int arenaLevel = 0;
                if (_Build != null)
                {
                    m_Build1Name.text = _Build.pName;
                    namecard1.SetActive(true);
                    // lGetTime is in DateTime ticks, the same unit as GData.ServerTime.Ticks.
                    if (buildData.lGetTime <= GData.ServerTime.Ticks)//工作结束
                    {
                        m_WorkingObj1.SetActive(false);
                        m_Build1SpeedUp.SetActive(false);
                        m_TimeCount1.gameObject.SetActive(false);
                        // A finished building maps its level to a sprite tier: levels 1 and 2 give
                        // tier 1, levels 3 and 4 give tier 2, and level 5 gives tier 3.
                        if(buildData.cLevel == 1 || buildData.cLevel == 2)
                        {
                            arenaLevel = 1;
                        }
                        else if(buildData.cLevel == 3 || buildData.cLevel == 4)
                        {
                            arenaLevel = 2;
                        }
                        else if(buildData.cLevel == 5)
                        {
                            arenaLevel = 3;
                        }
                    }
                    else
                    {
                        // Both branches hide the working marker, speed-up button and timer; they
                        // differ only in how the tier is mapped.
                        m_WorkingObj1.SetActive(false);
                        m_Build1SpeedUp.SetActive(false);
                        m_TimeCount1.gameObject.SetActive(false);
                        // While work is pending, the tier follows level minus one. For example,
                        // level 3 uses the tier of a finished level 2, which is 1, and level 1
                        // gets tier 0.
                        if(buildData.cLevel == 1)
                        {
                            arenaLevel = 0;
                        }
                        else if(buildData.cLevel == 2 || buildData.cLevel == 3)
                        {
                            arenaLevel = 1;
                        }
                        else if(buildData.cLevel == 4 || buildData.cLevel == 5)
                        {
                            arenaLevel = 2;
                        }
                    }
                    // Tier 0, or a level outside 1 to 5, keeps the prefab's sprite. For example,
                    // tier 2 sets the sprite name to pSprite followed by _2.
                    if(arenaLevel > 0)
                    {
                        m_Build1Sprite.spriteName = _Build.pSprite + "_" + arenaLevel;
                        m_Build1Sprite.MakePixelPerfect();
                    }
                }
            }
            else if (buildData.uBuildID == 2u)//酒馆
            {
                GameData._BUILD_ _Build = GameData._GAMEDATA_<uint, GameData._BUILD_>.GetData(2u);
                int barLevel = 0;
                if (_Build != null)
                {
                    m_Build2Name.text = _Build.pName;
                    namecard2.SetActive(true);
                    if (buildData.lGetTime <= GData.ServerTime.Ticks)
                    {
                        m_WorkingObj2.SetActive(false);
                        m_Build2SpeedUp.SetActive(false);
                        m_TimeCount2.gameObject.SetActive(false);
                        m_Build2Name.text = _Build.pName;
                        if(buildData.cLevel == 1 || buildData.cLevel == 2)
                        {
                            barLevel = 1;
                        }
                        else if(buildData.cLevel == 3 || buildData.cLevel == 4)
                        {
                            barLevel = 2;
                        }
                        else if(buildData.cLevel == 5)
                        {
                            barLevel = 3;
                        }
                    }
                    else
                    {
                        m_Build2Name.text = _Build.pName;
                        m_WorkingObj2.SetActive(false);
                        m_Build2SpeedUp.SetActive(false);
                        m_TimeCount2.gameObject.SetActive(false);
                        if (buildData.cLevel == 1)
                        {
                            barLevel = 0;
                        }
                        else if (buildData.cLevel == 2 || buildData.cLevel == 3)
                        {
                            barLevel = 1;
                        }
                        else if (buildData.cLevel == 4 || buildData.cLevel == 5)
                        {
                            barLevel = 2;
                        }
                    }
                    if(barLevel > 0)
                    {
                        // The pool animation follows the building's tier. For example, tier 2
                        // shows frame pool2_1 from the atlas named in the config and animates
                        // frames with the prefix pool2_.
                        UISprite pool = m_Pool.GetComponent<UISprite>();
                        m_Build2Sprite.spriteName = _Build.pSprite + "_" + barLevel;
                        m_Build2Sprite.MakePixelPerfect();
                        pool.atlas = GData.dataLoadManager.LoadAtlas(_Build.pAtlas, false);
                        pool.spriteName = "pool" + barLevel + "_1";
                        pool.MakePixelPerfect();
                        m_Pool.GetComponent<UISpriteAnimation>().namePrefix = "pool" + barLevel + "_";
                    }
                }
            }
            else if (buildData.uBuildID == 3u)//纪念碑
            {
                // Building 3 follows the same tier rules as building 1, and only its sprite
                // changes.
                GameData._BUILD_ _Build = GameData._GAMEDATA_<uint, GameData._BUILD_>.GetData(3u);
                int morArchLevel = 0;
                if (_Build != null)
                {
                    m_Build3Name.text = _Build.pName;
                    namecard3.SetActive(true);
                    if (buildData.lGetTime <= GData.ServerTime.Ticks)
                    {
                        m_WorkingObj3.SetActive(false);
                        m_Build3SpeedUp.SetActive(false);
                        m_TimeCount3.gameObject.SetActive(false);
                        m_Build3Name.text = _Build.pName;
                        if(buildData.cLevel == 1 || buildData.cLevel == 2)
                        {
                            morArchLevel = 1;
                        }
                        else if(buildData.cLevel == 3 || buildData.cLevel == 4)
                        {
                            morArchLevel = 2;
                        }
                        else if(buildData.cLevel == 5)
                        {
                            morArchLevel = 3;
                        }
                    }
                    else
                    {
                        m_Build3Name.text = _Build.pName;
                        m_WorkingObj3.SetActive(false);
                        m_Build3SpeedUp.SetActive(false);
                        m_TimeCount3.gameObject.SetActive(false);
                        if(buildData.cLevel == 1)
                        {
                            morArchLevel = 0;
                        }
                        else if(buildData.cLevel == 2 || buildData.cLevel == 3)
                        {
                            morArchLevel = 1;
                        }
                        else if(buildData.cLevel == 4 || buildData.cLevel == 5)
                        {
                            morArchLevel = 2;
                        }
                    }
                    if(morArchLevel > 0)
                    {
                        m_Build3Sprite.spriteName = _Build.pSprite + "_" + morArchLevel;
                        m_Build3Sprite.MakePixelPerfect();
                    }
                }
            }
            else if (buildData.uBuildID == 4u)//Pub
            {
                // Building 4 follows the same tier rules as building 1, and only its sprite
                // changes.
                GameData._BUILD_ _Build = GameData._GAMEDATA_<uint, GameData._BUILD_>.GetData(4u);
                int pubLevel = 0;
                if (_Build != null)
                {
                    m_Build4Name.text = _Build.pName;
                    namecard4.SetActive(true);
                    if (buildData.lGetTime <= GData.ServerTime.Ticks)
                    {
                        m_WorkingObj4.SetActive(false);
                        m_Build4SpeedUp.SetActive(false);
                        m_TimeCount4.gameObject.SetActive(false);
                        m_Build4Name.text = _Build.pName;
                        if(buildData.cLevel == 1 || buildData.cLevel == 2)
                        {
                            pubLevel = 1;
                        }
                        else if(buildData.cLevel == 3 || buildData.cLevel == 4)
                        {
                            pubLevel = 2;
                        }
                        else if(buildData.cLevel == 5)
                        {
                            pubLevel = 3;
                        }
                    }
                    else
                    {
                        m_Build4Name.text = _Build.pName;
                        m_WorkingObj4.SetActive(false);
                        m_Build4SpeedUp.SetActive(false);
                        m_TimeCount4.gameObject.SetActive(false);
                        if(buildData.cLevel == 1)
                        {
                            pubLevel = 0;
                        }
                        else if(buildData.cLevel == 2 || buildData.cLevel == 3)
                        {
                            pubLevel = 1;
                        }
                        else if(buildData.cLevel == 4 || buildData.cLevel == 5)
                        {
                            pubLevel = 2;
                        }
                    }
                    if(pubLevel > 0)
                    {
                        m_Build4Sprite.spriteName = _Build.pSprite + "_" + pubLevel;
                        m_Build4Sprite.MakePixelPerfect();
                    }
                }
            }
            else if (buildData.uBuildID == 5u)
            {
                // Building 5 follows the same tier rules and, from tier 1 up, also shows the
                // animated fly object.
                GameData._BUILD_ _Build = GameData._GAMEDATA_<uint, GameData._BUILD_>.GetData(5u);
                int restaurantLevel = 0;
                if (_Build != null)
                {
                    m_Build5Name.text = _Build.pName;
                    namecard5.SetActive(true);
                    if (buildData.lGetTime <= GData.ServerTime.Ticks)//工作结束
                    {
                        m_WorkingObj5.SetActive(false);
                        m_Build5SpeedUp.SetActive(false);
                        m_TimeCount5.gameObject.SetActive(false);
                        m_Build5Name.text = _Build.pName;
                        if(buildData.cLevel == 1 || buildData.cLevel == 2)
                        {
                            restaurantLevel = 1;
                        }
                        else if(buildData.cLevel == 3 || buildData.cLevel == 4)
                        {
                            restaurantLevel = 2;
                        }
                        else if(buildData.cLevel == 5)
                        {
                            restaurantLevel = 3;
                        }
                    }
                    else
                    {
                        m_Build5Name.text = _Build.pName;
                        m_WorkingObj5.SetActive(false);
                        m_Build5SpeedUp.SetActive(false);
                        m_TimeCount5.gameObject.SetActive(false);
                        if(buildData.cLevel == 1)
                        {
                            restaurantLevel = 0;
                        }
                        else if(buildData.cLevel == 2 || buildData.cLevel == 3)
                        {
                            restaurantLevel = 1;
                        }
                        else if(buildData.cLevel == 4 || buildData.cLevel == 5)
                        {
                            restaurantLevel = 2;
                        }
                    }
                    if(restaurantLevel > 0)
                    {
                        m_Build5Sprite.spriteName = _Build.pSprite + "_" + restaurantLevel;
                        m_Build5Sprite.MakePixelPerfect();
                        UISprite fly = m_Fly.GetComponent<UISprite>();
                        fly.spriteName = "fly" + restaurantLevel + "_1";
                        fly.MakePixelPerfect();
                        m_Fly.GetComponent<UISpriteAnimation>().namePrefix = "fly" + restaurantLevel + "_";
                        // The fly gets a BoxCollider sized to the sprite's width and height with
                        // zero depth, which gives it a click area.
                        BoxCollider fly_BoxCollider = m_Fly.AddComponent<BoxCollider>();
                        fly_BoxCollider.size = new Vector3(fly.width, fly.height, 0);
                        m_FlyObj.SetActive(true);
                    }
                }
            }
            else if (buildData.uBuildID == 6u)//土地
            {
                GameData._BUILD_ _Build = GameData._GAMEDATA_<uint, GameData._BUILD_>.GetData(6u);
                if (_Build != null)
                {
                    // Land has no level tiers: its sprite is the config's pSprite as it stands,
                    // and its name label is switched on along with its card.
                    m_Build6Sprite.spriteName = _Build.pSprite;
                    m_Build6Sprite.MakePixelPerfect();
                    m_Build6Name.text = _Build.pName;
                    m_Build6Name.gameObject.SetActive(true);
                    namecard6.SetActive(true);
                }
            }
        }
    }
    void Close(GameObject go)
    {
        // Unlike OnBackBtn, this path does not call Back before destroying the window.
        Destroy(gameObject);
    }
    /// <summary>
    /// 返回按钮
    /// </summary>
    public void OnBackBtn(GameObject obj)
    {
        Back();
        Destroy(gameObject);
    }

    /// <summary>
    /// 调整一个transform的position.z
    /// </summary>
    /// <param name="adjustedTransform"></param>
    /// <param name="z"></param>
    public void AdjustPositionZ(Transform adjustedTransform, float fNewPositionZ)
    {
        // World x and y are kept and only z changes; callers pass the transform's own world y, or
        // -440 during a hit.
        adjustedTransform.position = new Vector3(adjustedTransform.position.x, adjustedTransform.position.y, fNewPositionZ);
    }

    private void BeatMonster(GameObject go)
    {
        // Builds the same packet as VisitTownPatrolHero.SendKillMonster, but always for slot 1.
        C2M_FriendBeatMonster c2m = new C2M_FriendBeatMonster();
        c2m.pUserID = GData.PlayerParams.m_pInviteId;
        c2m.pUserName = GData.PlayerParams.m_pName;
        c2m.pFriendID = m_NowData.pFriendID;
        c2m.pFriendName = m_NowData.pFriendName;
        c2m.cPos = 1;
        MainScreenControll.g_Instance.PostPacket(c2m);

    }

}
