/*
 * Drives one figure in the town patrol scene: a walking player hero, a bandit monster, a briefcase
 * or a treasure map. One of the two CreateTownPatrolHero factories loads the prefab, binds it to
 * the current TownWnd and its TownPatrol, and places it on a random node. SetHero or SetMonster
 * then sets the type, builds the SD figure through SetHeroObj and, for walkers, starts HeroMove,
 * which wanders the TownPatrol node graph. Clicks go to a per-type handler that sends a feeling
 * packet, starts a fight through TownPatrol.Fighting or requests a treasure map. Update raises the
 * feeling bubble after twelve hours, and OnTriggerStay starts a fight when a hero touches a
 * monster; TownPatrol's hero list, fight flag and bubble Z counter are shared by every figure.
 */
using System;
using System.Collections;
using System.Linq;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

public class TownPatrolHero : MonoBehaviour
{
    // 反馈数据
    public GameObject m_FeelDialogObject;
    /// <summary>
    /// The frame is resized for what the bubble holds: 120x120 for the "can add feeling" icon, 244
    /// wide with a line-based height for dialog text.
    /// </summary>
    public UISprite m_FeelDialogFrameSprite;
    public UISprite m_FeelDialogSprite;
    public UILabel m_FeelDialogLabel;

    // 宝箱和藏宝图
    public UISprite m_BriefcaseSprite;
    public UISprite m_TreasureSprite;

    [HideInInspector]
    public TownWnd m_TownWindow; // 城池界面对象
    [HideInInspector]
    public TownPatrol m_TownPatrol;
    [HideInInspector]
    public DB_HERO_DATA m_DBHeroData; // 武将数据
    [HideInInspector]
    public DB_TOWN_DATA.PatrolHeroType m_PatrolHeroType; // 英雄类型
    [HideInInspector]
    public int m_MonsterIndex; // 匪徒索引

    [HideInInspector]
    public HeroEquipAttach m_HeroSD; // 武将SD对象
    [HideInInspector]
    public long m_UID; // 武将UID
    /// <summary>
    /// Indexes into TownPatrol.TownNodes and NextTownNodeIndexs; HeroMove advances it when a leg
    /// ends.
    /// </summary>
    [HideInInspector]
    public int m_CurrentNodeIndex; // 当前节点索引
    [HideInInspector]
    public int m_NextNodeIndex; // 下一节点索引
    [HideInInspector]
    public bool m_IsFighting; // 是否正在战斗



    /// <summary>
    /// Set by Update once the twelve-hour wait has passed, and cleared when a click sends the
    /// feeling packet.
    /// </summary>
    private bool m_CanAddFeel;

    /// <summary>
    /// Runs every frame, but only for Hero figures whose icon sprite is inactive; once
    /// ShowCanAddFeel turns the sprite on, this check stops.
    /// </summary>
    public void Update()
    {
        // 武将
        if (m_PatrolHeroType == DB_TOWN_DATA.PatrolHeroType.Hero && // 武将
            m_FeelDialogSprite.gameObject.activeSelf == false) // 没有反映气泡
        {
            // Ticks are 100 ns, so 60*60*12 seconds times 10,000,000 gives 432,000,000,000 ticks,
            // which is twelve hours.
            if (DateTime.Now.Ticks - m_DBHeroData.townpatrolFeelUpdateTime.Ticks // 更新时间为="服务器当前时间"-"更新时间" 
                    >= (60 * 60 * 12) * 10000000L) // 12小时 更新反馈时间
            {
                m_CanAddFeel = true;
                ShowCanAddFeel();
            }
        }
    }

