/*
 * Shows a friend's hero portrait on an NGUI card and passes clicks on with the friend's ID.
 * SetData looks up the hero's config and does nothing if none exists; otherwise it loads a fixed
 * icon atlas and uses the config's pSprite as the sprite name. m_FriendID and m_ClickFunc must be
 * set from outside.
 */
using UnityEngine;

public class FriendNameCard : MonoBehaviour {
    /// <summary>
    /// 角色图片
    /// </summary>
    public UISprite m_HeroPic;

    public UILabel m_Level;

    public UILabel m_HeroName;

    [HideInInspector]
    public Click m_ClickFunc;

    public string m_FriendID = string.Empty;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void SetData(TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA hero)
    {
        TELRELIN.GameData._HERODATA_ HeroConfig = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(hero.heroID);
        if (HeroConfig == null)
        {
            return;
        }

        m_HeroPic.atlas = GData.dataLoadManager.LoadHeroAtlas("Data/ICON/merc1/merc1", this.gameObject);
        m_HeroPic.spriteName = HeroConfig.pSprite.ToString();
    }


    private void OnClick()
    {
        // The callback fires only when a callback is set and m_FriendID is not empty.
        if (m_ClickFunc != null && m_FriendID != string.Empty)
        {
            m_ClickFunc(m_FriendID);
        }
    }

    [HideInInspector]
    public delegate void Click(string pFriendID);
}
