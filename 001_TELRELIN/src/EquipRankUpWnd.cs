/*
 * Shows the equipment rank-up window: the player picks a piece of equipment, sees its stats,
 * level, experience, rank stars and a before/after preview, and can then ask for the next rank.
 * CreateEquipRankUpWnd loads the prefab, registers the back handler and stores the single
 * instance. OnClickMainEquip opens a selector, and the choice reaches SetData, which fills every
 * label and then calls ShowRankUpNeed for materials and money. The selected record is kept in
 * m_Equip and read by the checks behind OnRankUpOK. A C2M_RankUpEquip packet is posted only after
 * those checks pass and the player confirms.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;
using System.Linq;
using System.Text;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

/*装备Rank升级界面*/
public class EquipRankUpWnd : BaseWnd 
{
    /// <summary>
    /// 静态实例
    /// </summary>
    public static EquipRankUpWnd g_Instance = null;

    public GameObject m_BackBtn;

    /// <summary>
    /// 装备信息显示
    /// </summary>
    public UILabel m_EquipName;
    public UILabel m_EquipSkillName;
    public UILabel m_EquipSkillComment;
    public UILabel m_EquipATK;
    public UILabel m_EquipDEF;
    public UILabel m_EquipSPD;
    public UILabel m_EquipAttackange;
    public UILabel m_EquipLevel;
    public UILabel m_EquipEXP;
    public UISprite m_EquipEXPFill;

    /// <summary>
    /// 需要的阿塞银币
    /// </summary>
    protected int m_nNeedCostMoney;
    /// <summary>
    /// 需要的阿塞银币显示
    /// </summary>
    public UILabel m_NeedCost;

    /// <summary>
    /// Three requirement slots. Index 0, 1 and 2 show items 106, 107 and 108, with needed counts
    /// Val1, Val2 and Val3. ShowRankUpNeed indexes all three directly, so the array needs at least
    /// three assigned units.
    /// </summary>
    public EquipUnit[] m_EquipNeedUnitS = new EquipUnit[3];
    public EquipUnit m_EquipUnit;
    /// <summary>
    /// Preview of the equipment at its current rank; m_EquipAfterUnit shows the same equipment one
    /// rank higher.
    /// </summary>
    public EquipUnit m_EquipBeforeUnit;
    public EquipUnit m_EquipAfterUnit;

    /// <summary>
    /// The equipment currently on show. It stays null until SetData finds static data for a record,
    /// and the rank-up checks and the confirm callback read it.
    /// </summary>
    [HideInInspector]
    public DB_EQUIP_DATA m_Equip = null;

    public UISprite m_SelectEquipIcon;
    public UISprite m_SelectEquipRank;
    /// <summary>
    /// Rank star sprites. SetData activates the first cRank of them and hides the rest.
    /// </summary>
    public UISprite[] m_Rank;

    /// <summary>
    /// When true and no selector has been created yet, the back button opens the selector instead
    /// of closing the window.
    /// </summary>
    public bool m_OpenSelect = true;

    /// <summary>
    /// Every element is toggled by ShowRankUpNeed: hidden at rank 5 or above, shown below it. All
    /// five entries must be assigned for those loops to run.
    /// </summary>
    public GameObject[] m_IfRankMaxHide = new GameObject[5];        //为最高阶时隐藏的内容

    public GameObject m_MainEquipObj;
    public GameObject m_RankUpOKBtn;

    /// <summary>
    /// Selector created by OnClickMainEquip. OnBackBtn tests it for null, and the tutorial call
    /// forwards to it.
    /// </summary>
    protected SelectEquip m_SelectEquip = null;
    /// <summary>
    /// Overlay shown at half alpha while the EffectMobllo animation plays, then hidden again.
    /// </summary>
    public UISprite m_Mark;
    /// <summary>
    /// Hides the back button object and wires the main-equipment slot and the confirm button to
    /// their handlers.
    /// </summary>
    protected override void Start()
    {
        m_BackBtn.SetActive(false);
        UIEventListener.Get(m_MainEquipObj).onClick = new UIEventListener.VoidDelegate(OnClickMainEquip);
        UIEventListener.Get(m_RankUpOKBtn).onClick = new UIEventListener.VoidDelegate(OnRankUpOK);
    }

    private void Update()
    {
    }