    /// <summary>
    /// Coroutine form of the factory: it cannot return a value, so the loaded object reaches the
    /// caller through OnCreated. OnCreated is not called if the load fails or no town window
    /// exists.
    /// </summary>
    public static IEnumerator CreateTownPatrolHero(Transform parentTransform, Action<TownPatrolHero> OnCreated)
    {
        TownPatrolHero townPatrolHero = null;

        // The load runs on the main game object's coroutine runner, and the lambda captures the
        // result into the local.
        yield return GData.gameMainObject.StartCoroutine(GData.dataLoadManager.LoadUIAsync<TownPatrolHero>(
            "THSGUIEx/TownWnd/TownPatrolHero",
                (TownPatrolHero obj) =>
                {
                    townPatrolHero = obj;
                }));

        if (townPatrolHero == null)
        {
            yield break;
        }

        if (TownWnd.g_Instance == null)
        {
            // Without a town window, m_TownWindow and m_TownPatrol could not be set, so the new
            // object is destroyed at once.
            UnityEngine.Object.DestroyImmediate(townPatrolHero.gameObject);
            yield break;
        }

        // 城池对象
        townPatrolHero.m_TownWindow = TownWnd.g_Instance;
        townPatrolHero.m_TownPatrol = townPatrolHero.m_TownWindow.m_TownPatrol;

        townPatrolHero.transform.SetParent(parentTransform); // 父对象
        townPatrolHero.m_CurrentNodeIndex = Utility.GetRandomInt(0, 18);
        townPatrolHero.gameObject.transform.localPosition = TownPatrol.TownNodes[townPatrolHero.m_CurrentNodeIndex]; // 初始位置节点

        townPatrolHero.gameObject.SetActive(true);

        if (OnCreated != null)
        {
            OnCreated(townPatrolHero);
        }
    }

    /// <summary>
    /// Synchronous form of the factory, used when the caller needs the object right away. Unlike
    /// the coroutine form, it does not activate the object itself; SetHero and SetMonster do that
    /// later.
    /// </summary>
    public static TownPatrolHero CreateTownPatrolHero(Transform parentTransform)
    {
        TownPatrolHero townPatrolHero = GData.dataLoadManager.LoadUI<TownPatrolHero>("THSGUIEx/TownWnd/TownPatrolHero", true);

        if (townPatrolHero == null)
        {
            return null;
        }

        if (TownWnd.g_Instance == null)
        {
            UnityEngine.Object.DestroyImmediate(townPatrolHero.gameObject);
            return null;
        }

        // 城池对象
        townPatrolHero.m_TownWindow = TownWnd.g_Instance;
        townPatrolHero.m_TownPatrol = townPatrolHero.m_TownWindow.m_TownPatrol;

        townPatrolHero.transform.SetParent(parentTransform); // 父对象
        // 初始位置节点
        townPatrolHero.m_CurrentNodeIndex = Utility.GetRandomInt(0, 18);
        townPatrolHero.gameObject.transform.localPosition = TownPatrol.TownNodes[townPatrolHero.m_CurrentNodeIndex];

        return townPatrolHero;
    }

    /// <summary>
    /// If the UID is not among the player's heroes, returns without changing anything. The type and
    /// hero data must be set before SetHeroObj, because it switches on the type and reads
    /// m_DBHeroData.
    /// </summary>
    public void SetHero(long lHeroUID, uint uHeroXID, DB_TOWN_DATA.PatrolHeroType PatrolHeroType)
    {
        DB_HERO_DATA hero;
        if (GData.PlayerParams.m_Heros.TryGetValue(lHeroUID, out hero) == false)
        {
            return;
        }

        m_PatrolHeroType = PatrolHeroType;
        m_DBHeroData = hero;
        m_UID = lHeroUID;

        gameObject.SetActive(true);

        SetHeroObj(uHeroXID);

        switch (m_PatrolHeroType)
        {
            case DB_TOWN_DATA.PatrolHeroType.Non:
                UnityEngine.Object.DestroyImmediate(gameObject);
                break;
            case DB_TOWN_DATA.PatrolHeroType.Hero:
                // Only plain heroes walk and take clicks; HeroFighting copies just get their SD,
                // and their fight is run by TownPatrol.
                StartCoroutine(HeroMove());

                UIEventListener.Get(gameObject).onClick += OnClickHero; // 英雄点击事件

                // Passes the SD's world y to the window so it can set the figure's Z from its
                // height on screen.
                m_TownWindow.AdjustPositionZ(m_HeroSD.transform, m_HeroSD.transform.position.y);
                break;
            case DB_TOWN_DATA.PatrolHeroType.HeroFighting:
                break;
        }
    }

