/*
 * Drives the equipment upgrade screen, where one main piece of equipment absorbs other pieces for
 * experience. The player picks the main piece through a SelectEquip popup (OnClickMainEquip,
 * OnClickSelectMainEquip, SetData). OnClickSelectMainEquipS receives the chosen food units and
 * fills m_NowMerge, m_EquipFood, the summed experience and the cost, and ShowMainEquipEXPFill
 * previews the result. OnMergeOK checks money, an empty selection and the level cap, plays the
 * food effects and, after a delay, CountSendData posts the merge request. The server reply arrives
 * through ResetData, which clears the selection and animates the experience bar before reloading
 * the updated equipment.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.GameData;

public class EquipMergeWnd : BaseWnd
{
    /// <summary>
    /// Single live window; CreateEquipMergeWnd returns it when set instead of loading a second
    /// copy, and Open and Resume use it to choose between creating and reactivating.
    /// </summary>
    public static EquipMergeWnd g_Instance;

    public GameObject m_BackBtn;
    /// <summary>
    /// Display slots for food equipment, filled in order by OnClickSelectMainEquipS; a slot whose
    /// m_DBEquipData is null counts as empty in OnMergeOK and CheckAboutExp.
    /// </summary>
    public EquipUnit[] m_EquipFood = new EquipUnit[8];
    /// <summary>
    /// Overlay shown while the food effects play and hidden by CountSendData just before the
    /// request is posted.
    /// </summary>
    public GameObject m_BlackPic;

    public UILabel m_EquipName;
    public UILabel m_EquipSkillName;
    public UILabel m_EquipSkillComment;
    public UILabel m_EquipATK;
    public UILabel m_EquipDEF;
    public UILabel m_EquipSPD;
    public UILabel m_EquipAttackange;

    public GameObject m_SkipShowEXPAndLVEffectButton;
    /// <summary>
    /// Set by the skip button and cleared at the start of each experience animation; when true the
    /// animation loop stops at its next check.
    /// </summary>
    public bool isSkipShowEXPAndLVEffect = false;

    public UILabel m_EquipLevel;
    public UILabel m_EquipEXP;
    public UILabel m_TargetEquipLevel;
    public UILabel m_TargetEquipEXP;
    /// <summary>
    /// m_EquipEXPFill previews the fill after the pending merge, while m_EquipEXPFill2 shows the
    /// current or animated fill.
    /// </summary>
    public UISprite m_EquipEXPFill;
    public UISprite m_EquipEXPFill2;

    /// <summary>
    /// Total cost of the current food selection, compared with the player's money in OnMergeOK.
    /// </summary>
    protected int m_nNeedCostMoney = 0;
    /// <summary>
    /// Experience the current food selection would add, including the same-ID and same-formula
    /// multipliers; ShowMainEquipEXPFill adds it to the equipment's lExp for the preview.
    /// </summary>
    protected int m_nSumAddEXP = 0;
    public UILabel m_NeedCost;

    /// <summary>
    /// Main equipment being upgraded; null until one is chosen. ShowMainEquipEXPFill and
    /// OnClickSelectMainEquipS return early while it is null.
    /// </summary>
    [HideInInspector]
    public TELRELIN.Network.Protocols.GameClient.GameServer.DB_EQUIP_DATA m_Equip = null;

    /// <summary>
    /// Food equipment chosen for the merge; its unique IDs become the Foods array in CountSendData
    /// and are left out of the main-equipment picker.
    /// </summary>
    protected List<TELRELIN.Network.Protocols.GameClient.GameServer.DB_EQUIP_DATA> m_NowMerge = new List<TELRELIN.Network.Protocols.GameClient.GameServer.DB_EQUIP_DATA>();

    public GameObject m_SelectEquipObj;
    public UISprite m_SelectEquipIcon;
    public UISprite m_SelectEquipRank;
    public UISprite[] m_Rank;

    public GameObject m_MainEquipObj;
    public GameObject m_MergeEquipObj;

    /// <summary>
    /// When true, pressing back with no picker open reopens the main-equipment picker instead of
    /// leaving the window.
    /// </summary>
    public bool m_OpenSelect = true;
    protected SelectEquip m_SelectEquip;

    public GameObject m_MergeOKBtn;
    public GameObject m_MergeCancelBtn;

    /// <summary>
    /// Fill ratio last written to m_EquipEXPFill2 by ShowMainEquipEXPFill.
    /// </summary>
    float m_ExpRate = 0;

    /// <summary>
    /// Last merge reply passed to ResetData; ShowMainEquipEXPFillEffect reads the eater's old and
    /// new experience from it.
    /// </summary>
    private TELRELIN.Network.Protocols.GameClient.GameServer.M2C_EquipMerge m_M2Cdata;

    /// <summary>
    /// The back button object is hidden here; going back is handled by OnBackBtn, which
    /// CreateEquipMergeWnd pushes onto the screen controller's back stack.
    /// </summary>
    protected override void Start()
    {
        m_BackBtn.SetActive(false);

        UIEventListener.Get(m_MergeCancelBtn).onClick = OnMergeCancel;
        UIEventListener.Get(m_MainEquipObj).onClick = OnClickMainEquip;
        UIEventListener.Get(m_MergeEquipObj).onClick = OnClickMergeEquip;
        UIEventListener.Get(m_MergeOKBtn).onClick = OnMergeOK;
        UIEventListener.Get(m_SkipShowEXPAndLVEffectButton).onClick = (go) => { isSkipShowEXPAndLVEffect = true; };

    }

    /// <summary>
    /// Drops the whole food selection but keeps the main equipment, then redraws the bars so the
    /// preview matches the current experience again.
    /// </summary>
    void OnMergeCancel(GameObject go)
    {
        m_NowMerge.Clear();
        foreach (var item2 in m_EquipFood)
        {
            item2.ResetData();
        }
        m_nSumAddEXP = 0;

        m_TargetEquipEXP.text = string.Empty;
        m_TargetEquipLevel.text = string.Empty;

        //计算费用
        m_nNeedCostMoney = 0;
        m_NeedCost.text = m_nNeedCostMoney.ToString();

        ShowMainEquipEXPFill();
    }
    /// <summary>
    /// 返回按钮
    /// </summary>
    /// <param name="obj"></param>
    public void OnBackBtn(GameObject obj)
    {
        // With no picker open, a back press reopens the main-equipment picker and pushes this
        // handler again; once the picker exists, a later press takes the else branch and closes
        // the window.
        if (m_SelectEquip == null && m_OpenSelect)
        {
            OnClickMainEquip();
            g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
        }
        else
        {

            Back();
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Creates the window on first use or reactivates a hidden instance, then clears the screen
    /// controller's global lock; Resume runs the same steps.
    /// </summary>
    public override void Open()
    {
        if (g_Instance == null)
        {
            CreateEquipMergeWnd();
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
            CreateEquipMergeWnd();
        }
        else if (g_Instance != null && !g_Instance.gameObject.activeInHierarchy)
        {
            g_Instance.gameObject.SetActive(true);
        }

        MainScreenControll.g_Lock = false;
    }

    /// <summary>
    /// 刷新装备强化界面
    /// </summary>
    /// <param name="data"></param>
    public void ResetData(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_EquipMerge data)
    {
        // Handles the server's merge reply: clears the food selection and cost as OnMergeCancel
        // does, keeps the reply in m_M2Cdata and starts the experience animation, which reloads
        // the main equipment when it ends.
        m_NowMerge.Clear();
        foreach (var item2 in m_EquipFood)
        {
            item2.ResetData();
        }
        m_nSumAddEXP = 0;
        m_nNeedCostMoney = 0;
        m_TargetEquipEXP.text = string.Empty;
        m_TargetEquipLevel.text = string.Empty;
        m_NeedCost.text = m_nNeedCostMoney.ToString();

        m_M2Cdata = data;
        StartCoroutine(ShowMainEquipEXPFillEffect());
    }

    public void SetData(TELRELIN.Network.Protocols.GameClient.GameServer.DB_EQUIP_DATA equip)
    {
        // An ID with no static equipment row leaves m_Equip and the labels unchanged.
        _EQUIPDATA_ equipdata = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(equip.uEquipID);
        if (equipdata == null) return;
        m_Equip = equip;

        m_EquipName.text = equipdata.pName;

        m_SelectEquipIcon.atlas = GData.dataLoadManager.LoadAtlas("Data/ICON/Equip1/Equip1", false);
        m_SelectEquipIcon.spriteName = equipdata.pSprite;

        m_SelectEquipRank.spriteName = GData.PlayerParams.GetEquipRankSprite(equip.cRank);

        _SKILLDATA_ _skillData1 = _GAMEDATA_<uint, _SKILLDATA_>.GetData(equipdata.uEquipSkill);
        if (_skillData1 != null)
        {
            m_EquipSkillName.text = _skillData1.pName;
            m_EquipSkillComment.text = _skillData1.pDetail;
        }
        //装备属性

        int[] attr = new int[2];
        // Attack and defence come from GetEquipAttr for this equipment instance, while speed and
        // range come straight from the static row.
        attr = GData.PlayerParams.GetEquipAttr(equip);
        m_EquipATK.text = attr[0].ToString();
        m_EquipDEF.text = attr[1].ToString();
        m_EquipSPD.text = equipdata.fAttackSpeed.ToString();
        m_EquipAttackange.text = equipdata.iAttackRange.ToString();

        // Redraws level, experience and rank for the new main equipment; any food experience
        // already summed stays in the preview.
        ShowMainEquipEXPFill();
    }

    /// <summary>
    /// 选择主要装备
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="Equip"></param>
    public void OnClickSelectMainEquip(SelectEquip obj, EquipUnit Equip)
    {
        // Picker callback; a unit without equipment data is ignored.
        TELRELIN.Network.Protocols.GameClient.GameServer.DB_EQUIP_DATA data = Equip.m_DBEquipData;
        if (data == null) return;

        SetData(data);
    }

    /// <summary>
    /// Rebuilds the whole food selection from EquipS: each non-null unit fills the next food slot
    /// in order, so EquipS must hold no more real equipment than m_EquipFood has slots. Cost and
    /// experience come from two game-value rows indexed by food rank 1 to 6; a rank outside that
    /// range adds neither. If either row is missing the method returns after clearing the slots but
    /// before resetting the sum and the labels.
    /// </summary>
    public void OnClickSelectMainEquipS(SelectEquip obj, EquipUnit[] EquipS)
    {
        if (m_Equip == null) return;
        _EQUIPDATA_ EquipData = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(m_Equip.uEquipID);
        if (EquipData == null) return;

        int index = 0;
        int nNeedMoney = 0;
        m_NowMerge.Clear();
        foreach (var item in m_EquipFood)
        {
            item.ResetData();
        }

        _GAMEVAL_ _gameval12003 = _GAMEDATA_<uint, _GAMEVAL_>.GetData(12003);
        if (null == _gameval12003)
        {
            return;
        }

        _GAMEVAL_ _gameval12002 = _GAMEDATA_<uint, _GAMEVAL_>.GetData(12002);
        if (null == _gameval12002)
        {
            return;
        }

        m_nSumAddEXP = 0;
        m_TargetEquipEXP.text = string.Empty;
        m_TargetEquipLevel.text = string.Empty;

        foreach (var item in EquipS)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.DB_EQUIP_DATA data = item.m_DBEquipData;
            if (data == null) continue;

            m_NowMerge.Add(data);
            m_EquipFood[index++].SetData(data);

            //计算所需价钱
            int iBaseEXP = 0;
            switch (data.cRank)
            {
                case 1:
                    nNeedMoney += _gameval12003.Val1;
                    iBaseEXP = _gameval12002.Val1;
                    break;
                case 2:
                    nNeedMoney += _gameval12003.Val2;
                    iBaseEXP = _gameval12002.Val2;
                    break;
                case 3:
                    nNeedMoney += _gameval12003.Val3;
                    iBaseEXP = _gameval12002.Val3;
                    break;
                case 4:
                    nNeedMoney += _gameval12003.Val4;
                    iBaseEXP = _gameval12002.Val4;
                    break;
                case 5:
                    nNeedMoney += _gameval12003.Val5;
                    iBaseEXP = _gameval12002.Val5;
                    break;
                case 6:
                    nNeedMoney += _gameval12003.Val6;
                    iBaseEXP = _gameval12002.Val6;
                    break;
            }

            //计算被添加经验
            if (m_Equip.uEquipID == data.uEquipID)
            {
                // A base of 75 becomes 150 here; in the else branch a food sharing cGrowUpFormula
                // gets 75 × 1.5 = 112.5, truncated to 112 by the int cast, and any other food
                // keeps its base.
                iBaseEXP *= 2;  //同类型装备经验X2
            }
            else
            {
                var eatData = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(item.m_DBEquipData.uEquipID);
                if (eatData != null)
                {
                    if (EquipData.cGrowUpFormula == eatData.cGrowUpFormula)
                        iBaseEXP = (int)(iBaseEXP * 1.5f);  //同系列装备经验X1.5
                }
            }

            // m_nSumAddEXP is set to 0 above, before the food items are summed.
            m_nSumAddEXP += iBaseEXP;  //计算被添加经验
        }

        //计算费用
        m_nNeedCostMoney = nNeedMoney;
        m_NeedCost.text = nNeedMoney.ToString();

        ShowMainEquipEXPFill();
    }

    /// <summary>
    /// Draws the current level and experience of m_Equip, using the exclusive-equipment table when
    /// uExclusiveHero is nonzero and the general table otherwise. Both fills map a table rate r to
    /// 0.2 + 0.8 r, so a rate of 0.5 shows 0.6 and a rate of 0 still shows a fifth; m_EquipEXPFill2
    /// uses the current experience and m_EquipEXPFill the experience after adding m_nSumAddEXP.
    /// </summary>
    public void ShowMainEquipEXPFill()
    {
        if (m_Equip == null)
            return;

        _EQUIPDATA_ EquipData = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(m_Equip.uEquipID);
        if (EquipData == null)
            return;

        if (EquipData.uExclusiveHero != 0)
        {
            long MaxLevel = GData.PlayerParams.GetEquipMaxLevel(m_Equip);
            long NextExp = _EXPDATA_.g_ExclusiveEquipExp.GetExp((byte)(m_Equip.cLevel + 1));

            m_EquipLevel.text = "LV." + m_Equip.cLevel + "/" + MaxLevel;
            m_EquipEXP.text = ((int)m_Equip.lExp).ToString() + "/" + NextExp;

            m_ExpRate = 0.2f + 0.8f * _EXPDATA_.g_ExclusiveEquipExp.GetExpRate(m_Equip.cLevel, m_Equip.lExp);
            m_EquipEXPFill2.fillAmount = m_ExpRate;
            m_EquipEXPFill.fillAmount = 0.2f + 0.8f * _EXPDATA_.g_ExclusiveEquipExp.GetExpRate(m_Equip.cLevel, m_nSumAddEXP + m_Equip.lExp);

            // The target labels are only written when the selection changes something and are not
            // cleared here; OnMergeCancel and OnClickSelectMainEquipS clear them before calling
            // this.
            if (m_nSumAddEXP + m_Equip.lExp != m_Equip.lExp && m_nSumAddEXP != 0)
            {
                m_TargetEquipEXP.text = m_Equip.lExp + "->" + (m_nSumAddEXP + m_Equip.lExp);
            }
            if (_EXPDATA_.g_ExclusiveEquipExp.FindLevel(m_nSumAddEXP + m_Equip.lExp) != m_Equip.cLevel)
            {
                m_TargetEquipLevel.text = m_Equip.cLevel + "->" + _EXPDATA_.g_ExclusiveEquipExp.FindLevel(m_nSumAddEXP + m_Equip.lExp);
            }
        }
        else
        {
            long MaxLevel = GData.PlayerParams.GetEquipMaxLevel(m_Equip);
            long NextExp = _EXPDATA_.g_GeneralEquipExp.GetExp((byte)(m_Equip.cLevel + 1));

            m_EquipLevel.text = "LV." + m_Equip.cLevel + "/" + MaxLevel;
            m_EquipEXP.text = ((int)m_Equip.lExp).ToString() + "/" + NextExp;

            m_ExpRate = 0.2f + 0.8f * _EXPDATA_.g_GeneralEquipExp.GetExpRate(m_Equip.cLevel, m_Equip.lExp);
            m_EquipEXPFill2.fillAmount = m_ExpRate;
            m_EquipEXPFill.fillAmount = 0.2f + 0.8f * _EXPDATA_.g_GeneralEquipExp.GetExpRate(m_Equip.cLevel, m_nSumAddEXP + m_Equip.lExp);

            if (m_nSumAddEXP + m_Equip.lExp != m_Equip.lExp && m_nSumAddEXP != 0)
            {
                m_TargetEquipEXP.text = m_Equip.lExp + "->" + (m_nSumAddEXP + m_Equip.lExp);
            }
            if (_EXPDATA_.g_GeneralEquipExp.FindLevel(m_nSumAddEXP + m_Equip.lExp) != m_Equip.cLevel)
            {
                m_TargetEquipLevel.text = m_Equip.cLevel + "->" + _EXPDATA_.g_GeneralEquipExp.FindLevel(m_nSumAddEXP + m_Equip.lExp);
            }
        }

        // Shows the first cRank rank sprites and hides the rest; rank 3 lights sprites 0 to 2.
        for (int i = 0; i < m_Rank.Length; i++)
        {
            if (i + 1 <= m_Equip.cRank)
                m_Rank[i].gameObject.SetActive(true);
            else
                m_Rank[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Replays the merge: starting from the level the old experience falls in, raises the shown
    /// experience 5 points per frame until it reaches the eater's new experience or the next
    /// level's threshold, flashes a level effect, then moves to the next level, repeating while the
    /// level does not pass the eater's new level. When it ends, or the skip button breaks out,
    /// m_Equip is replaced by the player's stored copy with the same unique ID and redrawn.
    /// </summary>
    private IEnumerator ShowMainEquipEXPFillEffect()
    {
        if (m_M2Cdata.Eater == null)
            yield break;

        _EQUIPDATA_ equipData = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(m_M2Cdata.Eater.uEquipID);
        if (equipData == null)
            yield break;

        long oldEXP = m_M2Cdata.lEaterOldExp;
        byte NowLevel = m_M2Cdata.Eater.cLevel;
        // Old level and next threshold start from the general table and are replaced just below
        // when the equipment is exclusive.
        byte oldLevel = _EXPDATA_.g_GeneralEquipExp.FindLevel(oldEXP);
        long lNextEXP = _EXPDATA_.g_GeneralEquipExp.GetExp((byte)(oldLevel + 1));

        long lMaxLevel = GData.PlayerParams.GetEquipMaxLevel(m_M2Cdata.Eater);

        if (equipData.uExclusiveHero != 0)
        {
            oldLevel = _EXPDATA_.g_ExclusiveEquipExp.FindLevel(oldEXP);
            lNextEXP = _EXPDATA_.g_ExclusiveEquipExp.GetExp((byte)(oldLevel + 1));
        }

        // Resets the skip flag so a press during an earlier animation does not cut this one short.
        isSkipShowEXPAndLVEffect = false;
        while (NowLevel >= oldLevel)
        {
            m_EquipLevel.text = "LV." + oldLevel + "/" + lMaxLevel;
            lNextEXP = _EXPDATA_.g_GeneralEquipExp.GetExp((byte)(oldLevel + 1));

            if (equipData.uExclusiveHero != 0)
            {
                lNextEXP = _EXPDATA_.g_ExclusiveEquipExp.GetExp((byte)(oldLevel + 1));
            }

            // Example: old experience 100, threshold 200, new experience 180: the shown value
            // steps 105, 110 and so on, and the loop stops once it reaches 180.
            while (m_M2Cdata.Eater.lExp > oldEXP && lNextEXP > oldEXP)
            {
                oldEXP += 5;
                // The skip check comes after the increment but before the wait, so a skip ends the
                // inner loop without drawing that step.
                if (isSkipShowEXPAndLVEffect) break;
                yield return new WaitForEndOfFrame();
                m_EquipEXP.text = oldEXP + "/" + lNextEXP;
                if (equipData.uExclusiveHero != 0)
                {
                    m_EquipEXPFill2.fillAmount = 0.2f + 0.8f * _EXPDATA_.g_ExclusiveEquipExp.GetExpRate(oldLevel, oldEXP);
                }
                else
                {
                    m_EquipEXPFill2.fillAmount = 0.2f + 0.8f * _EXPDATA_.g_GeneralEquipExp.GetExpRate(oldLevel, oldEXP);
                }

            }
            if (isSkipShowEXPAndLVEffect) break;
            // The flash plays after each level's inner loop, including the final level where the
            // bar stopped short of the threshold.
            GData.CreateEffectObject("Data/par/Sys_effect/sys_flash_lv", m_EquipEXPFill2.transform, 0.2f, new Vector3(0, 0, -5f));
            oldLevel++;
            if (equipData.uExclusiveHero != 0)
            {
                // m_EquipEXPFill is set from the new experience measured against the next level,
                // so the preview bar runs ahead of the animated one.
                m_EquipEXPFill.fillAmount = 0.2f + 0.8f * _EXPDATA_.g_ExclusiveEquipExp.GetExpRate(oldLevel, m_M2Cdata.Eater.lExp);
            }
            else
            {
                m_EquipEXPFill.fillAmount = 0.2f + 0.8f * _EXPDATA_.g_GeneralEquipExp.GetExpRate(oldLevel, m_M2Cdata.Eater.lExp);

            }
        }
        // The player's equipment map is searched by unique ID; if nothing matches, m_Equip stays
        // as it was and is not redrawn.
        TELRELIN.Network.Protocols.GameClient.GameServer.DB_EQUIP_DATA updateEquip = GData.PlayerParams.m_Equips.Values.ToList().Find(r => r.lUniqueID == m_Equip.lUniqueID);
        if (updateEquip != null)
        {
            m_Equip = updateEquip;
            SetData(m_Equip);
        }

    }

    /// <summary>
    /// Opens the picker with every owned equipment except those already chosen as food, matched by
    /// lUniqueID, and routes its item clicks to OnClickSelectMainEquip. The parameter defaults to
    /// null, which lets OnBackBtn call it without an argument.
    /// </summary>
    public void OnClickMainEquip(GameObject obj = null)
    {
        List<TELRELIN.Network.Protocols.GameClient.GameServer.DB_EQUIP_DATA> nosetEquip = new List<TELRELIN.Network.Protocols.GameClient.GameServer.DB_EQUIP_DATA>();
        foreach (var equip in GData.PlayerParams.m_Equips.Values)
        {
            bool have = false;
            foreach (var merge in m_NowMerge)
            {
                if (equip.lUniqueID == merge.lUniqueID)
                {
                    have = true;
                    break;
                }
            }
            if (have == false)
            {
                nosetEquip.Add(equip);
            }
        }
        m_SelectEquip = SelectEquip.Create(SelectEquip.CreateType.EquipMerge, this.transform, new Vector3(0, 0, -1000f), 1, nosetEquip);
        m_SelectEquip.m_LastWnd = this.gameObject;
        m_SelectEquip.OnClickItem += OnClickSelectMainEquip;
    }

    /// <summary>
    /// Closes any open picker, hides this window and has the screen controller load an
    /// EquipSellWnd, created with this window passed in, as the next window.
    /// </summary>
    public void OnClickMergeEquip(GameObject obj)
    {
        if (m_SelectEquip != null)
        {
            Destroy(m_SelectEquip.gameObject);
        }
        //跳转到出售界面
        List<TELRELIN.Network.Protocols.GameClient.GameServer.DB_EQUIP_DATA> notsetequip = new List<TELRELIN.Network.Protocols.GameClient.GameServer.DB_EQUIP_DATA>();
        foreach (TELRELIN.Network.Protocols.GameClient.GameServer.DB_EQUIP_DATA item in GData.PlayerParams.GetNoSetEquipS())
        {
            if (m_Equip != null && item.lUniqueID == m_Equip.lUniqueID)
                continue;
            notsetequip.Add(item);
        }
        EquipSellWnd exchWnd = EquipSellWnd.CreateEquipSelldWnd(this);
        m_MainScreenControll.m_NextWnd = exchWnd;
        m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;

        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        this.gameObject.SetActive(false);

        m_MainScreenControll.NextStep();

    }

    /// <summary>
    /// Checks run in order: not enough money offers the charge window, an empty food list shows a
    /// notice, and CheckAboutExp may refuse or ask for confirmation. The food effects start and
    /// CountSendData runs only when all of them pass.
    /// </summary>
    public void OnMergeOK(GameObject obj)
    {
        if (GData.PlayerParams.m_lMoney < m_nNeedCostMoney)
        {
            CommonAskWnd.CreateCommonYesNoWnd(
       _STRINGDATA_.GetString(3006),
       _STRINGDATA_.GetString(4213),
       ShowChargeWnd, null, true);
            return;
        }

        if (m_NowMerge.Count <= 0)
        {
            CommonAskWnd.CreateCommonAskWnd(
               _STRINGDATA_.GetString(3006),
               _STRINGDATA_.GetString(2859),
               null, null
           );
            return;
        }
        // A false result also covers the confirmation case, where the dialog's own callback starts
        // the merge instead.
        if (!CheckAboutExp()) { return; }

        m_BlackPic.SetActive(true);
        foreach (var equip in m_EquipFood)
        {
            if (equip.m_DBEquipData!= null)
            {
                equip.MergeShowEffect();
            }      
        }

        StartCoroutine(CountSendData());
    }

    bool ShowChargeWnd()
    {
        ChargeWnd.CreateChargeWnd();
        return true;
    }

    /// <summary>
    /// Guards the level cap. The rank base is ten per rank for ranks 1 to 6. The first check
    /// refuses outright when the equipment already holds the cap level's experience. The second
    /// sums the per-rank base experience of the filled food slots, without the same-ID or
    /// same-formula multipliers used in OnClickSelectMainEquipS, and asks for confirmation when
    /// that sum would reach the cap. Returns true only when neither applies.
    /// </summary>
    bool CheckAboutExp()
    {
        int nExceed = 0;
        if (m_Equip.cRank == 1)
        {
            nExceed = 10;
        }
        else if (m_Equip.cRank == 2)
        {
            nExceed = 20;
        }
        else if (m_Equip.cRank == 3)
        {
            nExceed = 30;
        }
        else if (m_Equip.cRank == 4)
        {
            nExceed = 40;
        }
        else if (m_Equip.cRank == 5)
        {
            nExceed = 50;
        }
        else if (m_Equip.cRank == 6)
        {
            nExceed = 60;
        }
        if (m_Equip.EquipData.uExclusiveHero != 0)
        {
            // The cap level is 10 per rank plus 5 per nExceed step; for example rank 3 with
            // nExceed 2 gives 30 + 2 * 5 = 40. Once the equipment already holds that level's
            // experience, the merge is refused. A rank outside 1..6 leaves the base at 0.
            if (m_Equip.lExp >= _EXPDATA_.g_ExclusiveEquipExp.GetExp((byte)(nExceed + m_Equip.nExceed * 5)))
            {
                CommonAskWnd.CreateCommonAskWnd(
                    _STRINGDATA_.GetString(3006),
                    _STRINGDATA_.GetString(2869),
                    null, null);
                return false;
            }
        }
        else
        {
            if (m_Equip.lExp >= _EXPDATA_.g_GeneralEquipExp.GetExp((byte)(nExceed + m_Equip.nExceed * 5)))
            {
                CommonAskWnd.CreateCommonAskWnd(
                    _STRINGDATA_.GetString(3006),
                    _STRINGDATA_.GetString(2869),
                    null, null);
                return false;
            }
        }
        int iBaseEXP = 0;
        _GAMEVAL_ _gameval12002 = _GAMEDATA_<uint, _GAMEVAL_>.GetData(12002);
        if (null == _gameval12002)
        {
            return false;
        }

        foreach (var item in m_EquipFood)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.DB_EQUIP_DATA data = item.m_DBEquipData;
            if (data == null) continue;

            switch (data.cRank)
            {
                case 1:
                    iBaseEXP += _gameval12002.Val1;
                    break;
                case 2:
                    iBaseEXP += _gameval12002.Val2;
                    break;
                case 3:
                    iBaseEXP += _gameval12002.Val3;
                    break;
                case 4:
                    iBaseEXP += _gameval12002.Val4;
                    break;
                case 5:
                    iBaseEXP += _gameval12002.Val5;
                    break;
                case 6:
                    iBaseEXP += _gameval12002.Val6;
                    break;
            }
        }
        // Confirmation callback; repeats the tail of OnMergeOK, since that method stops when this
        // check returns false.
        var func = new CommonAskWnd.Func(() =>
        {
            m_BlackPic.SetActive(true);
            foreach (var equip in m_EquipFood)
            {
                if (equip.m_DBEquipData != null)
                {
                    equip.MergeShowEffect();
                }
            }

            StartCoroutine(CountSendData());
            return true;
        });
        if (m_Equip.EquipData.uExclusiveHero != 0)
        {
            if (m_Equip.lExp + iBaseEXP >= _EXPDATA_.g_ExclusiveEquipExp.GetExp((byte)(nExceed + m_Equip.nExceed * 5)))
            {
                CommonAskWnd.CreateCommonYesNoWnd(
                    _STRINGDATA_.GetString(3006),
                    _STRINGDATA_.GetString(2870),
                    func, null, true);
                return false;
            }
        }
        else
        {
            if (m_Equip.lExp + iBaseEXP >= _EXPDATA_.g_GeneralEquipExp.GetExp((byte)(nExceed + m_Equip.nExceed * 5)))
            {
                CommonAskWnd.CreateCommonYesNoWnd(
                    _STRINGDATA_.GetString(3006),
                    _STRINGDATA_.GetString(2870),
                    func, null, true);
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Waits 1.2 seconds so the food effects started by the caller can play, then hides the overlay
    /// and posts the merge with the main equipment as Eater and the chosen foods' unique IDs as
    /// Foods. m_NowMerge is read after the wait, so any change to it during that delay goes into
    /// the request.
    /// </summary>
    IEnumerator CountSendData()
    {
        yield return new WaitForSeconds(1.2f);
        m_BlackPic.SetActive(false);
        List<System.Int64> mergeList = new List<long>();
        foreach (var tmp in m_NowMerge)
        {
            mergeList.Add(tmp.lUniqueID);
        }
        TELRELIN.Network.Protocols.GameClient.GameServer.C2M_EquipMerge send = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_EquipMerge();
        send.Eater = m_Equip.lUniqueID;
        send.Foods = mergeList.ToArray();
        MainScreenControll.g_Instance.PostPacket(send);
    }

    void SendEquipMerge()
    {
    }

    /// <summary>
    /// 创建装备强化界面
    /// </summary>
    /// <returns></returns>
    public static EquipMergeWnd CreateEquipMergeWnd()
    {
        // Returns the existing instance if there is one. Otherwise it runs the upgrade tutorial
        // check, loads the window, moves it to z -1000, links the screen controller, pushes
        // OnBackBtn onto its back stack and calls Init.
        if (g_Instance != null)
        {
            return g_Instance;
        }
        TutorialWnd.RunTutorial(GData.PlayerParams.CheckTutorFlag(TELRELIN.Network.Protocols.GameClient.GameServer.C2M_SendTutorFlag.TUTOR_FLAG.TF_UPGRADE_EQUIP));
        g_Instance = GData.dataLoadManager.LoadUI<EquipMergeWnd>("THSGUIEx/EquipWnd/EquipMergeWnd", true);
        g_Instance.transform.localPosition = new Vector3(g_Instance.transform.localPosition.x, g_Instance.transform.localPosition.y, -1000);
        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
        g_Instance.Init();
        return g_Instance;
    }
    /// <summary>
    /// 引导用的
    /// </summary>
    public void Tutorial_EquipMargeWnd_FirstSelect()
    {
        // Forwards to the open picker for the tutorial; m_SelectEquip must already exist, which
        // OnClickMainEquip ensures.
        m_SelectEquip.Tutorial_SelectEquip_FirstSelect();
    }
}