    /// <summary>
    /// 返回键
    /// </summary>
    public void OnBackBtn(GameObject obj)
    {
        // The first back press with no selector open, and m_OpenSelect set, opens the selector and
        // keeps the window. Any other case closes and destroys the window.
        if (null == m_SelectEquip && m_OpenSelect)
        {
            OnClickMainEquip();
            // Pushes OnBackBtn onto the back-event stack again, the same way CreateEquipRankUpWnd
            // registers it, so this window still has a back handler while the selector is open.
            g_Instance.m_MainScreenControll.m_BackEvent.Push(new MainScreenControll.BackEvent(g_Instance.OnBackBtn));
        }
        else
        {
            Back();
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Open and Resume do the same thing: build the window if no instance exists, otherwise
    /// reactivate a hidden instance. Either way MainScreenControll.g_Lock is cleared.
    /// </summary>
    public override void Open()
    {
        if (g_Instance == null)
        {
            CreateEquipRankUpWnd();
        }
        else if (g_Instance != null && g_Instance.gameObject.activeInHierarchy == false)
        {
            g_Instance.gameObject.SetActive(true);
        }

        MainScreenControll.g_Lock = false;
    }

    public override void Resume()
    {
        if (g_Instance == null)
        {
            CreateEquipRankUpWnd();
        }
        else if (g_Instance != null && g_Instance.gameObject.activeInHierarchy == false)
        {
            g_Instance.gameObject.SetActive(true);
        }
        MainScreenControll.g_Lock = false;
    }

    public void ResetData(DB_EQUIP_DATA equip)
    {
        // The refresh runs inside a coroutine, so SetData is applied only after the flash
        // animation finishes.
        StartCoroutine(EffectMobllo(equip));
    }

    /// <summary>
    /// The flash effect starts at requirement slot 0 and moves through four points over waits of
    /// 0.2, 0.1, 0.1 and 0.85 seconds, about 1.25 seconds in total, before the data is reloaded.
    /// After a further 0.3 seconds the overlay is hidden and the flash is destroyed, so the overlay
    /// stays up for about 1.55 seconds.
    /// </summary>
    IEnumerator EffectMobllo(DB_EQUIP_DATA equip)
    {
        m_Mark.alpha = 0.5f;
        m_Mark.gameObject.SetActive(true);

        GameObject effect = SpecialEffect("Data/par/Sys_effect/sys_flash", m_EquipNeedUnitS[0].transform, new Vector3(0, 0, -300));
        TweenPosition.Begin(effect, 0.2f, new Vector3(-269f, -6, -300));
        yield return new WaitForSeconds(0.2f);
        TweenPosition.Begin(effect, 0.1f, new Vector3(-180, 130, -300));
        yield return new WaitForSeconds(0.1f);
        TweenPosition.Begin(effect, 0.1f, new Vector3(-119, 150, -300));
        yield return new WaitForSeconds(0.1f);
        TweenPosition.Begin(effect, 0.8f, new Vector3(119, 150, -300));
        yield return new WaitForSeconds(0.85f);
        // Init runs before SetData, so the labels are filled again from the equipment record
        // passed in.
        Init();
        SetData(equip);

        // The icon and experience effects each remove themselves after 2 seconds, which is longer
        // than the rest of the coroutine.
        GameObject effectObj = SpecialEffect("Data/par/Skill/100061/100061buff2a", m_SelectEquipIcon.gameObject.transform, new Vector3(0, -65, 0));
        Destroy(effectObj, 2f);
        GameObject effectExp = SpecialEffect("Data/par/Sys_effect/sys_flash_lv", m_EquipEXP.gameObject.transform, new Vector3(-43, 0, -300));
        Destroy(effectExp, 2f);

        yield return new WaitForSeconds(0.3f);
        m_Mark.gameObject.SetActive(false);

        Destroy(effect);
    }

    /// <summary>
    /// 播放特效
    /// </summary>
    /// <param name="effectName">特效名字</param>
    /// <param name="trans">特效父物体的Transform</param>
    /// <param name="mobile">特效的位置（初始在父物体的Transform偏移）</param>
    GameObject SpecialEffect(string effectName, Transform trans, Vector3 mobile)
    {
        // Instantiates the loaded prefab, places it under trans at the given offset, moves it to
        // the "Main" layer and registers it with RenderQueueController. The caller owns the
        // returned object and must destroy it.
        GameObject obj = GameObject.Instantiate(GData.dataLoadManager.LoadObject(effectName));
        GameMainObject.InitTransform(trans, obj.transform, mobile);
        NGUITools.SetLayer(obj, LayerMask.NameToLayer("Main"));

        RenderQueueController.AddRenderQueueController(obj);

        return obj;
    }

    /// <summary>
    /// 设置装备信息数据
    /// </summary>
    public void SetData(DB_EQUIP_DATA equip)
    {
        // Returns before touching m_Equip when the equipment id has no static data, so the
        // previously shown equipment stays selected.
        _EQUIPDATA_ data = _GAMEDATA_<_EQUIPDATA_>.GetData(equip.uEquipID);
        if (null == data)
        {
            return;
        }
        m_Equip = equip;
        //主武器的一些数据
        m_EquipName.text = data.pName;
        m_SelectEquipIcon.atlas = GData.dataLoadManager.LoadAtlas("Data/ICON/Equip1/Equip1");
        m_SelectEquipIcon.spriteName = data.pSprite;

        m_SelectEquipRank.spriteName = GData.PlayerParams.GetEquipRankSprite(equip.cRank);

        _SKILLDATA_ skilldata = _GAMEDATA_<_SKILLDATA_>.GetData(data.uEquipSkill);
        if (null != skilldata)
        {
            m_EquipSkillName.text = skilldata.pName;
            m_EquipSkillComment.text = skilldata.pDetail;
        }

        // The two-element array is replaced by what GetEquipAttr returns. Element 0 feeds ATK and
        // element 1 feeds DEF.
        int[] ints = new int[2];
        ints = GData.PlayerParams.GetEquipAttr(equip);
        m_EquipATK.text = ints[0].ToString();
        m_EquipDEF.text = ints[1].ToString();
        m_EquipSPD.text = data.fAttackSpeed.ToString();
        m_EquipAttackange.text = data.iAttackRange.ToString();

        // Exclusive equipment (uExclusiveHero non-zero) uses the exclusive experience table; all
        // other equipment uses the general one. Either way the bar is 0.2 + 0.8 × rate, so it
        // never falls below 20%: a rate of 0.5 gives 0.6, and a rate of 0 gives 0.2.
        if (data.uExclusiveHero != 0)
        {
            long equipMaxLevel = GData.PlayerParams.GetEquipMaxLevel(equip);
            long nextNeedExp = _EXPDATA_.g_ExclusiveEquipExp.GetExp(equip.cLevel + 1);
            m_EquipLevel.text = "LV." + equip.cLevel.ToString() + "/" + equipMaxLevel;
            // lExp is cast to int for display only; the next-level requirement is read for cLevel
            // + 1.
            m_EquipEXP.text = ((int)equip.lExp).ToString() + "/" + nextNeedExp;
            m_EquipEXPFill.fillAmount = 0.2f + 0.8f * _EXPDATA_.g_ExclusiveEquipExp.GetExpRate(equip.cLevel, equip.lExp);
        }
        else
        {
            long equipMaxLevel = GData.PlayerParams.GetEquipMaxLevel(equip);
            long nextNeedExp = _EXPDATA_.g_GeneralEquipExp.GetExp(equip.cLevel + 1);
            m_EquipLevel.text = "LV." + equip.cLevel.ToString() + "/" + equipMaxLevel;
            m_EquipEXP.text = ((int)equip.lExp).ToString() + "/" + nextNeedExp;
            m_EquipEXPFill.fillAmount = 0.2f + 0.8f * _EXPDATA_.g_GeneralEquipExp.GetExpRate(equip.cLevel, equip.lExp);
        }

        // Star i is shown when i + 1 ≤ cRank. With cRank 3 and five stars, stars 0–2 are active
        // and stars 3–4 are hidden.
        for (int i = 0; i < m_Rank.Length; i++)
        {
            if ((i + 1) <= equip.cRank)
            {
                m_Rank[i].gameObject.SetActive(true);
            }
            else
            {
                m_Rank[i].gameObject.SetActive(false);
            }
        }

        m_EquipBeforeUnit.SetData(equip);

        // The after preview is a fresh record holding only the equipment id and cRank + 1; every
        // other field keeps its default value.
        DB_EQUIP_DATA equipData = new DB_EQUIP_DATA();
        equipData.uEquipID = equip.uEquipID;
        equipData.cRank = (byte)(equip.cRank + 1);

        m_EquipAfterUnit.SetData(equipData);

        //需要的材料和金钱
        m_NeedCost.text = string.Empty;
        
        ShowRankUpNeed();
    }

    /// <summary>
    /// 显示本次进阶需要的物品和阿塞银币显示
    /// </summary>
    public void ShowRankUpNeed()
    {
        if (null == m_Equip)
        {
            return;
        }

        // At rank 5 or above the requirement widgets are hidden and nothing further is computed.
        if (m_Equip.cRank >= 5)
        {
            foreach (GameObject obj in m_IfRankMaxHide)
            {
                obj.SetActive(false);
            }
            return;
        }
        foreach (GameObject obj in m_IfRankMaxHide)
        {
            obj.SetActive(true);
        }
        _EQUIPDATA_ Equip = _GAMEDATA_<_EQUIPDATA_>.GetData(m_Equip.uEquipID);
        if (Equip == null)
        {
            return;
        }

        // Requirement rows are numbered by rank: exclusive equipment uses 13101 + (cRank − 1) and
        // general equipment uses 13001 + (cRank − 1). For example, exclusive equipment at rank 2
        // reads row 13102.
        _GAMEVAL_ val = new _GAMEVAL_();
        if (Equip.uExclusiveHero != 0)
        {
            val = _GAMEDATA_<_GAMEVAL_>.GetData((uint)(13101 + (m_Equip.cRank - 1)));
        }
        else
        {
            val = _GAMEDATA_<_GAMEVAL_>.GetData((uint)(13001 + (m_Equip.cRank - 1)));
        }

        if (null == val)
        {
            return;
        }

        // FirstOrDefault returns null when the player owns none of the item, and the slot then
        // shows "0/need".
        DB_ITEM_DATA Coek = GData.PlayerParams.m_Items.Values.FirstOrDefault(x => x.ItemData.id == 106);
        DB_ITEM_DATA Stone = GData.PlayerParams.m_Items.Values.FirstOrDefault(x => x.ItemData.id == 107);
        DB_ITEM_DATA Powder = GData.PlayerParams.m_Items.Values.FirstOrDefault(x => x.ItemData.id == 108);

        // Every slot is reset before being filled again, so nothing from the previously selected
        // equipment carries over.
        for (int i = 0; i < m_EquipNeedUnitS.Length; i++)
        {
            m_EquipNeedUnitS[i].ResetData();
        }

        // Counts the non-zero requirements, and the count picks the layout. With all three needed,
        // the slots sit at x 31.6, 171 and 305. With two needed, slot 0 goes to 84.4 and slot 1 to
        // 257.6. With only slot 0 needed, it goes to 171. Slot 2 is moved only when all three are
        // needed.
        List<bool> boo = new List<bool>();
        boo.Add(val.Val1 > 0);
        boo.Add(val.Val2 > 0);
        boo.Add(val.Val3 > 0);
        //加载需求物品
        if (val.Val1 > 0)
        {
            m_EquipNeedUnitS[0].SetData(_GAMEDATA_<_ITEMDATA_>.GetData(106));
            if (null != Coek)
            {
                m_EquipNeedUnitS[0].m_Num.text = Coek.Num.ToString() + "/" + val.Val1;
            }
            else
            {
                m_EquipNeedUnitS[0].m_Num.text = "0/" + val.Val1;
            }
            m_EquipNeedUnitS[0].gameObject.SetActive(true);

            if (boo.FindAll(r => r == true).Count >= 3)
            {
                m_EquipNeedUnitS[0].transform.localPosition = new Vector3(31.6f, -123.2f, 0f);
            }
            else if (boo.FindAll(r => r == true).Count >= 2)
            {
                m_EquipNeedUnitS[0].transform.localPosition = new Vector3(84.4f, -123.2f, 0f);
            }
            else if (boo.FindAll(r => r == true).Count >= 1)
            {
                m_EquipNeedUnitS[0].transform.localPosition = new Vector3(171f, -123.2f, 0f);
            }
            m_EquipNeedUnitS[0].m_RankpPic.spriteName = "0111";
            // Assigning onClick with = replaces any earlier handler, so refreshing the window does
            // not stack detail popups.
            UIEventListener.Get(m_EquipNeedUnitS[0].gameObject).onClick = (GameObject go) =>
            {
                ShowDetail(106);
            };
        }
        else
        {
            m_EquipNeedUnitS[0].gameObject.SetActive(false);
        }

        if (val.Val2 > 0)
        {
            m_EquipNeedUnitS[1].SetData(_GAMEDATA_<_ITEMDATA_>.GetData(107));
            if (null != Stone)
            {
                m_EquipNeedUnitS[1].m_Num.text = Stone.Num.ToString() + "/" + val.Val2;
            }
            else
            {
                m_EquipNeedUnitS[1].m_Num.text = "0/" + val.Val2;
            }
            m_EquipNeedUnitS[1].gameObject.SetActive(true);
            if (boo.FindAll(r => r == true).Count >= 3)
            {
                m_EquipNeedUnitS[1].transform.localPosition = new Vector3(171f, -123.2f, 0f);
            }
            else if (boo.FindAll(r => r == true).Count >= 2)
            {
                m_EquipNeedUnitS[1].transform.localPosition = new Vector3(257.6f, -123.2f, 0f);
            }

            m_EquipNeedUnitS[1].m_RankpPic.spriteName = "0111";
            UIEventListener.Get(m_EquipNeedUnitS[1].gameObject).onClick = (GameObject go) =>
            {
                ShowDetail(107);
            };
        }
        else
        {
            m_EquipNeedUnitS[1].gameObject.SetActive(false);
        }

        if (val.Val3 > 0)
        {
            m_EquipNeedUnitS[2].SetData(_GAMEDATA_<_ITEMDATA_>.GetData(108));
            if (null != Powder)
            {
                m_EquipNeedUnitS[2].m_Num.text = Powder.Num.ToString() + "/" + val.Val3;
            }
            else
            {
                m_EquipNeedUnitS[2].m_Num.text = "0/" + val.Val3;
            }
            m_EquipNeedUnitS[2].gameObject.SetActive(true);
            if (boo.FindAll(r => r == true).Count >= 3)
            {
                m_EquipNeedUnitS[2].transform.localPosition = new Vector3(305f, -123.2f, 0f);
            }

            m_EquipNeedUnitS[2].m_RankpPic.spriteName = "0111";
            UIEventListener.Get(m_EquipNeedUnitS[2].gameObject).onClick = (GameObject go) =>
            {
                ShowDetail(108);
            };
        }
        else
        {
            m_EquipNeedUnitS[2].gameObject.SetActive(false);
        }

        // Money comes from row 12007, using the field that matches the current rank: rank 3 reads
        // Val3. Any rank outside 1–5 costs 0. CheckRankUpCost repeats this switch, so the two must
        // be changed together.
        int cost = 0;
        switch (m_Equip.cRank)
        {
            case 1:
                cost = _GAMEDATA_<_GAMEVAL_>.GetData(12007).Val1;
                break;
            case 2:
                cost = _GAMEDATA_<_GAMEVAL_>.GetData(12007).Val2;
                break;
            case 3:
                cost = _GAMEDATA_<_GAMEVAL_>.GetData(12007).Val3;
                break;
            case 4:
                cost = _GAMEDATA_<_GAMEVAL_>.GetData(12007).Val4;
                break;
            case 5:
                cost = _GAMEDATA_<_GAMEVAL_>.GetData(12007).Val5;
                break;
            default:
                cost = 0;
                break;
        }
        m_NeedCost.text = cost.ToString();
    }

    /// <summary>
    /// Loads a DataTip popup under this window at z −200 and fills it with the item's atlas, sprite
    /// and name. Unknown item ids show nothing.
    /// </summary>
    private void ShowDetail(uint itemID)
    {
        _ITEMDATA_ item = _GAMEDATA_<_ITEMDATA_>.GetData(itemID);
        if (item == null)
        {
            return;
        }
        DataTip Ui = GData.dataLoadManager.LoadUI<DataTip>("THSGUIEx/MapWnd/DataTip");
        Ui.transform.parent = transform;
        Ui.transform.localPosition = new Vector3(0, 0, -200);
        Ui.SetDataTip((byte)2, item.pAtlas, item.pSprite, item.pName, null);
    }

    #region//成长界面的按钮功能

    /// <summary>
    /// Offers every owned equipment except those at rank 5. Each call creates a new selector and
    /// subscribes OnClickSelectMainEquip to it.
    /// </summary>
    public void OnClickMainEquip(GameObject obj = null)
    {
        List<DB_EQUIP_DATA> equips = new List<DB_EQUIP_DATA>();

        foreach (DB_EQUIP_DATA e in GData.PlayerParams.m_Equips.Values)
        {
            if (e.cRank == 5)
            {
                continue;
            }
            equips.Add(e);
        }

        m_SelectEquip = SelectEquip.Create(SelectEquip.CreateType.EquipUpgrade, transform, new Vector3(0, 0, -1000), 1, equips);
        m_SelectEquip.m_LastWnd = gameObject;
        m_SelectEquip.OnClickItem += OnClickSelectMainEquip;
    }

    public void OnClickSelectMainEquip(SelectEquip obj, EquipUnit Equip)
    {
        // A selector entry without a database record is ignored, and the current display stays as
        // it is.
        DB_EQUIP_DATA equip = Equip.m_DBEquipData;
        if (null == equip)
        {
            return;
        }
        SetData(equip);
    }

    /// <summary>
    /// Validation runs before the confirmation dialog. The callback reads m_Equip only when the
    /// player confirms, and the packet carries only that equipment's unique id.
    /// </summary>
    public void OnRankUpOK(GameObject obj)
    {
        if (!CheckCanRankUpOrNot())
        {
            return;
        }
        CommonAskWnd.Func func = new CommonAskWnd.Func(() =>
        {
            C2M_RankUpEquip Leader = new C2M_RankUpEquip();
            Leader.lEquipUID = m_Equip.lUniqueID;
            MainScreenControll.g_Instance.PostPacket(Leader);
            return true;
        });

        // String 3011 is formatted with the equipment name and an empty second argument.
        string str = string.Format(_GAMEDATA_<_STRINGDATA_>.GetData(3011).pString,
            _GAMEDATA_<_EQUIPDATA_>.GetData(m_Equip.uEquipID).pName, string.Empty);
        CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<_STRINGDATA_>.GetData(3009).pString, str, func);
    }
    #endregion

    /// <summary>
    /// 校验是否能够进行进阶
    /// </summary>
    private bool CheckCanRankUpOrNot()
    {
        // Nothing can be ranked up until an equipment has been selected.
        if (null == m_Equip)
        {
            return false;
        }
        // The checks run in a fixed order: selection, maximum rank, materials, money. The first
        // one that fails shows its message and stops, so the player sees one reason at a time.
        if (m_Equip.cRank == 5)
        {
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006),
                _STRINGDATA_.GetString(2519));
            return false;
        }