    /// <summary>
    /// Unlike SetHero, this sets the handler with "=", so a briefcase that turns into a monster
    /// loses OnClickBriefcase and gets OnClickMonster.
    /// </summary>
    public void SetMonster(int nMonsterIndex, uint uHeroXID, DB_TOWN_DATA.PatrolHeroType PatrolHeroType)
    {
        m_PatrolHeroType = PatrolHeroType;
        m_MonsterIndex = nMonsterIndex;
        // The collider lets heroes' OnTriggerStay notice this figure, and lets it receive clicks.
        GetComponent<Collider>().enabled = true;

        gameObject.SetActive(true);

        switch (m_PatrolHeroType)
        {
            case DB_TOWN_DATA.PatrolHeroType.Non:
                UnityEngine.Object.DestroyImmediate(gameObject);
                break;
            case DB_TOWN_DATA.PatrolHeroType.Monster:
                SetHeroObj(uHeroXID);
                StartCoroutine(HeroMove());

                UIEventListener.Get(gameObject).onClick = OnClickMonster;

                m_TownWindow.AdjustPositionZ(m_HeroSD.transform, m_HeroSD.transform.position.y);
                break;
            case DB_TOWN_DATA.PatrolHeroType.Briefcase:
                if (m_HeroSD != null)
                {
                    m_HeroSD.gameObject.SetActive(false);
                }

                // Briefcases and treasures do not walk; they sit on a treasure node kept per slot
                // by GetTreasureNodeIndex.
                gameObject.transform.localPosition = TownPatrol.TownNodes[GetTreasureNodeIndex(nMonsterIndex)];

                m_TreasureSprite.gameObject.SetActive(false);
                m_BriefcaseSprite.gameObject.SetActive(true);

                UIEventListener.Get(gameObject).onClick = OnClickBriefcase;
                m_TownWindow.AdjustPositionZ(m_BriefcaseSprite.transform, m_BriefcaseSprite.transform.position.y);
                break;
            case DB_TOWN_DATA.PatrolHeroType.Treasure:
                if (m_HeroSD != null)
                {
                    m_HeroSD.gameObject.SetActive(false);
                }

                gameObject.transform.localPosition = TownPatrol.TownNodes[GetTreasureNodeIndex(nMonsterIndex)];

                m_BriefcaseSprite.gameObject.SetActive(false);
                m_TreasureSprite.gameObject.SetActive(true);

                UIEventListener.Get(gameObject).onClick = OnClickTreasure;
                m_TownWindow.AdjustPositionZ(m_TreasureSprite.transform, m_TreasureSprite.transform.position.y);
                break;
        }
    }

    /// <summary>
    /// Gives the node for a treasure slot; -1 means no node is assigned yet. A random node from
    /// TownPatrol.TreasureNodeIndexs is tried until one that no slot holds is found, then it is
    /// stored so later calls reuse it. Example: slots {-1, 5}, nodes {3, 5, 7}: a pick of 5 is
    /// rejected, and 7 is stored in slot 0 and returned. At least one treasure node must be free,
    /// or the loop never ends.
    /// </summary>
    int GetTreasureNodeIndex(int nIndex)
    {
        int[] indexList = GData.PlayerParams.m_TownTreasureNodeIndexs;

        int nRestult = indexList[nIndex]; ;
        if (nRestult == -1)
        {
            do
            {
                int nRandomIndex = TownPatrol.TreasureNodeIndexs[Utility.GetRandomInt(0, TownPatrol.TreasureNodeIndexs.Length - 1)];
                // nRestult may briefly hold a rejected pick; after the break it equals the stored
                // node.
                nRestult = nRandomIndex;
                if (indexList.Contains(nRandomIndex) == false)
                {
                    indexList[nIndex] = nRandomIndex;
                    break;
                }
            } while (true);
        }

        return nRestult;
    }

