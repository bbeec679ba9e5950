/*
 * Fills one library card for an event book record with up to four hero portraits, a reward item
 * icon and a read button. How the card looks depends on which heroes the player owns and whether
 * the book is already recorded in the player's event book data. SetData must run first: it stores
 * the record in m_ThisXmlData, resets the card, and wires portrait and item taps to the callbacks
 * passed in. Read is bound to the button in Start and later checks the same record against the
 * player's data, then either replays the book's dialog or sends a save request to the server.
 * Portrait and item taps go through the private OnClick overloads, which forward to the stored
 * callbacks only when they are set.
 */
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Linq;
using UnityEngine;

/// <summary>
/// 图鉴单元，用于显示英雄册,故事卷轴
/// </summary>
public class LibraryStoryUnit : MonoBehaviour
{
    /// <summary>
    /// Callback type for portrait taps; it receives the hero ID shown in the tapped slot.
    /// </summary>
    [HideInInspector]
    public delegate void Click(uint HeroID);

    /// <summary>
    /// Replaced on each SetData call with a non-null record; while it is null, portrait taps do
    /// nothing.
    /// </summary>
    [HideInInspector]
    public Click m_ClickFunc;

    /// <summary>
    /// Replaced on each SetData call with a non-null record; while it is null, item taps do
    /// nothing.
    /// </summary>
    [HideInInspector]
    public ItemClick m_ItemClickFunc;

    /// <summary>
    /// Callback type for item taps; it receives the item data looked up for the book's first item,
    /// which is null when no item data matches that ID.
    /// </summary>
    [HideInInspector]
    public delegate void ItemClick(_ITEMDATA_ itemxml);

    /// <summary>
    /// 故事卷轴title
    /// </summary>
    public UILabel m_StoryName;

    /// <summary>
    /// 阅读按钮 点击阅读
    /// </summary>
    public GameObject m_ReadBtn;

    /// <summary>
    /// 阅读按钮背景
    /// </summary>
    public UISprite m_ReadIcon;

    /// <summary>
    /// 新故事Icon
    /// </summary>
    public GameObject m_NewIcon;

    /// <summary>
    /// 按钮文字
    /// </summary>
    public UILabel m_BtnName;

    /// <summary>
    /// 显示英雄1 故事卷轴对象 英雄头像
    /// </summary>
    public UISprite m_Hero1Icon;

    /// <summary>
    /// 显示英雄2 故事卷轴对象 英雄头像
    /// </summary>
    public UISprite m_Hero2Icon;

    /// <summary>
    /// 显示英雄3 故事卷轴对象 英雄头像
    /// </summary>
    public UISprite m_Hero3Icon;

    /// <summary>
    /// 显示英雄4 故事卷轴对象 英雄头像
    /// </summary>
    public UISprite m_Hero4Icon;

    /// <summary>
    /// 显示英雄1 故事卷轴对象 英雄头像 底框
    /// </summary>
    public UISprite m_Hero1Frame;

    public UISprite m_Hero2Frame;

    public UISprite m_Hero3Frame;

    public UISprite m_Hero4Frame;

    /// <summary>
    /// 英雄1 对象 故事卷轴对象
    /// </summary>
    public GameObject m_Hero1obj;

    public GameObject m_Hero2obj;

    public GameObject m_Hero3obj;

    public GameObject m_Hero4obj;

    public UISprite m_ItemIcon;

    /// <summary>
    /// Record from the last SetData call with a non-null argument; Read does nothing while it is
    /// null.
    /// </summary>
    private _EVENTBOOK_ m_ThisXmlData;

    // Use this for initialization
    private void Start()
    {
        // Assigning onClick replaces any earlier handler, so the button always runs Read against
        // whatever record is stored when it is tapped.
        UIEventListener.Get(m_ReadBtn).onClick = Read;
    }

