/*
 * Builds a price label in the town window that pairs a coin icon with an amount.
 */
using UnityEngine;
using TELRELIN.GameData;

public class PriceTag : MonoBehaviour
{
    public UISprite m_CoinIconSprite;
    public UILabel m_PriceLabel;

    public static PriceTag Create(Transform parentTransform)
    {
        var cPriceTag = GData.dataLoadManager.LoadUI<PriceTag>("THSGUIEx/TownWnd/PriceTag");
        cPriceTag.transform.SetParent(parentTransform);
        cPriceTag.transform.localPosition = new Vector3(0, 0, 0);
        return cPriceTag;
    }

    public void SetData(byte bCoinType, int nPrice)
    {
        // Attribute, gold and honor types each pick their own icon. Any other type leaves the
        // previous icon in place.
        switch ((enum_COIN_TYPE)bCoinType)
        {
            case enum_COIN_TYPE.COIN_TYPE_ATTR:
                m_CoinIconSprite.spriteName = "point";
                break;
            case enum_COIN_TYPE.COIN_TYPE_GOLD:
                m_CoinIconSprite.spriteName = "money";
                break;
            case enum_COIN_TYPE.COIN_TYPE_HONOR:
                m_CoinIconSprite.spriteName = "reputation";
                break;
        }

        // Prefixes the price with "$", so 250 becomes "$250".
        m_PriceLabel.text = "$" + nPrice;
    }
}