    /// <summary>
    /// Builds the SD only once, while m_HeroSD is null; later calls do nothing. Unknown hero data
    /// leaves the figure without an SD.
    /// </summary>
    public void SetHeroObj(uint uHeroXID)
    {
        _HERODATA_ heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(uHeroXID);
        if (heroData == null)
        {
            return;
        }

        if (m_HeroSD == null)
        {
            // 武将SD
            m_HeroSD = HeroEquipAttach.CreateSD();
            switch (m_PatrolHeroType)
            {
                case DB_TOWN_DATA.PatrolHeroType.Non:
                    // For types with no walking figure, the new SD is destroyed; Unity then
                    // compares m_HeroSD as null, so the checks in SetMonster skip it.
                    UnityEngine.Object.DestroyImmediate(m_HeroSD.gameObject);
                    return;
                case DB_TOWN_DATA.PatrolHeroType.Hero:
                case DB_TOWN_DATA.PatrolHeroType.HeroFighting:
                {
                    // The hero's set equipment chooses the model; if it has none, the SD stays
                    // empty.
                    DB_EQUIP_DATA EquipData = GData.PlayerParams.GetHeroSetEquip(m_DBHeroData);
                    if (EquipData != null)
                    {
                        m_HeroSD.AddHeroSDObj(uHeroXID, EquipData.uEquipID, EquipData.cElement, EquipData.lUniqueID);
                    }
                }
                    break;
                case DB_TOWN_DATA.PatrolHeroType.Monster:
                    m_HeroSD.AddOnlySDObj(uHeroXID);
                    break;
                case DB_TOWN_DATA.PatrolHeroType.Treasure:
                case DB_TOWN_DATA.PatrolHeroType.Briefcase:
                    UnityEngine.Object.DestroyImmediate(m_HeroSD.gameObject);
                    return;
            }

            m_HeroSD.SetMove();

            GameMainObject.InitTransform(transform, m_HeroSD.transform);
            // Scales only x and y by the data's fScale, and keeps z at 1.
            m_HeroSD.gameObject.transform.localScale = new Vector3(heroData.fScale, heroData.fScale, 1.0f);
        }
    }

    /// <summary>
    /// Walks from node to node while the town window exists. Each leg picks a random neighbour and
    /// moves a fixed 1.6-unit step each fixed update. The leg ends once the distance left is no
    /// more than one step, without snapping. Example: 10 units away, six steps leave 0.4, so the
    /// figure stops 0.4 short, and the next leg starts from there.
    /// </summary>
    IEnumerator HeroMove()
    {
        while (m_TownWindow != null)
        {
            // 获得下一个节点
            m_NextNodeIndex = TownPatrol.NextTownNodeIndexs[m_CurrentNodeIndex][UnityEngine.Random.Range(0, TownPatrol.NextTownNodeIndexs[m_CurrentNodeIndex].Length)];

            Vector3 nextNode = TownPatrol.TownNodes[m_NextNodeIndex];  // 下一个节点
            Vector3 currentNode = transform.localPosition; // 当前节点

            Vector3 towardUnit = (nextNode - currentNode).normalized * 1.6f;

            while ((transform.localPosition - nextNode).magnitude > towardUnit.magnitude)
            {
                // Holds the walk while the SD is in any other state, such as a pause or a fight.
                while (m_HeroSD.m_NowState != HeroEquipAttach.HeroState.Move)
                {
                    yield return new WaitForFixedUpdate();
                }

                if (Utility.GetRandomInt(1, 1000) == 1) // 1/1000概率
                {
                    switch (m_PatrolHeroType)
                    {
                        case DB_TOWN_DATA.PatrolHeroType.Hero:
                            // A hero stops for four seconds; the walk loop resumes afterwards.
                            m_HeroSD.SetStay();
                            yield return new WaitForSeconds(4.0f);
                            m_HeroSD.SetMove();
                            break;
                        case DB_TOWN_DATA.PatrolHeroType.Monster:
                            if (Utility.GetRandomInt(1, 2) == 1)
                            {
                                GData.PlayAudioClip("021c");
                            }
                            else
                            {
                                GData.PlayAudioClip("021d");
                            }
                            break;
                    }
                }

                // Compares the leg's start point, not the current position, so the facing stays
                // fixed for the whole leg; it is true when moving left or straight up or down.
                m_HeroSD.ChangeDirection(currentNode.x >= nextNode.x);

                transform.localPosition += towardUnit;
                m_TownWindow.AdjustPositionZ(m_HeroSD.transform, m_HeroSD.transform.position.y);
                yield return new WaitForFixedUpdate();
            }

            // 走到达下一个节点
            m_CurrentNodeIndex = m_NextNodeIndex;
        }
    }

