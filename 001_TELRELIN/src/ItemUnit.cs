/*
 * Clickable item slot. Create gets the prefab from LoadUI, hides it and parents it. SetData stores
 * the item and callback, fills the icon, and shows the unit only once the item's atlas loads. A
 * click passes the unit to the stored callback, and the select methods turn a numbered badge on or
 * off.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System;
using TELRELIN.GameData;

public class ItemUnit : MonoBehaviour 
{
    public UISprite m_ItemPic;

    public UILabel m_Num;

    public UILabel m_SelectLabel;

    public UISprite m_SelectPic;

    public UISprite m_BeSelectFramePic;

    /// <summary>
    /// 道具单元数据
    /// </summary>
    public DB_ITEM_DATA m_DBItem { get; private set; }

    /// <summary>
    /// 点击响应
    /// </summary>
    public Action<ItemUnit> m_ClickAction;

    public bool m_bSelect { get; private set; }

    public UISprite m_NewSprite;

    void Start()
    {
        UIEventListener.Get(gameObject).onClick = this.ItemClick;
    }
    public static ItemUnit Create(Transform tParent)
    {
        // Prefab
        ItemUnit itemUnit = GData.dataLoadManager.LoadUI<ItemUnit>("THSGUIEx/Common/ItemUnit");

        itemUnit.gameObject.SetActive(false);

        itemUnit.transform.parent = tParent;

        return itemUnit; 
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="DBitem">道具数据</param>
    /// <param name="Click">点击回调</param>
    /// <param name="showNum">是否显示数量</param>
    public void SetData(DB_ITEM_DATA DBitem, Action<ItemUnit> Click = null, bool showNum = false)
    {
        // If the data or its item config is null, the unit is left untouched and keeps any earlier
        // item and callback.
        if (DBitem == null || DBitem.ItemData == null)
            return;

        this.m_DBItem = DBitem;
        this.m_ClickAction = Click;

        UIAtlas atlas = GData.dataLoadManager.LoadAtlas(this.m_DBItem.ItemData.pAtlas);
        // If the atlas fails to load, m_DBItem and the callback are already replaced but the unit
        // is not activated.
        if (atlas != null)
        {
            m_ItemPic.atlas = atlas;
            m_ItemPic.spriteName = m_DBItem.ItemData.pSprite;
            // Resetting here clears a badge left from earlier data when a unit is reused.
            this.SetMutiCancelSelect();
            this.gameObject.SetActive(true);
        }

        // Without showNum the count label keeps whatever active state it already has.
        if (showNum)
        {
            m_Num.gameObject.SetActive(true);
            m_Num.text = m_DBItem.Num.ToString();
        }
    }

    public void ShowNew()
    {
        m_NewSprite.SetActive(true);
    }

    private void ItemClick(GameObject obj)
    {
        if (this.m_ClickAction != null)
        {
            m_ClickAction(this);
        }
    }

    /// <summary>
    /// 设置选择标示
    /// </summary>
    public void SetMutiSelect(int index)
    {
        this.m_bSelect = true;

        // The badge shows index + 1, so index 0 displays "1". The label and picture change only
        // when the text differs, while m_bSelect is set every time.
        if (m_SelectLabel.text != (index + 1).ToString())
        {
            m_SelectLabel.text = (index + 1).ToString();
            m_SelectPic.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 取消选择
    /// </summary>
    public void SetMutiCancelSelect()
    {
        m_bSelect = false;
        m_SelectLabel.text = string.Empty;
        m_SelectPic.gameObject.SetActive(false);
    }
}
