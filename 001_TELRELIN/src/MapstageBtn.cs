/*
 * Drives one stage button on the main screen map, placed in one of four preset slots whose index
 * picks its position, title, icon and stage type. Create loads it hidden under a parent, and
 * SetPos(int) then positions it, fills its data and shows it; slot 1 is the enlarged main slot
 * styled by SetMain. ChangePos animates a move to a new slot, while the parameterless SetPos snaps
 * to the slot, adds an effect on the main slot and may play the unlock animation. Unlocked types
 * are kept in the "Unlock" player preference, which SetData reads and ShowUnlockAnimation appends
 * to.
 */
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Collections;
using System.Linq;
using UnityEngine;

public class MapstageBtn : MonoBehaviour
{
    #region Enum
    /// <summary>
    /// Values start at 1 so SetPos can cast slot + 1: slot 0 is Coop, 1 MainMission, 2
    /// FightTogerther, 3 Activity.
    /// </summary>
    public enum Type : byte
    {
        Coop = 0x01,
        MainMission,
        FightTogerther,
        Activity
    }

    #endregion

    #region Public values
    public UILabel m_StageName;
    public UISprite m_StagePic;
    public UISprite m_Diamond1;
    public UISprite m_Diamond2;
    public UISprite m_WhiteLine;
    public UISprite m_BG;
    #endregion

    #region Private values
    public int m_Pos;
    [HideInInspector]
    public Type m_Type;
    /// <summary>
    /// Local positions per slot, indexed by m_Pos, so only slots 0 to 3 are valid.
    /// </summary>
    private Vector3[] m_V3S = new Vector3[] { new Vector3(368.4f, 173.3f, -20),
        new Vector3(302.55f, 61f, -120), new Vector3(386, -59f, -25),
        new Vector3(443, -139f, -10)};
    /// <summary>
    /// Icon sprite names here and titles below are both indexed by m_Pos in the same slot order as
    /// m_V3S.
    /// </summary>
    private string[] m_IconStrS = new string[] { "coop", "main_mission", "fighttogether", "activity" };
    private string[] m_TitleStrS = new string[] { _STRINGDATA_.GetString(555), _STRINGDATA_.GetString(551),
        _STRINGDATA_.GetString(552), _STRINGDATA_.GetString(553)};
    private GameObject m_EffectObj;
    public UISprite m_LockSprite;
    #endregion

    #region Public methods
    static public MapstageBtn Create(Transform tParent)
    {
        var btn = GData.dataLoadManager.LoadUI<MapstageBtn>("THSGUIEx/MainScreen/MapstageBtn", true);
        btn.gameObject.SetActive(false);
        btn.transform.parent = tParent;
        return btn;
    }

    public void SetPos(int pos)
    {
        m_Pos = pos;
        gameObject.transform.localPosition = m_V3S[m_Pos];
        // For example, slot 2 becomes (Type)3, FightTogerther.
        m_Type = (Type)(byte)(pos + 1);
        SetData();
        gameObject.SetActive(true);
    }

    public void SetData()
    {
        // Only Coop and FightTogerther can be locked; the lock is shown while the stored unlock
        // list lacks the type's name, and this method only ever switches it on.
        var bMain = m_Pos == 1;
        // Check Lock
        if ((m_Type == Type.Coop || m_Type == Type.FightTogerther)
            && !PlayerPrefs.GetString("Unlock").Contains(m_Type.ToString()))
        {
            m_LockSprite.SetActive(true);
        }
        m_StageName.text = m_TitleStrS[m_Pos];
       
        
        m_StagePic.spriteName = m_IconStrS[m_Pos];
        SetMain(bMain);
    }

    /// <summary>
    /// The main slot gets a full-size background, the white line, the picture and one diamond;
    /// other slots get a half-size background, no picture, two diamonds and a shifted name.
    /// </summary>
    public void SetMain(bool bMain)
    {
        m_WhiteLine.gameObject.SetActive(bMain);
        if (bMain)
        {
            m_BG.gameObject.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            m_BG.gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        }
        m_StagePic.MakePixelPerfect();
        m_StagePic.gameObject.SetActive(bMain);
        m_Diamond2.gameObject.SetActive(!bMain);
        if (bMain)
        {
            m_Diamond1.gameObject.transform.localPosition = new Vector3(-34.1f, 17, -5);
            m_StageName.gameObject.transform.localPosition = new Vector3(50.7f, 16.92f, -5);
        }
        else
        {
            m_Diamond1.gameObject.transform.localPosition = new Vector3(-69.2f, 0.8f, -5);
            m_Diamond2.gameObject.transform.localPosition = new Vector3(45.1f,1.5f, -5);
            m_StageName.gameObject.transform.localPosition = new Vector3(-12.5f, 0.3f, -5);
        }
    }

    /// <summary>
    /// Use for frame-animation
    /// </summary>
    public void ChangePos(int pos)
    {
        // Only the slot changes here; m_Type keeps the value SetPos(int) gave it.
        m_Pos = pos;
        StartCoroutine(ShowEffect());
    }

    public void SetPos()
    {
        gameObject.transform.localPosition = m_V3S[m_Pos];
        if (m_EffectObj != null)
        {
            Destroy(m_EffectObj);
        }
        if (m_Pos == 1)
        {
            m_EffectObj = GData.CreateEffectObject("Data/par/Sys_effect/sys_MainStageBtn"
                , transform, 0.7f, new Vector3(0, 0, -5));
            // The unlock animation starts when map 110 is among the player's maps and the lock is
            // still shown.
            if (GData.PlayerParams.m_Maps.Values.FirstOrDefault(r => r.uMapXID == 110) != null
                && m_LockSprite.isActiveAndEnabled)
            {
                StartCoroutine(ShowUnlockAnimation());
            }
        }
    }

    IEnumerator ShowUnlockAnimation()
    {
        m_LockSprite.GetComponent<UISpriteAnimation>().enabled = true;
        // Waits for the sprite animation to reach the lock_08 frame before hiding the lock.
        yield return new WaitUntil(() => m_LockSprite.spriteName == "lock_08");
        m_LockSprite.SetActive(false);
        // Appends "-" and the type name, so "-Coop" becomes "-Coop-FightTogerther", which the
        // Contains check in SetData then finds.
        PlayerPrefs.SetString("Unlock", PlayerPrefs.GetString("Unlock") + "-" + m_Type.ToString());
    }

    public void CloseEffect()
    {
        if (m_EffectObj != null)
        {
            Destroy(m_EffectObj);
        }
    }
    #endregion

    #region Private Time_SerializedCoroutine
    private IEnumerator ShowEffect()
    {
        gameObject.transform.localPosition = m_V3S[m_Pos];
        SetMain(m_Pos == 1);
        // Scale
        if (m_Pos == 1)
        {
            gameObject.transform.localScale = new Vector3(0.1f, 0.1f, 1);
            // Grows from 0.1 by 0.1 per fixed update, roughly nine steps, until the x scale
            // reaches 1.
            while (gameObject.transform.localScale.x < 1)
            {
                gameObject.transform.localScale += new Vector3(0.1f, 0.1f, 0);
                yield return new WaitForFixedUpdate();
            }
        }
        yield return null;
    }
    #endregion
}