    // 英雄点击
    void OnClickHero(GameObject heroObject)
    {
        // Bound both to the figure and, through ShowCanAddFeel, to the feeling bubble, so both
        // clicks behave the same.
        if (m_TownWindow == null)
        {
            return;
        }

        if (m_PatrolHeroType != DB_TOWN_DATA.PatrolHeroType.Hero) // 非武将
        {
            return;
        }

        if (m_TownPatrol.m_isShowFighting) // 是否正在战斗
        {
            return;
        }

        if (m_DBHeroData == null)
        {
            return;
        }

        // At or above the cap from game value 51, clicks do nothing, not even the dialog text.
        if (m_DBHeroData.nFeeling >= _GAMEDATA_<uint, _GAMEVAL_>.GetData(51u).Val1) // 反馈等级满
        {
            return;
        }

        if (m_CanAddFeel) // 可以反馈
        {
            C2M_HeroAddFeel packet = new C2M_HeroAddFeel();

            packet.lHeroUID = m_UID; // 武将UID
            // Add type 0 is the only type sent from here.
            packet.bAddFeelType = 0; // 提升幅度

            MainScreenControll.g_Instance.PostPacket(packet);

            // ----- 反馈界面隐藏
            m_FeelDialogObject.SetActive(false);
            // The icon sprite's own active flag stays on, so Update cannot raise the flag again
            // until ShowFeelDialog turns that sprite off.
            m_CanAddFeel = false;

            // ----- 添加检查可反馈光效
            GData.CreateEffectObject("Data/par/Sys_effect/sys_hero_love", this.transform, 0.7f, new Vector3(0.0f, 0.0f, -5.0f));

            // The voice path is built from the hero's ID; a missing clip plays nothing.
            AudioClip snd = GData.dataLoadManager.LoadAudioClip(string.Format("Data/Voice/{0}/FavorUp", m_DBHeroData.heroID));
            if (snd != null)
            { 
                NGUITools.PlaySound(snd);
            }
        }
        else
        {
            StartCoroutine(ShowFeelDialog(m_DBHeroData.heroID)); // 显示反馈文字
        }
    }

    // 怪物点击
    void OnClickMonster(GameObject monsterObject)
    {
        // Clears its own click first so one monster starts only one fight. m_HeroList must hold at
        // least one hero for the random pick.
        if (m_TownWindow == null)
        {
            return;
        }

        if (m_PatrolHeroType != DB_TOWN_DATA.PatrolHeroType.Monster)
        {
            return;
        }

        if (m_TownPatrol.m_isShowFighting) // 是否正在战斗
        {
            return;
        }

        UIEventListener.Get(gameObject).onClick = null; // 移除点击事件

        // 随机选取一个武将
        TownPatrolHero plunder = m_TownPatrol.m_HeroList[Utility.GetRandomInt(0, m_TownPatrol.m_HeroList.Count - 1)];

        m_TownPatrol.Fighting(plunder, this, transform.position);
    }

