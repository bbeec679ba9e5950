/*
 * Shows one icon cell for a hero, monster, item or equipment, taking the first non-null argument
 * in that order, and records the atlas path and display name in m_AtlasPath and m_PicName. A click
 * forwards this cell to m_ClickFunc, and SelectItem toggles the four selection frames together.
 */
using UnityEngine;
using static GData;
using TELRELIN.GameData;

/// <summary>
/// 地图上显示Obj
/// </summary>
public class MapShowObj : MonoBehaviour
{
    #region MapShowObj control

    public GameObject m_ItemObj;
    public GameObject m_HeroObj;
    public UISprite m_Frame;                                 // 道具箱
    public UISprite m_ItemPic;                               // 道具
    public UISprite m_HeroPic;                               // 英雄
    public UISprite m_HeroProfessionPic;                     // 英雄职阶
    public GameObject m_Select1;                             // 选择框1
    public GameObject m_Select2;                             // 选择框2
    public GameObject m_Select3;                             // 选择框3
    public GameObject m_Select4;                             // 选择框4

    [HideInInspector]
    public string m_AtlasPath = string.Empty;                // 资源路径
    [HideInInspector]
    public string m_PicName = string.Empty;                  // 资源名
    [HideInInspector]
    public Click m_ClickFunc;                       // 点击后的回调函数

    #endregion

    #region Variable

    public delegate void Click(MapShowObj NowSelect);

    #endregion

    /// <summary>
    /// If all arguments are null, the method returns with nothing changed, so the cell keeps
    /// whatever it showed before.
    /// </summary>
    public void SetMapShowObj(_HERODATA_ heroData = null, _MONSTERDATA_ monsterData = null, _ITEMDATA_ itemData = null, _EQUIPDATA_ equipData = null)
    {
        if (heroData != null)                                       // 英雄头像
        {
            m_ItemObj.SetActive(false);
            m_HeroObj.SetActive(true);

            m_HeroPic.atlas = dataLoadManager.LoadHeroAtlas("Data/ICON/merc1/merc1", gameObject);
            m_HeroPic.spriteName = heroData.pSprite.ToString();
            m_HeroProfessionPic.spriteName = heroData.eProfessionType.ToString();

            m_AtlasPath = "Data/ICON/merc1/merc1";
            m_PicName = heroData.pName;
        }
        else if (monsterData != null)                               // 怪物头像
        {
            m_ItemObj.SetActive(false);
            m_HeroObj.SetActive(true);

            m_HeroPic.atlas = dataLoadManager.LoadHeroAtlas("Data/ICON/merc1/merc1", gameObject);
            m_HeroPic.spriteName = monsterData.pSprite.ToString();
            // Monster cells have no profession, so that sprite is hidden.
            m_HeroProfessionPic.gameObject.SetActive(false);

            m_AtlasPath = "Data/ICON/merc1/merc1";
            m_PicName = monsterData.pName;
        }
        else if (itemData != null)                                  // 道具图标
        {
            m_ItemObj.SetActive(true);
            m_HeroObj.SetActive(false);

            // Items get a frame sprite from the map UI atlas; the equipment branch leaves m_Frame
            // untouched.
            m_Frame.atlas = dataLoadManager.LoadAtlas("Atlas/MapWndUI02/MapWndUI02");
            m_Frame.spriteName = "038";

            m_ItemPic.atlas = dataLoadManager.LoadAtlas(itemData.pAtlas);
            m_ItemPic.spriteName = itemData.pSprite;

            m_AtlasPath = itemData.pAtlas;
            m_PicName = itemData.pName;
        }
        else if (equipData != null)                                 // 装备图标
        {
            m_ItemObj.SetActive(true);
            m_HeroObj.SetActive(false);

            m_ItemPic.atlas = dataLoadManager.LoadAtlas(equipData.pAtlas);
            m_ItemPic.spriteName = equipData.pSprite;

            m_AtlasPath = equipData.pAtlas;
            m_PicName = equipData.pName;
        }
        else
        {
            return;
        }
    }
    
    /// <summary>
    /// Does nothing when no callback is assigned.
    /// </summary>
    private void OnClick()
    {
        if (m_ClickFunc != null)
        {
            m_ClickFunc(this);
        }
    }

    /// <summary>
    /// All four frames share one state, so they can only be shown or hidden together.
    /// </summary>
    public void SelectItem(bool bSelect)
    {
        m_Select1.SetActive(bSelect);
        m_Select2.SetActive(bSelect);
        m_Select3.SetActive(bSelect);
        m_Select4.SetActive(bSelect);
    }
}