        if (!CheckRankUpNeedItem())
        {
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006),
                _STRINGDATA_.GetString(2520));
            return false;
        }

        if (!CheckRankUpCost())
        {
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006),
                _STRINGDATA_.GetString(541));
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// 校验升阶道具是否足够
    /// </summary>
    private bool CheckRankUpNeedItem()
    {
        // Each non-zero requirement must be covered by the owned count of its item. All three are
        // checked without stopping early. For example, Val2 = 5 with 3 owned of item 107 returns
        // false.
        _GAMEVAL_ val = GetRankGAMEVARData(m_Equip);
        bool ifEnough = true;

        if (val.Val1 != 0)
        {
            DB_ITEM_DATA Coek = GData.PlayerParams.m_Items.Values.FirstOrDefault(x => x.ItemData.id == 106);
            if (null == Coek || Coek.Num == 0)
            {
                ifEnough = false;
            }
            else if (Coek.Num < val.Val1)
            {
                ifEnough = false;
            }
        }

        if (val.Val2 != 0)
        {
            DB_ITEM_DATA Stone = GData.PlayerParams.m_Items.Values.FirstOrDefault(x => x.ItemData.id == 107);
            if (null == Stone || Stone.Num == 0)
            {
                ifEnough = false;
            }
            else if (Stone.Num < val.Val2)
            {
                ifEnough = false;
            }
        }

        if (val.Val3 != 0)
        {
            DB_ITEM_DATA Powder = GData.PlayerParams.m_Items.Values.FirstOrDefault(x => x.ItemData.id == 108);
            if (null == Powder || Powder.Num == 0)
            {
                ifEnough = false;
            }
            else if (Powder.Num < val.Val3)
            {
                ifEnough = false;
            }
        }

        return ifEnough;
    }

    /// <summary>
    /// 校验阿塞银币是否足够
    /// </summary>
    private bool CheckRankUpCost()
    {
        // Money equal to the cost is enough: 1000 owned against a cost of 1000 passes.
        bool ifEnough = true;
        int cost = 0;
        switch (m_Equip.cRank)
        {
            case 1:
                cost = _GAMEDATA_<_GAMEVAL_>.GetData(12007).Val1;
                break;
            case 2:
                cost = _GAMEDATA_<_GAMEVAL_>.GetData(12007).Val2;
                break;
            case 3:
                cost = _GAMEDATA_<_GAMEVAL_>.GetData(12007).Val3;
                break;
            case 4:
                cost = _GAMEDATA_<_GAMEVAL_>.GetData(12007).Val4;
                break;
            case 5:
                cost = _GAMEDATA_<_GAMEVAL_>.GetData(12007).Val5;
                break;
            default:
                cost = 0;
                break;
        }

        if (GData.PlayerParams.m_lMoney < cost)
        {
            ifEnough = false;
        }

        return ifEnough;
    }

    /// <summary>
    /// Builds the same requirement row id as ShowRankUpNeed. It returns null when the record is
    /// null or the equipment has no static data.
    /// </summary>
    private _GAMEVAL_ GetRankGAMEVARData(DB_EQUIP_DATA equipDBData)
    {
        _GAMEVAL_ val = null;

        if (null == equipDBData)
        {
            return val;
        }
        bool IfSpecial = false;
        _EQUIPDATA_ equipData = _GAMEDATA_<_EQUIPDATA_>.GetData(equipDBData.uEquipID);
        if (equipData == null)
        {
            return val;
        }
        if (equipData.uExclusiveHero != 0)
        {
            IfSpecial = true;
        }

        if (IfSpecial)
        {
            val = _GAMEDATA_<_GAMEVAL_>.GetData((uint)(13101 + (equipDBData.cRank - 1)));
        }
        else
        {
            val = _GAMEDATA_<_GAMEVAL_>.GetData((uint)(13001 + (equipDBData.cRank - 1)));
        }
        return val;
    }

    /// <summary>
    /// 创建装备进阶窗口
    /// </summary>
    public static EquipRankUpWnd CreateEquipRankUpWnd()
    {
        // Only one window exists at a time; a second call returns the existing instance without
        // running the tutorial or registering the back handler again.
        if (g_Instance != null)
        {
            return g_Instance;
        }

        // Starts the tutorial with the result of this window's tutorial flag check before the UI
        // is loaded.
        TutorialWnd.RunTutorial(GData.PlayerParams.CheckTutorFlag(TELRELIN.Network.Protocols.GameClient.GameServer.C2M_SendTutorFlag.TUTOR_FLAG.TT_EQUIPRANKUPWND));

        EquipRankUpWnd Wnd = GData.dataLoadManager.LoadUI<EquipRankUpWnd>("THSGUIEx/EquipWnd/EquipRankUpWnd");
        // Keeps the prefab's x and y but moves the window to z −1000.
        Wnd.transform.localPosition = new Vector3(Wnd.transform.localPosition.x, Wnd.transform.localPosition.y, -1000f);
        Wnd.m_MainScreenControll = MainScreenControll.g_Instance;
        Wnd.m_MainScreenControll.m_BackEvent.Push(new MainScreenControll.BackEvent(Wnd.OnBackBtn));
        Wnd.Init();

        // The instance is stored only after Init, so the early-return guard above sees a fully
        // set-up window.
        g_Instance = Wnd;

        return Wnd;
    }

    /// <summary>
    /// 教学TT_EQUIPRANKUPWND_FIRSTSELECT
    /// </summary>
    public void Tutorial_EquipRankUpWnd_FirstSelect()
    {
        // Needs m_SelectEquip to exist, so OnClickMainEquip must have run first.
        m_SelectEquip.Tutorial_SelectEquip_FirstSelect();
    }
}