    // 公文包
    void OnClickBriefcase(GameObject briefcaseObject)
    {
        // Opens the briefcase, turns this same figure into a walking monster, and makes a fighting
        // copy of a random hero to fight it.
        if (m_TownWindow == null)
        {
            return;
        }

        if (m_PatrolHeroType != DB_TOWN_DATA.PatrolHeroType.Briefcase)
        {
            return;
        }

        if (m_TownPatrol.m_isShowFighting) // 是否正在战斗
        {
            return;
        }

        UIEventListener.Get(gameObject).onClick = null; // 移除点击事件

        // ----- 更换公文包贴图
        m_BriefcaseSprite.spriteName = "briefcase_open";
        m_BriefcaseSprite.MakePixelPerfect();

        GData.CreateEffectObject("Data/par/Sys_effect/sys_light5", transform, 2.4f, new Vector3(-50.0f, -110.0f, -440.0f)); // 点击宝箱特效

        // ----- 显示匪徒
        GData.PlayAudioClip("022");
        // SetMonster with the Monster type builds the SD here, since the briefcase setup never
        // made one, and binds OnClickMonster again.
        SetMonster(m_MonsterIndex, (uint)Utility.GetRandomInt(1049,
                1053), DB_TOWN_DATA.PatrolHeroType.Monster);

        // ----- 匪徒抢武将
        TownPatrolHero plunder = m_TownPatrol.m_HeroList[Utility.GetRandomInt(0, m_TownPatrol.m_HeroList.Count - 1)];
        // Uses the synchronous factory because the copy must exist before Fighting is called on
        // the next lines.
        TownPatrolHero plunderObj = CreateTownPatrolHero(m_TownPatrol.m_HerosTransform);

        m_TownPatrol.m_HeroList.Add(plunderObj);

        // The copy uses the source's UID and model ID, so the same hero is shown twice while it
        // fights.
        plunderObj.SetHero(plunder.m_UID, plunder.m_DBHeroData.heroID, DB_TOWN_DATA.PatrolHeroType.HeroFighting);
        // The fight is placed 120 units above the briefcase sprite.
        m_TownPatrol.Fighting(plunderObj, this, new Vector3(m_BriefcaseSprite.transform.position.x, m_BriefcaseSprite.transform.position.y + 120.0f, 0.0f));

        // 调整宝箱位置
        m_BriefcaseSprite.transform.localPosition = new Vector3(m_BriefcaseSprite.transform.localPosition.x - 50.0f, m_BriefcaseSprite.transform.localPosition.y - 140.0f, -440.0f);
    }

    // 藏宝图
    void OnClickTreasure(GameObject treasureObject)
    {
        // Only sends the request for slot m_MonsterIndex; the map and its click stay until other
        // code changes them.
        if (m_TownWindow == null)
        {
            return;
        }

        if (m_PatrolHeroType != DB_TOWN_DATA.PatrolHeroType.Treasure)
        {
            return;
        }

        if (m_TownPatrol.m_isShowFighting) // 是否正在战斗
        {
            return;
        }

        // ----- 得到藏宝图
        m_TownPatrol.SendGetTreasure(m_MonsterIndex);
    }

    // 英雄可以反馈显示
    void ShowCanAddFeel()
    {
        // Reads TownPatrol's shared Z value for this bubble and then bumps the counter, so bubbles
        // shown later get their own value.
        if (m_CanAddFeel == false)
        {
            return;
        }

        // The icon bubble sits at local y 180, lower than the 240 used for dialog text.
        m_FeelDialogObject.transform.localPosition = new Vector3(m_FeelDialogObject.transform.localPosition.x, 180.0f, 0.0f);
        m_TownWindow.AdjustPositionZ(m_FeelDialogObject.transform, m_TownPatrol.GetHeroFeelDialogAdjustedPositionZ());
        ++m_TownPatrol.m_HeroFeelDialogPositionZAdjustIndex;
        m_FeelDialogFrameSprite.width = 120;
        m_FeelDialogFrameSprite.height = 120;
        m_FeelDialogSprite.gameObject.SetActive(true);
        m_FeelDialogObject.SetActive(true);

        UIEventListener.Get(m_FeelDialogObject).onClick = OnClickHero;
    }

