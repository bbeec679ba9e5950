/*
 * Shows a small walking hero in the hostel with a status bubble that reflects whether the hero's
 * feeling can still be raised today. Clicking the hero passes it to a caller-supplied callback
 * and, when a raise is still allowed, asks the server to add feeling. SetData must run first,
 * because it stores the hero, builds the SD model that the walk animation and value popups use,
 * and then sets the status. Later hero updates from the server only refresh the status.
 */
using System;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

public class HostelHeroSD : MonoBehaviour
{
    public UISprite m_HeroStatusPic;
    public UISprite m_HeroStatusPicBg;

    public Transform m_HeroSDTrans;

    public SDWalk m_SDMoveAni;

    public DB_HERO_DATA m_DBhero { get; private set; }

    private HeroEquipAttach m_SmallHeroEquipAttach;
    private Action<HostelHeroSD> m_Click;

    public static HostelHeroSD Create(Transform parent)
    {
        var cHostelHeroSD = GData.dataLoadManager.LoadUI<HostelHeroSD>("THSGUIEx/TownWnd/HostelHeroSD");
        cHostelHeroSD.transform.parent = parent;
        cHostelHeroSD.transform.transform.localPosition = Vector3.zero;
        return cHostelHeroSD;
    }

    private void Start()
    {
        // Clicks are wired in Start, so a click before SetData finds no hero or callback stored.
        UIEventListener.Get(gameObject).onClick = x => ObjClick();
    }
    public void SetData(DB_HERO_DATA DBHero, Action<HostelHeroSD> aClick)
    {
        // A null hero returns early, so the previous hero, model and callback stay in place.
        if (DBHero == null)
            return;

        gameObject.SetActive(true);
        m_DBhero = DBHero;
        m_Click = aClick;

        // Destroys the previous SD model before building a new one, so calling SetData again never
        // stacks models under m_HeroSDTrans.
        if (m_SmallHeroEquipAttach != null)
        {
            DestroyImmediate(m_SmallHeroEquipAttach.gameObject);
            m_SmallHeroEquipAttach = null;
        }
        m_SmallHeroEquipAttach = HeroEquipAttach.CreateSD();

        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);

        GameMainObject.InitTransform(
            m_HeroSDTrans.transform, 
            m_SmallHeroEquipAttach.transform, 
            Vector3.zero);

        m_SmallHeroEquipAttach.AddHeroSDObj(m_DBhero.heroID, 0, 0, 0);
        m_SDMoveAni.SetData(m_SmallHeroEquipAttach);

        SetStatus();
    }

    private void SetStatus()
    {
        if (m_DBhero == null)
        {
            m_HeroStatusPicBg.spriteName = string.Empty;
            m_HeroStatusPic.spriteName = string.Empty;
            return;
        }

        // Clears the bubble and starts walking when feeling was already raised on the current
        // server date or is at the configured maximum. For example, with a maximum of 100 and
        // nFeeling at 100, no bubble appears. Otherwise the speech bubble with the feeling icon is
        // shown.
        if (DateTime.Equals(m_DBhero.feeling_time.Date, GData.ServerTime.Date) 
            || m_DBhero.nFeeling >= _GAMEDATA_<uint, _GAMEVAL_>.GetData((uint) enum_GAMEVAL_TYPE.enum_GAMEVAL_CHAR_FEELING_MAX).Val1)
        {
            m_HeroStatusPicBg.spriteName = string.Empty;
            m_HeroStatusPic.spriteName = string.Empty;
            m_SDMoveAni.StartAni();
        }
        else
        {
            m_HeroStatusPicBg.spriteName = "speak";
            m_HeroStatusPic.spriteName = "feelicon_2";
        }
    }

    private void ObjClick()
    {
        if (m_Click != null)
            m_Click.Invoke(this);

        // Uses the same test as the bubble in SetStatus, so a request is posted only while the
        // bubble is shown. The callback runs first in every case.
        if (!DateTime.Equals(m_DBhero.feeling_time.Date, GData.ServerTime.Date)
            && m_DBhero.nFeeling < _GAMEDATA_<uint, _GAMEVAL_>.GetData((uint)enum_GAMEVAL_TYPE.enum_GAMEVAL_CHAR_FEELING_MAX).Val1)
        {
            var packet = new C2M_HeroAddFeel();
            packet.bAddFeelType = 1;
            packet.lHeroUID = m_DBhero.lUniqueID;
            MainScreenControll.g_Instance.PostPacket(packet);
        }
    }

    /// <summary>
    /// Replaces the stored hero and refreshes the bubble without rebuilding the SD model.
    /// </summary>
    public void PrickHeroUpdate(DB_HERO_DATA updateHero)
    {
        m_DBhero = updateHero;
        SetStatus();
    }

    public void ShowAddValue(int nValue)
    {
        var SDAddValue = UnityEngine.Object.Instantiate(GData.dataLoadManager.LoadObject("THSGUIEx/TownWnd/AddValue")) as GameObject;
        SDAddValue.transform.SetParent(Hostel.g_Instance.transform);
        SDAddValue.transform.localPosition = m_SmallHeroEquipAttach.transform.position;
        SDAddValue.GetComponent<UILabel>().text = nValue.ToString();
        // The popup is parented to the hostel window and removes itself after 2 seconds.
        UnityEngine.Object.Destroy(SDAddValue.gameObject, 2.0f);
    }
}
