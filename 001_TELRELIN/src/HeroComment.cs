/*
 * Hero detail screen, kept as one shared instance under the main panel. SetData fills in the
 * portrait, name, description and the equipped model, then slides three frames into place before
 * showing the comment and the leader button. Clicking the model cycles its animation state. The
 * leader button asks for confirmation before posting a chat-picture change to the server. Create
 * hides one main-screen object and the play info window is hidden in SetData; OnBackBtn restores
 * both, reactivates the previous window and destroys this screen.
 */
using System;
using UnityEngine;
using System.Collections;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Collections.Generic;
using WndMsgPacket;
using WndMsgID;
using TELRELIN.Network.Protocols.GameClient.GameServer.Common;

public class HeroComment : BaseWnd
{
    /// <summary>
    /// Shared instance. OnBackBtn destroys the object without clearing this field, but Unity's
    /// equality then treats the field as null, so Create loads a fresh screen.
    /// </summary>
    public static HeroComment g_Instance = null;

    //Cache
    public GameObject m_LastWnd;
    public UISprite m_Image;
    public Transform m_SDIcon;
    public UILabel m_HeroName;
    public UILabel m_HeroComment;
    public GameObject m_HeroLeaderBtn;
    public GameObject m_Frame1;
    public GameObject m_Frame2;
    public GameObject m_Frame3;
    public GameObject m_Comment;



    [HideInInspector]
    public HeroEquipAttach m_HeroEquipAttachObj;
    int m_StateIndex = 0;

    // Create
    public static HeroComment Create()
    {
        if (HeroComment.g_Instance != null)
        {
            return HeroComment.g_Instance;
        }
        HeroComment.g_Instance = GData.dataLoadManager.LoadUI<HeroComment>("THSGUIEx/HeroWnd/HeroComment");
        HeroComment.g_Instance.transform.parent = GData.m_MainPanel.transform;
        // Keeps x and y and moves the screen to z -1000.
        HeroComment.g_Instance.transform.localPosition = HeroComment.g_Instance.transform.localPosition = new Vector3(HeroComment.g_Instance.transform.localPosition.x, HeroComment.g_Instance.transform.localPosition.y, -1000);
        HeroComment.g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        // This main-screen object stays hidden while the screen is open; OnBackBtn turns it back
        // on.
        MainScreenControll.g_Instance.m_DisAbleObj[8].SetActive(false);      
        HeroComment.g_Instance.Init();
        return HeroComment.g_Instance;
    }

    //Intro
    public void SetData( DB_HERO_DATA dbHero)
    {
        if (dbHero == null)
        {
            return;
        }
        _HERODATA_ data = _GAMEDATA_<uint, _HERODATA_>.GetData(dbHero.heroID);
        if (data == null)
        {
            return;
        }
        m_Comment.SetActive(false);
        m_HeroLeaderBtn.SetActive(false);
        m_StateIndex = 0;
        // Intro Img Set
        string temp = "Data/MERC/face/" + dbHero.heroID.ToString() + "/face";
        m_Image.atlas = GData.dataLoadManager.LoadAtlas(temp);                    

        m_Image.spriteName = "large-1";
        m_Image.MakePixelPerfect();

        // Intro Text Set
        m_HeroName.text = data.pName;
        m_HeroComment.text = data.pComment;

        LoadHeroSD(dbHero);

        // The click handler is replaced on every call, so the button always acts on the latest
        // hero.
        UIEventListener.Get(m_HeroLeaderBtn).onClick = (x) => 
        {
            SendChangeHeroLeader( dbHero);
        };


        if (MainScreenControll.g_Instance != null)
        {
            MainScreenControll.g_Instance.m_PlayInfoWnd.SetActive(false);
        }
        StartCoroutine(ShowDialogEffect());
    }