    // 显示反馈
    IEnumerator ShowFeelDialog(uint uHeroXID)
    {
        // Returns at once if a bubble is already up, so texts never stack. Otherwise the bubble
        // shows a random line for six seconds.
        if (m_FeelDialogObject.activeSelf)
        {
            yield break;
        }

        // Turning the icon sprite off here lets Update's twelve-hour check run again.
        m_FeelDialogSprite.gameObject.SetActive(false);

        // ----- 显示背景
        m_FeelDialogObject.transform.localPosition = new Vector3(m_FeelDialogObject.transform.localPosition.x, 240.0f, 0.0f);
        m_TownWindow.AdjustPositionZ(m_FeelDialogObject.transform, m_TownPatrol.GetHeroFeelDialogAdjustedPositionZ());
        ++m_TownPatrol.m_HeroFeelDialogPositionZAdjustIndex;
        m_FeelDialogObject.SetActive(true);

        // Dialog text cannot be clicked, so it cannot trigger OnClickHero.
        UIEventListener.Get(m_FeelDialogObject).onClick = null; // 移除点击事件

        _FDIALOGDATA_ feelDialogData = _GAMEDATA_<uint, _FDIALOGDATA_>.GetData(uHeroXID);
        if (feelDialogData == null)
        {
            yield break;
        }

        // ----- 反馈文字
        // 随机一个反馈文字
        int index = Utility.GetRandomInt(0, 2);
        string feelDialogText = feelDialogData.pDialog[index];

        m_FeelDialogLabel.text = feelDialogText;

        // Allows eight characters per line: 20 characters give CeilToInt(2.5) = 3 lines, so the
        // height is 3*24+70 = 142.
        int nFellDialogLabelTextLine = Mathf.CeilToInt(feelDialogText.Length / 8.0f);
        m_FeelDialogFrameSprite.width = 244;
        m_FeelDialogFrameSprite.height = nFellDialogLabelTextLine * 24 + 70; // *每行高度 + 上下文字间隔
        m_FeelDialogLabel.gameObject.SetActive(true);


        AudioClip snd = GData.dataLoadManager.LoadAudioClip(string.Format(
            "Data/Voice/{0}/TownPatrol_" + (index + 1), m_DBHeroData.heroID));
        if (snd != null)
        {
            NGUITools.PlaySound(snd);
        }

        yield return new WaitForSeconds(6.0f);

        m_FeelDialogObject.SetActive(false);
        m_FeelDialogLabel.gameObject.SetActive(false);
    }

    // 碰撞检测
    public void OnTriggerStay(Collider collider)
    {
        // Called every physics step while colliders overlap. Only plain heroes start fights, and
        // both m_IsFighting flags block repeats while a fight runs.
        if (m_TownWindow == null)
        {
            return;
        }

        if (m_PatrolHeroType == DB_TOWN_DATA.PatrolHeroType.Hero) // 检测到怪物
        {
            TownPatrolHero patrol = collider.gameObject.GetComponent<TownPatrolHero>(); // 获取武将组件检测武将
            if (patrol == null)
            {
                return;
            }

            if (patrol.m_PatrolHeroType == DB_TOWN_DATA.PatrolHeroType.Monster &&
                m_IsFighting == false &&
                patrol.m_IsFighting == false)
            {
                // The fight is placed at the monster's position.
                m_TownPatrol.Fighting(this, patrol, patrol.transform.position);
            }
        }
    }
}
