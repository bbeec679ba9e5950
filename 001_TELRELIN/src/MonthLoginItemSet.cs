/*
 * Shows one day cell of a login reward grid. It fills its day label and icon from either a
 * consecutive-login award row or a monthly row, and marks the day as claimed from player award
 * counts. A click reports its award ID through m_ClickFunc and highlights the cell. The claim
 * effects shrink the claimed mark, wait briefly, and then call the matching effect delegate. The
 * owner assigns all three delegates, and each is null-checked before it is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.GameInput;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

public class MonthLoginItemSet : MonoBehaviour
{
    /// <summary>
    /// 天的临时变量
    /// </summary>
    public UILabel m_Day;

    /// <summary>
    /// 物品图标
    /// </summary>
    public UISprite m_Pic1;

    /// <summary>
    /// 已领取图标
    /// </summary>
    public UISprite m_OK;

    /// <summary>
    /// 物品选中
    /// </summary>
    public UISprite m_Select1;
    public UISprite m_Select2;
    public UISprite m_Select3;
    public UISprite m_Select4;

    /// <summary>
    /// 点击按钮
    /// </summary>
    public GameObject m_ClickObj;

    /// <summary>
    /// 领取的AwardID
    /// </summary>
    uint m_AwardID = 0;


    public delegate void Click(uint AwardID);
    public Click m_ClickFunc = null;
    public delegate void ShowKeepEffect(M2C_SaveAward recvparam);
    public ShowKeepEffect m_ShowKeepEffectFunc = null;
    public delegate void ShowMonthEffect(uint AwardID);
    public ShowMonthEffect m_ShowMonthEffectFunc = null;

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(m_ClickObj).onClick = delegate(GameObject go)
        {
            ClickEvent();
        };
    }

    /// <summary>
    /// 设置连续奖励数据
    /// </summary>
    public void SetKeepLoginData(uint KeepLoginID)
    {
        _AWARDDATA_ AwardData = _GAMEDATA_<uint, _AWARDDATA_>.GetData(KeepLoginID);
        if (null == AwardData)
        {
            return;
        }

        m_AwardID = KeepLoginID;

        // The day shown is the ID's last two decimal digits, e.g. 20105 shows 5.
        m_Day.text = string.Format("{0}", KeepLoginID % 100);

        // Each later matching check overwrites atlas and sprite, so equipment wins over item, item
        // over point, point over money and money over reputation; if none match, the icon is left
        // as it was.
        if (0 < AwardData.Reputation)
        {
            m_Pic1.atlas = GData.dataLoadManager.LoadAtlas("Data/icon3/icon3");

            m_Pic1.spriteName = "reputation";
        }
        if (0 < AwardData.Money)
        {
            m_Pic1.atlas = GData.dataLoadManager.LoadAtlas("Data/icon3/icon3");

            m_Pic1.spriteName = "money";
        }
        if (0 < AwardData.Point)
        {
            m_Pic1.atlas = GData.dataLoadManager.LoadAtlas("Data/icon3/icon3");

            m_Pic1.spriteName = "point";
        }
        if (AwardData.Item.Length >= 1)
        {
            _ITEMDATA_ ItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(AwardData.Item[0]);
            if (null != ItemData)
            {
                m_Pic1.atlas = GData.dataLoadManager.LoadAtlas(ItemData.pAtlas);

                m_Pic1.spriteName = ItemData.pSprite;
            }
        }
        // Equipment counts only when EquipRank is non-empty as well.
        if (AwardData.Equip.Length >= 1 && AwardData.EquipRank.Length >= 1)
        {
            _EQUIPDATA_ EquipData = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(AwardData.Equip[0]);
            if (null != EquipData)
            {
                m_Pic1.atlas = GData.dataLoadManager.LoadAtlas(EquipData.pAtlas);

                m_Pic1.spriteName = EquipData.pSprite;
            }
        }

        DB_AWARD_RECORD recvData = new DB_AWARD_RECORD();
        // The consecutive-login record is under key 2, and the day counts as claimed once its
        // Count reaches Finval. This method only ever turns the mark on.
        if (GData.PlayerParams.m_AwardRecords.TryGetValue(2, out recvData))
        {
            int data = recvData.Count;
            if (data >= AwardData.Finval)
            {
                m_OK.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 设置月登陆数据
    /// </summary>
    public void SetMonthData(uint AwardID)
    {
        _MONTHDATA_ MonthData = _GAMEDATA_<uint, _MONTHDATA_>.GetData(AwardID);
        if (null == MonthData)
        {
            return;
        }

        m_AwardID = AwardID;

        m_Day.text = string.Format("{0}", AwardID % 100);

        if (0 < MonthData.Reputation)
        {
            m_Pic1.atlas = GData.dataLoadManager.LoadAtlas("Data/icon3/icon3");

            m_Pic1.spriteName = "reputation";
        }
        if (0 < MonthData.Money)
        {
            m_Pic1.atlas = GData.dataLoadManager.LoadAtlas("Data/icon3/icon3");

            m_Pic1.spriteName = "money";
        }
        if (0 < MonthData.Point)
        {
            m_Pic1.atlas = GData.dataLoadManager.LoadAtlas("Data/icon3/icon3");

            m_Pic1.spriteName = "point";
        }
        if (MonthData.Item.Length >= 1)
        {
            _ITEMDATA_ ItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(MonthData.Item[0]);
            if (null != ItemData)
            {
                m_Pic1.atlas = GData.dataLoadManager.LoadAtlas(ItemData.pAtlas);

                m_Pic1.spriteName = ItemData.pSprite;
            }
        }
        if (MonthData.Equip.Length >= 1 && MonthData.EquipRank.Length >= 1)
        {
            _EQUIPDATA_ EquipData = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(MonthData.Equip[0]);
            if (null != EquipData)
            {
                m_Pic1.atlas = GData.dataLoadManager.LoadAtlas(EquipData.pAtlas);

                m_Pic1.spriteName = EquipData.pSprite;
            }
        }

        // A month day counts as claimed when the count under award key 101 is at least the day
        // number, e.g. a count of 7 marks days 1 to 7; unlike SetKeepLoginData, the mark is also
        // turned off here.
        if (GData.PlayerParams.GetAwardCount(101) >= (AwardID % 100))
        {
            m_OK.gameObject.SetActive(true);
        }
        else
        {
            m_OK.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 设置选中
    /// </summary>
    /// <param name="bShow"></param>
    public void ShowSelect(bool bShow)
    {
        // All four selection sprites are toggled together.
        m_Select1.gameObject.SetActive(bShow);
        m_Select2.gameObject.SetActive(bShow);
        m_Select3.gameObject.SetActive(bShow);
        m_Select4.gameObject.SetActive(bShow);
    }

    /// <summary>
    /// 点击事件
    /// </summary>
    public void ClickEvent()
    {
        if (null != m_ClickFunc)
        {
            m_ClickFunc(m_AwardID);
        }

        // This only turns this cell's highlight on; nothing here clears the highlight on other
        // cells.
        ShowSelect(true);
    }

    /// <summary>
    /// 显示领取效果
    /// </summary>
    public void ShowEffectForKeep(M2C_SaveAward data, Coroutine showSD)
    {
        // The coroutine runs on this component, so it stops if this object is disabled or
        // destroyed.
        StartCoroutine(ShowOKEffectForKeep(data, showSD));
    }

    public void ShowEffectForMonth()
    {
        StartCoroutine(ShowOKEffectForMonth());
    }

    IEnumerator ShowOKEffectForMonth()
    {
        // The mark shrinks from 10 by 1 every 0.03 s, reaching exactly 1 after 9 steps (about 0.27
        // s), then waits 0.1 s before the callback.
        m_OK.transform.localScale = new Vector3(10f, 10f, 1f);
        while (m_OK.transform.localScale.x > 1f)
        {
            m_OK.transform.localScale -= new Vector3(1, 1, 0);
            yield return new WaitForSeconds(0.03f);
        }

        yield return new WaitForSeconds(0.1f);

        if (null != m_ShowMonthEffectFunc)
        {
            m_ShowMonthEffectFunc(m_AwardID);
        }
    }

    IEnumerator ShowOKEffectForKeep(M2C_SaveAward recvparam, Coroutine showSD)
    {
        // Yielding the passed Coroutine waits until it finishes before the animation starts; a
        // null value waits one frame.
        yield return showSD;

        m_OK.transform.localScale = new Vector3(10f, 10f, 1f);
        while (m_OK.transform.localScale.x > 1f)
        {
            m_OK.transform.localScale -= new Vector3(1, 1, 0);
            yield return new WaitForSeconds(0.03f);
        }

        yield return new WaitForSeconds(0.1f);

        if (null != m_ShowKeepEffectFunc)
        {
            m_ShowKeepEffectFunc(recvparam);
        }
    }
}
