using System;
using UnityEngine;

/// <summary>
/// 商店分頁: one tab of the shop's draw pools. ShopWnd resets every tab to its plain look and
/// calls OnSelect on the tapped one.
/// </summary>
public class ShopPageObj : MonoBehaviour
{
    public UISprite m_PageSpriteBG;
    public UISprite m_PageIcon;
    public UILabel m_PageLabel;

    [HideInInspector]
    public ShopWnd.Shoptype m_ShopType;

    public event Action<ShopPageObj> OnClick;

    void Awake()
    {
        UIEventListener.Get(gameObject).onClick = x => TutorialClickShopPageObj();
    }

    /// <summary>
    /// The index names the tab, so the page grid keeps the tabs in building order.
    /// </summary>
    public void SetData(string pageName, int index, string iconName)
    {
        gameObject.name = "ShopPage_" + index;
        m_PageLabel.text = pageName;
        m_PageIcon.spriteName = iconName;
        transform.localPosition = new Vector3(0f, transform.localPosition.y, 0f);
    }

    public void OnSelect()
    {
        m_PageSpriteBG.spriteName = "0251";
        transform.localPosition = new Vector3(20f, transform.localPosition.y, 0f);
        m_PageLabel.color = Color.yellow;
    }

    public void TutorialClickShopPageObj()
    {
        if (OnClick != null)
        {
            OnClick(this);
        }
    }
}