    /// <summary>
    /// Rebuilds the whole card from EventBookXml. A null record returns at once and leaves the
    /// previous display, callbacks and stored record as they were.
    /// </summary>
    public void SetData(_EVENTBOOK_ EventBookXml, Click click, ItemClick itemclick)
    {
        if (EventBookXml == null)
        {
            return;
        }

        // The record is stored before anything else so Read sees it. All four hero slots are then
        // hidden, and only slots with a nonzero ID are shown again, so a reused card never keeps a
        // slot from an earlier record.
        m_ThisXmlData = EventBookXml;

        m_StoryName.text = EventBookXml.pTitle;

        //隐藏所有的集换对象
        m_Hero1obj.SetActive(false);
        m_Hero2obj.SetActive(false);
        m_Hero3obj.SetActive(false);
        m_Hero4obj.SetActive(false);

        m_ClickFunc = click;

        m_ItemClickFunc = itemclick;

        // Position i maps to slot i+1, so only the first four entries can be displayed. Example:
        // uHeroS {101, 0, 205, 0} shows slots 1 and 3 and leaves 2 and 4 hidden.
        for (int i = 0; i < EventBookXml.uHeroS.Length; i++)
        {
            if (EventBookXml.uHeroS[i] == 0)
            {
                continue;
            }
            // Null when the player does not own this hero, which picks a gray portrait instead of
            // a colored one with a rank frame.
            DB_HERO_DATA temp = GData.PlayerParams.m_Heros.Values.ToList().Find((DB_HERO_DATA r) => r.heroID == EventBookXml.uHeroS[i]);

            if (i == 0)
            {
                // The hero ID doubles as the portrait sprite name, and it is parsed back from that
                // name for the tap handler below.
                m_Hero1Icon.spriteName = EventBookXml.uHeroS[i].ToString();
                if (temp != null)
                {
                    // The frame sprite follows the owned hero's rank.
                    m_Hero1Frame.spriteName = GData.PlayerParams.GetHeroRankSprite(temp.rank);
                    m_Hero1Icon.Gray = false;
                }
                else
                {
                    m_Hero1Icon.Gray = true;
                }
                m_Hero1obj.SetActive(true);
                // xid is declared inside this block, so each portrait's handler captures its own
                // ID rather than a shared value.
                uint xid = 0;
                if (uint.TryParse(m_Hero1Icon.spriteName, out xid))
                {
                    UIEventListener.Get(m_Hero1Icon.gameObject).onClick = delegate (GameObject go) { OnClick(xid); };
                }
            }
            if (i == 1)
            {
                m_Hero2Icon.spriteName = EventBookXml.uHeroS[i].ToString();
                if (temp != null)
                {
                    m_Hero2Frame.spriteName = GData.PlayerParams.GetHeroRankSprite(temp.rank);
                    m_Hero2Icon.Gray = false;
                }
                else
                {
                    m_Hero2Icon.Gray = true;
                }
                m_Hero2obj.SetActive(true);
                uint xid = 0;
                if (uint.TryParse(m_Hero2Icon.spriteName, out xid))
                {
                    UIEventListener.Get(m_Hero2Icon.gameObject).onClick = delegate (GameObject go) { OnClick(xid); };
                }
            }
            if (i == 2)
            {
                m_Hero3Icon.spriteName = EventBookXml.uHeroS[i].ToString();
                if (temp != null)
                {
                    m_Hero3Frame.spriteName = GData.PlayerParams.GetHeroRankSprite(temp.rank);
                    m_Hero3Icon.Gray = false;
                }
                else
                {
                    m_Hero3Icon.Gray = true;
                }
                m_Hero3obj.SetActive(true);
                uint xid = 0;
                if (uint.TryParse(m_Hero3Icon.spriteName, out xid))
                {
                    UIEventListener.Get(m_Hero3Icon.gameObject).onClick = delegate (GameObject go) { OnClick(xid); };
                }
            }
            if (i == 3)
            {
                m_Hero4Icon.spriteName = EventBookXml.uHeroS[i].ToString();
                if (temp != null)
                {
                    m_Hero4Frame.spriteName = GData.PlayerParams.GetHeroRankSprite(temp.rank);
                    m_Hero4Icon.Gray = false;
                }
                else
                {
                    m_Hero4Icon.Gray = true;
                }
                m_Hero4obj.SetActive(true);
                uint xid = 0;
                if (uint.TryParse(m_Hero4Icon.spriteName, out xid))
                {
                    UIEventListener.Get(m_Hero4Icon.gameObject).onClick = delegate (GameObject go) { OnClick(xid); };
                }
            }
        }
        //宝箱显示
        for (int i = 0; i < EventBookXml.uItems.Length; i++)
        {
            // Only the first entry of uItems is displayed; any later entries are skipped.
            if (i == 0)
            {
                _ITEMDATA_ itemXml = _ITEMDATA_.GetData(EventBookXml.uItems[i]);
                if (itemXml != null)
                {
                    // The atlas is swapped only when item data exists; the sprite name is set from
                    // the raw item ID either way.
                    m_ItemIcon.atlas = GData.dataLoadManager.LoadAtlas(itemXml.pAtlas);
                }
                m_ItemIcon.spriteName = EventBookXml.uItems[i].ToString();
                // The item icon turns gray once the book is recorded in the player's event book
                // data, which is the same test that switches the button text below.
                if (GData.PlayerParams.m_EventBookDataS.Values.ToList().Exists(r => r.uXID == EventBookXml.id))
                {
                    m_ItemIcon.Gray = true;
                }
                else
                {
                    m_ItemIcon.Gray = false;
                }

                // Passes itemXml as it was looked up, null included.
                UIEventListener.Get(m_ItemIcon.gameObject).onClick = delegate (GameObject go) { OnClick(itemXml); };
            }
        }
        //判断阅读是否可以
        m_BtnName.text = _STRINGDATA_.GetString(4501);
        if (GData.PlayerParams.m_EventBookDataS.Values.ToList().Exists(r => r.uXID == EventBookXml.id))
        {
            m_BtnName.text = _STRINGDATA_.GetString(4502);
        }

        //如果是新故事显示Icon
        m_NewIcon.SetActive(false);

        // The button starts gray. The loop below returns early when any nonzero hero is not owned,
        // which leaves the button gray and the new icon hidden.
        m_ReadIcon.spriteName = "button_gray";

        //遍历出故事所有的英雄判断是否所有英雄都解锁
        foreach (uint heroID in m_ThisXmlData.uHeroS)
        {
            if (heroID == 0)
            {
                continue;
            }

            if (GData.PlayerParams.m_Heros.Values.ToList().Exists(r => r.heroID == heroID))
            {
                continue;
            }
            else
            {
                return;
            }
        }
        // Reached only when every nonzero hero is owned, or when there are none. The button shows
        // the read sprite, and the new icon appears only if the book is not yet recorded.
        m_ReadIcon.spriteName = "story_read";
        if (GData.PlayerParams.m_EventBookDataS.Values.ToList().Exists(r => r.uXID == EventBookXml.id))
        {
            m_NewIcon.SetActive(false);
        }
        else
        {
            m_NewIcon.SetActive(true);
        }
    }

