/*
 * Shows one equipment entry as three icons for ranks 3, 4 and 5, all using the same atlas and
 * sprite taken from the equipment data. SetData grays all three icons, then colors each icon whose
 * rank appears in the player's collected ranks for that equipment ID. Tapping an icon builds an
 * equipment value for that rank with WholeHero.CreateEquip and hands it to the click callback
 * through OnClick, which does nothing when no callback is set.
 */
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

/// <summary>
/// 图鉴单元，用于显示武器
/// </summary>
public class LibraryWeaponUnit : MonoBehaviour
{
    [HideInInspector]
    public delegate void Click(DB_EQUIP_DATA DBEquipData);

    /// <summary>
    /// Replaced on every SetData call with a non-null argument.
    /// </summary>
    [HideInInspector]
    public Click m_ClickFunc;

    /// <summary>
    /// 武器1 初级
    /// </summary>
    public UISprite m_Weapon1Icon;

    /// <summary>
    /// 武器2 高级
    /// </summary>
    public UISprite m_Weapon2Icon;

    /// <summary>
    /// 武器3  封神
    /// </summary>
    public UISprite m_Weapon3Icon;

    /// <summary>
    /// 武器1 对象  初级
    /// </summary>
    public GameObject m_Weapon1obj;

    /// <summary>
    /// 武器2 对象 高级
    /// </summary>
    public GameObject m_Weapon2obj;

    /// <summary>
    /// 武器3 对象 封神
    /// </summary>
    public GameObject m_Weapon3obj;

    private void Start()
    {
    }

    /// <summary>
    /// A null equipData returns without changing anything. The collection record is read from
    /// m_CollectEquipDataS by equipData.id before any icon is changed.
    /// </summary>
    public void SetData(_EQUIPDATA_ equipData, Click click)
    {
        if (equipData == null)
        {
            return;
        }
        DB_COLLECT_EQUIP_DATA temp = GData.PlayerParams.m_CollectEquipDataS[equipData.id];
        m_Weapon1Icon.Gray = true;

        m_Weapon2Icon.Gray = true;

        m_Weapon3Icon.Gray = true;

        m_ClickFunc = click;

        m_Weapon1Icon.atlas = GData.dataLoadManager.LoadAtlas(equipData.pAtlas, false);
        m_Weapon1Icon.spriteName = equipData.pSprite;
        uint xid1 = 0;
        // The sprite name is parsed back to a numeric ID. If it is not numeric, no tap handler is
        // set for this icon, and any handler bound earlier stays in place.
        if (uint.TryParse(m_Weapon1Icon.spriteName, out xid1))
        {
            // The first icon passes rank 3; the second and third pass 4 and 5. Each handler
            // captures its own xid variable.
            UIEventListener.Get(m_Weapon1Icon.gameObject).onClick = delegate (GameObject go) { OnClick(TELRELIN.CommonFunction.WholeHero.CreateEquip(xid1, 3, 0)); };
        }

        m_Weapon2Icon.atlas = GData.dataLoadManager.LoadAtlas(equipData.pAtlas, false);
        m_Weapon2Icon.spriteName = equipData.pSprite;
        uint xid2 = 0;
        if (uint.TryParse(m_Weapon2Icon.spriteName, out xid2))
        {
            UIEventListener.Get(m_Weapon2Icon.gameObject).onClick = delegate (GameObject go) { OnClick(TELRELIN.CommonFunction.WholeHero.CreateEquip(xid2, 4, 0)); };
        }

        m_Weapon3Icon.atlas = GData.dataLoadManager.LoadAtlas(equipData.pAtlas, false);
        m_Weapon3Icon.spriteName = equipData.pSprite;
        uint xid3 = 0;
        if (uint.TryParse(m_Weapon3Icon.spriteName, out xid3))
        {
            UIEventListener.Get(m_Weapon3Icon.gameObject).onClick = delegate (GameObject go) { OnClick(TELRELIN.CommonFunction.WholeHero.CreateEquip(xid3, 5, 0)); };
        }

        // Example: cHaveRankS {3, 5} colors icons 1 and 3 and leaves icon 2 gray; values other
        // than 3, 4 or 5 change nothing.
        foreach (byte r in temp.cHaveRankS)
        {
            if (r == 3)
            {
                m_Weapon1Icon.Gray = false;
            }
            else if (r == 4)
            {
                m_Weapon2Icon.Gray = false;
            }
            else if (r == 5)
            {
                m_Weapon3Icon.Gray = false;
            }
        }
    }

    /// <summary>
    /// Forwards the built equipment value to m_ClickFunc when one is set.
    /// </summary>
    private void OnClick(DB_EQUIP_DATA data)
    {
        if (m_ClickFunc != null)
        {
            m_ClickFunc(data);
        }
    }
}
