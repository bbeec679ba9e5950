/*
 * Holds one reward's data and switches between a closed-box view and an opened view. SetBoxData
 * must run first: it stores the data and resets the view to closed with an empty name. ShowData
 * later swaps the closed box for the reward's sprite and name.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// A closed treasure box on the battle report holding one reward (a hero, an item or an
/// equipment); ShowData opens it and shows the reward's picture and name.
/// </summary>
public class Box : MonoBehaviour
{
    public GameObject m_CloseBox;
    public UISprite m_Pic;
    public UILabel m_NameLabel;

    DB_HERO_DATA m_HeroData;
    DB_ITEM_DATA m_ItemData;
    DB_EQUIP_DATA m_EquipData;

    /// <summary>
    /// Any of the three may be null. ShowData uses the first non-null one in hero, item, equipment
    /// order, so if several are set only the hero, or else the item, is shown.
    /// </summary>
    public void SetBoxData(DB_HERO_DATA heroData, DB_ITEM_DATA itemData, DB_EQUIP_DATA equipData)
    {
        m_HeroData = heroData;
        m_ItemData = itemData;
        m_EquipData = equipData;
        m_CloseBox.SetActive(true);
        m_Pic.gameObject.SetActive(false);
        m_NameLabel.text = string.Empty;
    }

    public void ShowData()
    {
        m_CloseBox.SetActive(false);
        m_Pic.gameObject.SetActive(true);
        if (m_HeroData != null)
        {
            // Heroes take their sprite from one fixed hero atlas path, while items and equipment
            // load the atlas named in their own pAtlas.
            m_Pic.atlas = GData.dataLoadManager.LoadHeroAtlas("Data/ICON/merc1/merc1", gameObject);
            m_Pic.spriteName = m_HeroData.HeroData.pSprite;
            m_NameLabel.text = m_HeroData.HeroData.pName;
        }
        else if (m_ItemData != null)
        {
            m_Pic.atlas = GData.dataLoadManager.LoadAtlas(m_ItemData.ItemData.pAtlas);
            m_Pic.spriteName = m_ItemData.ItemData.pSprite;
            m_NameLabel.text = m_ItemData.ItemData.pName;
        }
        else if (m_EquipData != null)
        {
            m_Pic.atlas = GData.dataLoadManager.LoadAtlas(m_EquipData.EquipData.pAtlas);
            m_Pic.spriteName = m_EquipData.EquipData.pSprite;
            m_NameLabel.text = m_EquipData.EquipData.pName;
        }
    }
}