    /// <summary>
    /// Any previous model is destroyed first. If the hero has no set equipment or the equipment has
    /// no table entry, no new model is created.
    /// </summary>
    private void LoadHeroSD( DB_HERO_DATA dbHero)
    {
        if (m_HeroEquipAttachObj != null)
        {
            Destroy(m_HeroEquipAttachObj.gameObject);
        }

        DB_EQUIP_DATA equipdata = GData.PlayerParams.GetHeroSetEquip(dbHero);
        if ( equipdata == null)
        {
            return;
        }
        _EQUIPDATA_ data = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(equipdata.uEquipID);
        if (data == null)
        {
            return;
        }
        m_HeroEquipAttachObj = HeroEquipAttach.CreateSD();
        m_HeroEquipAttachObj.AddHeroSDObj(dbHero.heroID, data.id, equipdata.cElement, equipdata.lUniqueID);
        m_HeroEquipAttachObj.SetStay();      
        NGUITools.SetLayer(m_HeroEquipAttachObj.gameObject, LayerMask.NameToLayer("Main"));

        // The model is placed under m_SDIcon, 72 units below its origin.
        GameMainObject.InitTransform(m_SDIcon, m_HeroEquipAttachObj.gameObject.transform, new Vector3(0, -72, 0));
    }

    /// <summary>
    /// Steps the state index from 0 up to 4 and wraps 4 back to 0, for example 2 to 3 and 4 to 0.
    /// Each value is cast to HeroState and played on the model; a value that matches no listed case
    /// changes nothing.
    /// </summary>
    public void ClickHeroState()
    {
        if (m_HeroEquipAttachObj == null)
        {
            return;
        }
        if (m_StateIndex == 4)
        {
            m_StateIndex = 0;
        }
        else
        {
            ++m_StateIndex;
        }
        Debug.LogWarning("m_StateIndex:" + m_StateIndex);
        switch ((HeroEquipAttach.HeroState)m_StateIndex)
        {
            case HeroEquipAttach.HeroState.Atk:
                m_HeroEquipAttachObj.SetAtk(1.0f);
                break;
            case HeroEquipAttach.HeroState.Hurt:
                m_HeroEquipAttachObj.SetHurt();
                break;
            case HeroEquipAttach.HeroState.Move:
                m_HeroEquipAttachObj.SetMove();
                break;
            case HeroEquipAttach.HeroState.Cast:
                m_HeroEquipAttachObj.SetCast();
                break;
            case HeroEquipAttach.HeroState.Stay:
                m_HeroEquipAttachObj.SetStay();
                break;
        }
    }

    /// <summary>
    /// Skips a zero hero ID and the hero already used as the chat picture. The packet is posted
    /// only when the user confirms the yes/no dialog.
    /// </summary>
    private void SendChangeHeroLeader(DB_HERO_DATA dbHero)
    {
        if (dbHero == null || dbHero.heroID == 0)
        {
            return;
        }

        if(GData.PlayerParams.m_ChatPicXid == dbHero.heroID)
        {
            return;
        }

        CommonAskWnd.Func del = () =>
        {
            C2M_ChangeChatPic msg = new C2M_ChangeChatPic();
            msg.nChatPicXID = dbHero.heroID;
            MainScreenControll.g_Instance.PostPacket(msg);
            return true;
        };

        CommonAskWnd.CreateCommonYesNoWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(439), del, null);
    }

    #region Btn
    /// <summary>
    /// Reverses what Create and SetData hid, then destroys this screen.
    /// </summary>
    public void OnBackBtn(GameObject obj)
    {
        if (m_LastWnd != null)
        {
            m_LastWnd.SetActive(true);           
        }
        if (MainScreenControll.g_Instance != null)
        {
            MainScreenControll.g_Instance.m_DisAbleObj[8].SetActive(true);
            MainScreenControll.g_Instance.m_PlayInfoWnd.SetActive(true);
        }
        Destroy(this.gameObject);
    }
    #endregion


    #region Effect

    /// <summary>
    /// Every 0.01s step slides frame 1 left by 40, frame 3 right by 40 and frame 2 down by 20,
    /// until frame 1's x reaches 0 or less. A start at x 400 therefore takes 10 steps. The comment
    /// and leader button appear only after the slide ends.
    /// </summary>
    IEnumerator ShowDialogEffect()
    {
        while (m_Frame1.transform.localPosition.x > 0)
        {
            m_Frame1.transform.localPosition -= new Vector3(40, 0, 0);
            m_Frame2.transform.localPosition -= new Vector3(0, 20, 0);
            m_Frame3.transform.localPosition += new Vector3(40, 0, 0);

            yield return new WaitForSeconds(0.01f);
        }
        yield return new WaitForEndOfFrame();
        m_Comment.SetActive(true);
        m_HeroLeaderBtn.SetActive(true);
    }
    #endregion
}