    /// <summary>
    /// A recorded book replays its dialog (uEvnetTalk) and stops. Otherwise Read runs the same
    /// ownership check as SetData and posts C2M_SaveEventBook with the book's id only if every
    /// nonzero hero is owned. The card's display is not touched here; it changes only on a later
    /// SetData call.
    /// </summary>
    public void Read(GameObject go)
    {
        if (m_ThisXmlData == null)
        {
            return;
        }
        //如果领取则播放对话
        if (GData.PlayerParams.m_EventBookDataS.Values.ToList().Exists(r => r.uXID == m_ThisXmlData.id))
        {
            DialogWnd.Create(m_ThisXmlData.uEvnetTalk, null);
            return;
        }

        //遍历出故事所有的英雄判断是否所有英雄都解锁
        foreach (uint heroID in m_ThisXmlData.uHeroS)
        {
            if (heroID == 0)
            {
                continue;
            }

            if (GData.PlayerParams.m_Heros.Values.ToList().Exists(r => r.heroID == heroID))
            {
                continue;
            }
            else
            {
                return;
            }
        }

        //发送阅读事件剧本协议
        C2M_SaveEventBook data = new C2M_SaveEventBook();
        data.uEventBookID = m_ThisXmlData.id;
        MainScreenControll.g_Instance.PostPacket(data);
    }

    /// <summary>
    /// Forwards a portrait's hero ID to m_ClickFunc when one is set.
    /// </summary>
    private void OnClick(uint data)
    {
        if (m_ClickFunc != null)
        {
            m_ClickFunc(data);
        }
    }

    /// <summary>
    /// Forwards the item data to m_ItemClickFunc when one is set.
    /// </summary>
    private void OnClick(_ITEMDATA_ data)
    {
        if (m_ItemClickFunc != null)
        {
            m_ItemClickFunc(data);
        }
    }
}
