/*
 * Plays a scripted conversation as a full-screen window. Create looks up the lines for an id,
 * loads the window and hands the lines to Init, which shows the first one. Each line then runs
 * through a chain of steps. ShowTalk removes portraits that must leave and swaps the background.
 * WaitForCutOut brings in the speaker and dims the others. WaitForCutIn fills the text box and
 * plays audio, and ShowEffect runs a shake or flash before re-arming the next button. ClickTalk
 * and the auto coroutine both advance through CheckNext, which also logs each line and closes the
 * window, running the caller's callback, after the last line, on a null line or on Skip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN.GameData;

/// <summary>
/// The window keeps three portrait slots (left, middle, right), each with a container, a portrait
/// sprite, an emoticon sprite and a position and an alpha tween. The code treats a slot as visible
/// only when its sprite has an atlas, a nonzero alpha and an on-screen position: left x above -640,
/// right x below 640, middle y at or above -360. m_NowDialog also serves as a token: each coroutine
/// in a line's display chain stops once it no longer equals the line it was started for.
/// </summary>
public class DialogWnd : MonoBehaviour
{
    public GameObject m_TitleObj;
    public TweenPosition m_TitleTweenP;
    public TweenAlpha m_TitleTweenA;
    public UILabel m_TitleLabel;
    public GameObject m_AutoBtn;
    public UISprite m_AutoBtnBG;
    public GameObject m_SkipBtn;

    public TweenPosition m_MenuTweenPos;
    public Vector3 MenuOriginPos;

    public UISprite m_DialogBG;

    public UISprite m_LeftWaterBackgroundSprite;
    public UISprite m_RightWaterBackgroundSprite;

    /// <summary>
    /// Hero id and sprite name last loaded into the left portrait. WaitForCutOut compares them with
    /// the incoming line to skip reloading an unchanged face. ShowTalk compares the id to notice a
    /// hero moving to another slot. The middle and right slots keep the same pair.
    /// </summary>
    uint m_uLeftHeroGID = 0;
    public GameObject m_Left;
    public GameObject m_LeftHero;
    public UISprite m_LeftHeroPic;
    public UISprite m_LeftHeroEmoticonsPic;
    public TweenPosition m_LeftHeroTweenP;
    public TweenAlpha m_LeftHeroTweenA;
    /// <summary>
    /// Home position of the left slot, with y at -360 (half of 720). SetHeroPos may overwrite x,
    /// and ObjCutOut snaps the container back here before animating it out.
    /// </summary>
    Vector2 LEFT_HERO = new Vector2(-353.0F, -720.0F / 2);
    string m_pLeftHeroSP = string.Empty;

    uint m_uMidHeroGID = 0;
    public GameObject m_Mid;
    public GameObject m_MidHero;
    public UISprite m_MidHeroPic;
    public UISprite m_MidHeroEmoticonsPic;
    public TweenPosition m_MidHeroTweenP;
    public TweenAlpha m_MidHeroTweenA;
    Vector2 MID_HERO = new Vector2(0.0F, -720.0F / 2);
    string m_pMidHeroSP = string.Empty;

    uint m_uRightHeroGID = 0;
    public GameObject m_Right;
    public GameObject m_RightHero;
    public UISprite m_RightHeroPic;
    public UISprite m_RightHeroEmoticonsPic;
    public TweenPosition m_RightHeroTweenP;
    public TweenAlpha m_RightHeroTweenA;
    Vector2 RIGHT_HERO = new Vector2(345.0F, -720.0F / 2);
    string m_pRightHeroSP = string.Empty;

    /// <summary>
    /// Slot x positions by layout. With these values the two- and three-slot layouts coincide, so
    /// SetHeroPos ends with left -353, middle 0 and right 345 in every branch.
    /// </summary>
    const float MID_HERO_FOR_ONE_X_POS = 0.0F;
    const float LEFT_HERO_FOR_TWO_X_POS = -353.0F;
    const float RIGHT_HERO_FOR_TWO_X_POS = 345.0F;
    const float LEFT_HERO_FOR_THREE_X_POS = -353.0F;
    const float MID_HERO_FOR_THREE_X_POS = 0.0F;
    const float RIGHT_HERO_FOR_THREE_X_POS = 345.0F;

    /// <summary>
    /// Container depths. The speaking slot gets FRONT_Z, or FRONT_Z - 1 for the middle. The other
    /// containers get REAR_Z, and the middle one REAR_Z + 1, so the speaker always has the lowest z
    /// of the three.
    /// </summary>
    const float FRONT_Z = -11f;
    const float REAR_Z = -6f;

    public GameObject m_NextBtn;
    public GameObject m_DialogObj;
    public GameObject m_TalkerNameObj;
    public UILabel m_TalkerName;
    public UILabel m_TalkText;

    public GameObject m_LogBtn;

    public UISprite m_EffectBlack;
    public TweenAlpha m_EffectBlackTweenA;
    public UISprite m_EffectWhite;
    public TweenAlpha m_EffectWhiteTweenA;

    public GameObject m_DialogLogObj;
    public UIGrid m_DialogLogGrid;
    public GameObject m_DialogMask;

    public SceneEffect m_SceneEffect;

    /// <summary>
    /// m_bShowing is true from ShowTalk until ShowEffect finishes, and ClickTalk ignores clicks
    /// while it is set. isAutoDialog is flipped by the auto button, cleared by the log button and
    /// read by AutoDialog on each pass.
    /// </summary>
    bool m_bShowing = false;
    bool isAutoDialog = false;
    /// <summary>
    /// CUT_TIME, in seconds, is both the length of every portrait and title slide or fade and the
    /// wait before the chain's next step. AutoSpec is the number of seconds between auto advances.
    /// </summary>
    const float CUT_TIME = 0.5F;
    const float AutoSpec = 3F;

    /// <summary>
    /// Exit mode of the line that last entered each slot: a _DIALOG_.Cut value stored as a byte.
    /// WaitForCutOut writes it and ObjCutOut reads it when that slot has to be cleared.
    /// </summary>
    byte LeftCutOut = 0;
    byte RightCutOut = 0;
    byte MidCutOut = 0;

    /// <summary>
    /// Whether the log panel should be shown. ClickLog sets it, a click on the mask clears it, and
    /// OpenOrCloseLog applies it.
    /// </summary>
    bool isOpenLog = false;

    /// <summary>
    /// m_NowDialogIndex indexes m_DialogList. m_NowDialog is the line on screen and stays null
    /// until the first ShowTalk. m_DialogLogUnitCache is an inactive template that AddLog clones
    /// for every logged line.
    /// </summary>
    int m_NowDialogIndex = 0;
    _DIALOG_ m_NowDialog = null;
    List<_DIALOG_> m_DialogList = new List<_DIALOG_>();
    List<DialogLogUnit> m_DialogLogUnitList = new List<DialogLogUnit>();
    DialogLogUnit m_DialogLogUnitCache = null;

    System.Action OnBack;

    /// <summary>
    /// Handle of the running AutoDialog coroutine, kept so the next toggle can stop it before
    /// starting another.
    /// </summary>
    Coroutine m_AutoCoroutine = null;

    public static DialogWnd g_Instance = null;

    /// <summary>
    /// With no lines for the id, runs aOnBack at once and returns null without loading any UI, so
    /// callers must handle a null result. Otherwise it loads the window prefab and parents it to
    /// the main panel at z -2600 with zero rotation and unit scale. It then calls Init, which
    /// already shows the first line, before setting g_Instance and returning it; code run during
    /// Init still sees the previous g_Instance.
    /// </summary>
    public static DialogWnd Create(uint uDialogListID, System.Action aOnBack)
    {
        List<_DIALOG_> MyDialogList = _DIALOG_.GetDialogs(uDialogListID);

        if (MyDialogList.Count <= 0)
        {
            if (aOnBack != null)
                aOnBack();
            return null;
        }

        DialogWnd MyDialogWnd = GData.dataLoadManager.LoadUI<DialogWnd>("THSGUIEx/Common/DialogWnd", true);
        MyDialogWnd.transform.parent = GData.m_MainPanel.transform;
        MyDialogWnd.transform.localPosition = new Vector3(0f, 0f, -2600f);
        MyDialogWnd.transform.localEulerAngles = Vector3.zero;
        MyDialogWnd.transform.localScale = Vector3.one;
        MyDialogWnd.Init(MyDialogList, aOnBack);

        DialogWnd.g_Instance = MyDialogWnd;

        return DialogWnd.g_Instance;
    }

    /// <summary>
    /// Runs the callback before Destroy, so the callback still finds this window alive. Unity
    /// carries out Destroy at the end of the frame, and the window's coroutines stop along with it.
    /// </summary>
    void Close()
    {
        if (OnBack != null)
            OnBack();
        GData.PlayAudioClip("011a", null);
        Destroy(gameObject);
    }

    /// <summary>
    /// Scans every line once, before the first is shown, to pick the slot x positions from where
    /// FriendPlayer lines appear. isHero[0] marks a LEFT FriendPlayer line and isHero[1] a MIDDLE
    /// one. isHero[2] is set only by a further MIDDLE FriendPlayer line once isHero[1] is already
    /// set. The chosen x values go into LEFT_HERO, MID_HERO and RIGHT_HERO and onto the portrait
    /// sprites, which take y and z from their slot containers.
    /// </summary>
    void SetHeroPos()
    {
        bool[] isHero = new bool[3];

        foreach (_DIALOG_ dialog in m_DialogList)
        {
            if (dialog.cHeroType == _DIALOG_.HeroType.FriendPlayer && dialog.cPos == _DIALOG_.Pos.LEFT && !isHero[0])
            {
                isHero[0] = true;
            }
            else if (dialog.cHeroType == _DIALOG_.HeroType.FriendPlayer && dialog.cPos == _DIALOG_.Pos.MIDDLE && !isHero[1])
            {
                isHero[1] = true;
            }
            else if (dialog.cHeroType == _DIALOG_.HeroType.FriendPlayer && dialog.cPos == _DIALOG_.Pos.MIDDLE && !isHero[2])
            {
                isHero[2] = true;
            }
        }

        // The branches differ in which sprites they move. The two-slot case leaves the middle
        // sprite alone, the one-slot case moves only the middle sprite, and the first and last
        // cases move all three.
        if ((isHero[0] || isHero[2]) && isHero[1])
        {
            LEFT_HERO.x = LEFT_HERO_FOR_THREE_X_POS;
            MID_HERO.x = MID_HERO_FOR_THREE_X_POS;
            RIGHT_HERO.x = RIGHT_HERO_FOR_THREE_X_POS;

            m_LeftHeroPic.transform.localPosition = new Vector3(LEFT_HERO.x, m_Left.transform.localPosition.y, m_Left.transform.localPosition.z);
            m_MidHeroPic.transform.localPosition = new Vector3(MID_HERO.x, m_Mid.transform.localPosition.y, m_Mid.transform.localPosition.z);
            m_RightHeroPic.transform.localPosition = new Vector3(RIGHT_HERO.x, m_Right.transform.localPosition.y, m_Right.transform.localPosition.z);
        }
        else if ((isHero[0] || isHero[2]) && !isHero[1])
        {
            LEFT_HERO.x = LEFT_HERO_FOR_TWO_X_POS;
            RIGHT_HERO.x = RIGHT_HERO_FOR_TWO_X_POS;

            m_LeftHeroPic.transform.localPosition = new Vector3(LEFT_HERO.x, m_Left.transform.localPosition.y, m_Left.transform.localPosition.z);
            m_RightHeroPic.transform.localPosition = new Vector3(RIGHT_HERO.x, m_Right.transform.localPosition.y, m_Right.transform.localPosition.z);
        }
        else if (!isHero[0] && !isHero[2] && isHero[1])
        {
            MID_HERO.x = MID_HERO_FOR_ONE_X_POS;

            m_MidHeroPic.transform.localPosition = new Vector3(MID_HERO.x, m_Mid.transform.localPosition.y, m_Mid.transform.localPosition.z);
        }
        else
        {
            LEFT_HERO.x = LEFT_HERO_FOR_THREE_X_POS;
            MID_HERO.x = MID_HERO_FOR_THREE_X_POS;
            RIGHT_HERO.x = RIGHT_HERO_FOR_THREE_X_POS;

            m_LeftHeroPic.transform.localPosition = new Vector3(LEFT_HERO.x, m_Left.transform.localPosition.y, m_Left.transform.localPosition.z);
            m_MidHeroPic.transform.localPosition = new Vector3(MID_HERO.x, m_Mid.transform.localPosition.y, m_Mid.transform.localPosition.z);
            m_RightHeroPic.transform.localPosition = new Vector3(RIGHT_HERO.x, m_Right.transform.localPosition.y, m_Right.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Shifts the portrait so the face x from hero data lands on the sprite's centre, then places
    /// the emoticon relative to that face point. Example: a width of 400 and a face x of 260 give a
    /// half width of 200 and a difference of 60, so the sprite moves 60 units left. Null data or an
    /// empty nFacePos leaves everything untouched. With only one value, just the shift is done and
    /// the emoticon keeps its place.
    /// </summary>
    void SetHeroPosByFace(_HERODATA_ HeroData, UISprite HeroPic, UISprite EmoticonsPic)
    {
        if (HeroData == null || HeroData.nFacePos.Length <= 0)
        {
            return;
        }

        // Integer division, so a width of 401 gives 200.
        int HeroHalfWidth = HeroPic.width / 2;
        int HeroFacePosX = HeroData.nFacePos[0];
        int widthDiff = HeroFacePosX - HeroHalfWidth;
        HeroPic.gameObject.transform.localPosition = new Vector3(HeroPic.transform.localPosition.x - widthDiff, HeroPic.transform.localPosition.y, HeroPic.transform.localPosition.z);
        if (HeroData.nFacePos.Length <= 1)
        {
            return;
        }
        // The face point is taken relative to the sprite centre on x and as height minus face y on
        // y, and the emoticon goes 100 units further on each axis. Example: height 700, face (260,
        // 150) and half width 200 give (60, 550), so the emoticon lands at (160, 650) and keeps
        // its own z.
        float FacePicX = HeroData.nFacePos[0] - HeroHalfWidth;
        float FacePicY = HeroPic.height - HeroData.nFacePos[1];
        EmoticonsPic.gameObject.transform.localPosition = new Vector3(FacePicX + 100, FacePicY + 100, EmoticonsPic.transform.localPosition.z);
    }

    /// <summary>
    /// Resets the prefab to a blank state, wires the buttons and shows the first line. The next
    /// button is left unwired here. ShowEffect assigns ClickTalk only when the line's display chain
    /// ends, so the player cannot advance through it mid-animation.
    /// </summary>
    void Init(List<_DIALOG_> aDialogList, System.Action aOnBack)
    {
        // Create already returns early for an empty list. This Close runs before OnBack is
        // assigned further down.
        if (aDialogList.Count <= 0)
        {
            Close();
            return;
        }

        // Captured before any tween runs. ShowTalk puts the menu back at this point for every
        // line, and the shake effect moves around it.
        MenuOriginPos = m_MenuTweenPos.transform.localPosition;
        m_DialogObj.SetActive(false);
        m_MenuTweenPos.enabled = false;

        // Clears the emoticons and stops the tweens so nothing from the prefab's saved state plays
        // before the first line.
        m_LeftHeroEmoticonsPic.spriteName = string.Empty;
        m_LeftHeroTweenA.enabled = false;
        m_LeftHeroTweenP.enabled = false;
        m_MidHeroEmoticonsPic.spriteName = string.Empty;
        m_MidHeroTweenA.enabled = false;
        m_MidHeroTweenP.enabled = false;
        m_RightHeroEmoticonsPic.spriteName = string.Empty;
        m_RightHeroTweenA.enabled = false;
        m_RightHeroTweenP.enabled = false;

        m_EffectBlackTweenA.enabled = false;
        m_EffectWhiteTweenA.enabled = false;
        // The flash overlays stay active at alpha 0, so ShowEffect only has to tween their alpha.
        m_EffectBlack.alpha = 0;
        m_EffectBlack.gameObject.SetActive(true);
        m_EffectWhite.alpha = 0;
        m_EffectWhite.gameObject.SetActive(true);

        OnBack = aOnBack;

        m_NowDialog = null;
        m_bShowing = false;
        this.gameObject.SetActive(true);
        m_TitleObj.SetActive(false);
        m_Left.SetActive(false);
        m_Mid.SetActive(false);
        m_Right.SetActive(false);

        UIEventListener.Get(m_NextBtn).onClick = null;
        UIEventListener.Get(m_AutoBtn).onClick = ClickAuto;
        UIEventListener.Get(m_LogBtn).onClick = ClickLog;
        // Skip closes at once and runs the callback. A click on the mask only hides the log.
        UIEventListener.Get(m_SkipBtn).onClick = (x) => { Close(); };

        UIEventListener.Get(m_DialogMask).onClick = (x) =>
        {
            isOpenLog = false;
            OpenOrCloseLog();
        };

        // Replaces whatever SceneEffect the field held with the component on this same object.
        // ShowTalk calls it for every line.
        m_SceneEffect = GetComponent<SceneEffect>();

        m_NowDialogIndex = 0;

        m_DialogList = aDialogList;
        // The first line does not go through CheckNext, so Init logs it itself.
        _DIALOG_ NowDialog = m_DialogList[m_NowDialogIndex];

        // Must run before ShowTalk so the slot x positions are fixed before any portrait animates.
        SetHeroPos();

        AddLog(NowDialog);
        ShowTalk(NowDialog);
    }

    /// <summary>
    /// Each click flips auto mode, updates the button sprite and replaces the auto coroutine.
    /// Switching on advances immediately, because AutoDialog calls CheckNext before its first wait,
    /// and then every 3 seconds. Switching off starts a coroutine that ends at once.
    /// </summary>
    void ClickAuto(GameObject go)
    {
        isAutoDialog = !isAutoDialog;
        ChangeAutoStateColor();
        if (m_AutoCoroutine != null)
            StopCoroutine(m_AutoCoroutine);
        m_AutoCoroutine = StartCoroutine(AutoDialog(isAutoDialog));
    }

    void ChangeAutoStateColor()
    {
        // auto_p while auto mode is on, auto_n while it is off.
        m_AutoBtnBG.spriteName = isAutoDialog ? "auto_p" : "auto_n";
    }

    /// <summary>
    /// Opening the log also switches auto mode off and updates its sprite, so lines stop advancing
    /// behind the panel until auto is clicked again.
    /// </summary>
    void ClickLog(GameObject go)
    {
        isAutoDialog = false;
        ChangeAutoStateColor();
        isOpenLog = true;
        OpenOrCloseLog();
    }

    /// <summary>
    /// Applies isOpenLog. Both callers set the flag before calling.
    /// </summary>
    void OpenOrCloseLog()
    {
        m_DialogLogObj.SetActive(isOpenLog);
    }

    /// <summary>
    /// Appends one entry to the log grid. The first call loads the entry prefab and keeps it
    /// inactive under this window as a template. Every entry is a clone of that template, filled by
    /// SetData, kept in m_DialogLogUnitList and laid out by Reposition. Entries are added only as
    /// lines are reached, so the log holds just the lines already shown.
    /// </summary>
    void AddLog(_DIALOG_ nextDialog)
    {
        if (m_DialogLogUnitCache == null)
        {
            m_DialogLogUnitCache = GData.dataLoadManager.LoadUI<DialogLogUnit>("THSGUIEx/Common/DialogLogUnit", true);
            m_DialogLogUnitCache.transform.parent = this.transform;
            m_DialogLogUnitCache.transform.localPosition = new Vector3(0f, 0f, 0f);
            m_DialogLogUnitCache.gameObject.SetActive(false);
        }
        DialogLogUnit MyDialogLogUnit = Instantiate(m_DialogLogUnitCache);
        MyDialogLogUnit.transform.parent = m_DialogLogGrid.transform;
        MyDialogLogUnit.transform.localPosition = Vector3.zero;

        MyDialogLogUnit.SetData(nextDialog);

        m_DialogLogUnitList.Add(MyDialogLogUnit);

        m_DialogLogGrid.Reposition();
    }

    /// <summary>
    /// Ignored while a line is still animating. CheckNext also unwires the next button until
    /// ShowEffect re-arms it, so the guard mainly matters if the handler is already queued.
    /// </summary>
    void ClickTalk(GameObject go)
    {
        if (m_bShowing)
            return;

        GData.PlayAudioClip("001f", null);

        CheckNext();
    }

    /// <summary>
    /// Moves to the next line or closes. Example: with 3 lines at index 2, the next index 3 reaches
    /// Count and the window closes. Unlike ClickTalk it does not check m_bShowing, so AutoDialog
    /// can start a line while the previous chain is still running. The m_NowDialog checks in the
    /// coroutines then stop the older chain.
    /// </summary>
    void CheckNext()
    {
        int iNextIndex = m_NowDialogIndex + 1;
        if (iNextIndex >= m_DialogList.Count)
        {
            Close();
            return;
        }
        m_NowDialogIndex = iNextIndex;

        _DIALOG_ nextDialog = m_DialogList[m_NowDialogIndex];
        if (nextDialog == null)
        {
            Close();
            return;
        }

        // Disarmed until ShowEffect finishes this line.
        UIEventListener.Get(m_NextBtn).onClick = null;

        AddLog(nextDialog);

        ShowTalk(nextDialog);
    }

    /// <summary>
    /// First step of a line's display. It clears portraits that must leave and updates music,
    /// background and scene effect. It then records the line as current and starts WaitForCutOut,
    /// which waits CUT_TIME only if an exit animation was started here.
    /// </summary>
    void ShowTalk(_DIALOG_ nextDialog)
    {
        if (nextDialog == null)
        {
            Close();
            return;
        }

        // Hidden for every line. SetBackgroundEffect shows them again for the 'mapweapon'
        // background.
        m_LeftWaterBackgroundSprite.SetActive(false);
        m_RightWaterBackgroundSprite.SetActive(false);

        if (!string.IsNullOrEmpty(nextDialog.stBGM))
        {
            // The music change runs as its own coroutine, outside the m_NowDialog checks of the
            // display chain.
            StartCoroutine(GData.SetBackgroundMusic(nextDialog.stBGM, true));
        }

        // Cleared again only at the end of ShowEffect.
        m_bShowing = true;

        bool AnimatedOut = false;
        if (m_NowDialog != null)
        {
            // A forced exit clears the previous speaker's slot, but only when that line was a
            // FriendPlayer or Player line.
            if (m_NowDialog.bForceOut)
            {
                if (m_NowDialog.cHeroType == _DIALOG_.HeroType.FriendPlayer || m_NowDialog.cHeroType == _DIALOG_.HeroType.Player)
                {
                    AnimatedOut = ObjCutOut(m_NowDialog.cPos);
                }
            }
            // A NotThing line pushes all three containers back to rear depth without removing any
            // portrait.
            if (nextDialog.cHeroType == _DIALOG_.HeroType.NotThing)
            {
                m_Left.transform.localPosition = new Vector3(m_Left.transform.localPosition.x, m_Left.transform.localPosition.y, REAR_Z);
                m_Mid.transform.localPosition = new Vector3(m_Mid.transform.localPosition.x, m_Mid.transform.localPosition.y, REAR_Z + 1f);
                m_Right.transform.localPosition = new Vector3(m_Right.transform.localPosition.x, m_Right.transform.localPosition.y, REAR_Z);
            }
            else if (m_NowDialog.cHeroType == _DIALOG_.HeroType.FriendPlayer)
            {
                // After a FriendPlayer line, only the first slot that passes its check is
                // examined, in left, right, middle order. If the next line uses that slot with a
                // different hero, the slot is cleared first. If the same hero appears in another
                // slot, the old slot is cleared.
                if (m_LeftHero.transform.localPosition.x > -640 && m_LeftHeroPic.alpha != 0)
                {
                    if (nextDialog.cPos == _DIALOG_.Pos.LEFT && m_uLeftHeroGID != nextDialog.uHGID)
                    {
                        // Avoids starting a second exit when the forced exit above already
                        // animated this same slot.
                        if (m_NowDialog.cPos != nextDialog.cPos || !AnimatedOut)
                        {
                            AnimatedOut = ObjCutOut(nextDialog.cPos);
                        }
                        m_LeftHeroPic.transform.localPosition = new Vector3(m_LeftHeroPic.transform.localPosition.x, m_LeftHeroPic.transform.localPosition.y, FRONT_Z + 10f);
                    }
                    else if (nextDialog.cPos != _DIALOG_.Pos.LEFT && m_uLeftHeroGID == nextDialog.uHGID)
                    {
                        AnimatedOut = ObjCutOut(_DIALOG_.Pos.LEFT);
                    }
                }
                else if (m_RightHero.transform.localPosition.x < 640 && m_RightHeroPic.alpha != 0)
                {
                    if (nextDialog.cPos == _DIALOG_.Pos.RIGHT && m_uRightHeroGID != nextDialog.uHGID)
                    {
                        if (m_NowDialog.cPos != nextDialog.cPos || !AnimatedOut)
                        {
                            AnimatedOut = ObjCutOut(nextDialog.cPos);
                        }
                        m_RightHeroPic.transform.localPosition = new Vector3(m_RightHeroPic.transform.localPosition.x, m_RightHeroPic.transform.localPosition.y, FRONT_Z + 10f);
                    }
                    else if (nextDialog.cPos != _DIALOG_.Pos.RIGHT && m_uRightHeroGID == nextDialog.uHGID)
                    {
                        AnimatedOut = ObjCutOut(_DIALOG_.Pos.RIGHT);
                    }
                }
                else if (m_MidHero.transform.localPosition.y < -360 && m_MidHeroPic.alpha != 0)
                {
                    if (nextDialog.cPos == _DIALOG_.Pos.MIDDLE && m_uMidHeroGID != nextDialog.uHGID)
                    {
                        if (m_NowDialog.cPos != nextDialog.cPos || !AnimatedOut)
                        {
                            AnimatedOut = ObjCutOut(nextDialog.cPos);
                        }
                        m_MidHeroPic.transform.localPosition = new Vector3(m_Mid.transform.localPosition.x, m_Mid.transform.localPosition.y, FRONT_Z + 10f);
                    }
                    else if (nextDialog.cPos != _DIALOG_.Pos.MIDDLE && m_uMidHeroGID == nextDialog.uHGID)
                    {
                        AnimatedOut = ObjCutOut(_DIALOG_.Pos.MIDDLE);
                    }
                }
            }
        }

        // The background is rebuilt only for the first line or when its atlas or sprite name
        // changes. Lines sharing a background therefore keep the same particle effects running.
        if (m_NowDialog == null || m_NowDialog.pBGAtlas != nextDialog.pBGAtlas || m_NowDialog.pBGPic != nextDialog.pBGPic)
        {
            SetBG(nextDialog);
        }

        // Applied for every line, even when the background stays the same.
        m_SceneEffect.SetData(nextDialog.stSceneEffect, this.transform);

        // Set before the coroutine starts, because the coroutines compare it with their own line
        // to tell when a newer line has taken over.
        m_NowDialog = nextDialog;

        // Removes any offset a shake left on the menu before this line's effects run.
        m_MenuTweenPos.transform.localPosition = MenuOriginPos;

        StartCoroutine(WaitForCutOut(nextDialog, AnimatedOut));
    }

    /// <summary>
    /// When both names are set, uses the line's atlas and sprite at native size with a white tint.
    /// Otherwise it falls back to a fixed sprite stretched to 1600x1200 and tinted black. The
    /// effects are then rebuilt from the sprite name alone, so a line without one gets no
    /// background effects.
    /// </summary>
    void SetBG(_DIALOG_ aDialog)
    {
        if (aDialog == null)
            return;

        if (!string.IsNullOrEmpty(aDialog.pBGAtlas) && !string.IsNullOrEmpty(aDialog.pBGPic))
        {
            m_DialogBG.atlas = GData.dataLoadManager.LoadAtlas(aDialog.pBGAtlas, false);
            m_DialogBG.spriteName = aDialog.pBGPic;
            m_DialogBG.MakePixelPerfect();
            m_DialogBG.color = Color.white;
        }
        else
        {
            m_DialogBG.atlas = GData.dataLoadManager.LoadAtlas("Atlas/MapWndUI02/MapWndUI02", false);
            m_DialogBG.spriteName = "003";
            m_DialogBG.height = 1200;
            m_DialogBG.width = 1600;
            m_DialogBG.color = Color.black;
        }

        SetBackgroundEffect(aDialog.pBGPic);
    }

    /// <summary>
    /// Effect objects made for the current background. They belong to this window and are destroyed
    /// at every background change.
    /// </summary>
    List<GameObject> m_BackgroundEffectObjectList = new List<GameObject>();
    void SetBackgroundEffect(string stBackgroundPicture)
    {
        // DestroyImmediate removes the old effects within this frame, before new ones are created
        // in the same places.
        foreach (GameObject MyEffectObject in m_BackgroundEffectObjectList)
        {
            DestroyImmediate(MyEffectObject);
        }
        m_BackgroundEffectObjectList.Clear();

        // Only three sprite names get effects. Any other name, null included, matches no case and
        // leaves the list empty.
        switch (stBackgroundPicture)
        {
            case "maptutor":
                m_BackgroundEffectObjectList.Add(GData.CreateEffectObject("Data/par/Sys_effect/sys_lamp_menu", this.transform, 0.0f, new Vector3(0f, 0f, -1f)));
                break;
            case "maphero":
                m_BackgroundEffectObjectList.Add(GData.CreateEffectObject("Data/par/Sys_effect/sys_light0", this.transform, 0.0f, new Vector3(-60f, -310f, -10f)));
                m_BackgroundEffectObjectList.Add(GData.CreateEffectObject("Data/par/Sys_effect/sys_light0", this.transform, 0.0f, new Vector3(-20f, -325f, -10f)));
                m_BackgroundEffectObjectList.Add(GData.CreateEffectObject("Data/par/Sys_effect/sys_light0", this.transform, 0.0f, new Vector3(20f, -325f, -10f)));
                m_BackgroundEffectObjectList.Add(GData.CreateEffectObject("Data/par/Sys_effect/sys_light0", this.transform, 0.0f, new Vector3(60f, -310f, -10f)));

                // Each left and right pair is mirrored: x is negated and the y of the second
                // vector differs by 180.
                m_BackgroundEffectObjectList.Add(GData.CreateEffectObject("Data/par/Sys_effect/sys_light2", this.transform, 0.0f, new Vector3(-465f, 240f, -10f), new Vector3(0f, 0f, 310f)));
                m_BackgroundEffectObjectList.Add(GData.CreateEffectObject("Data/par/Sys_effect/sys_light2", this.transform, 0.0f, new Vector3(-370f, 260f, -10f), new Vector3(0f, 0f, 350f), new Vector3(0.75f, 0.75f, 1f)));
                m_BackgroundEffectObjectList.Add(GData.CreateEffectObject("Data/par/Sys_effect/sys_light2", this.transform, 0.0f, new Vector3(465f, 240f, -10f), new Vector3(0f, 180f, 310f)));
                m_BackgroundEffectObjectList.Add(GData.CreateEffectObject("Data/par/Sys_effect/sys_light2", this.transform, 0.0f, new Vector3(370f, 260f, -10f), new Vector3(0f, 180f, 350f), new Vector3(0.75f, 0.75f, 1f)));

                m_BackgroundEffectObjectList.Add(GData.CreateEffectObject("Data/par/Sys_effect/sys_call02a2", this.transform, 0.0f, new Vector3(0f, 0f, -10f)));
                break;
            case "mapweapon":
                m_BackgroundEffectObjectList.Add(GData.CreateEffectObject("Data/par/Sys_effect/sys_call02", this.transform, 0.0f, new Vector3(0f, -360f, -10f)));
                m_BackgroundEffectObjectList.Add(GData.CreateEffectObject("Data/par/Sys_effect/sys_call02a", this.transform, 0.0f, new Vector3(0f, 20f, -10f)));
                m_BackgroundEffectObjectList.Add(GData.CreateEffectObject("Data/par/Sys_effect/sys_call01", this.transform, 0.0f, new Vector3(0f, -160f, -10f)));
                m_BackgroundEffectObjectList.Add(GData.CreateEffectObject("Data/par/Sys_effect/sys_call02b", this.transform, 0.0f, new Vector3(0f, 120f, -10f)));

                // Shown only for this background. ShowTalk hides them again at the start of every
                // line.
                m_LeftWaterBackgroundSprite.SetActive(true);
                m_RightWaterBackgroundSprite.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Clears one slot using the exit mode stored when its current line came in. The container is
    /// first snapped back to the slot's home position in every mode. Mode CutIn then slides the
    /// container off screen, mode CutOut fades the sprite from 1 to 0, and any other mode hides it
    /// at once at alpha 0. Returns true only when a tween was started, so the caller knows to wait
    /// CUT_TIME.
    /// </summary>
    bool ObjCutOut(_DIALOG_.Pos ePos)
    {
        Vector3 vSource = Vector3.zero;
        bool AnimatedOut = false;
        switch (ePos)
        {
            case _DIALOG_.Pos.LEFT:
                vSource = new Vector3(LEFT_HERO.x, LEFT_HERO.y, m_LeftHero.transform.localPosition.z);
                if (LeftCutOut == (int)_DIALOG_.Cut.CutIn)
                {
                    m_LeftHeroTweenA.enabled = false;
                    m_LeftHeroPic.alpha = 1;
                    m_LeftHero.transform.localPosition = vSource;
                    m_LeftHeroTweenP.from = vSource;
                    // Example: from x -353 the slide ends at -1633, left of the -640 limit that
                    // other checks use to treat the left portrait as on screen.
                    m_LeftHeroTweenP.to = vSource - new Vector3(1280, 0, 0);
                    m_LeftHeroTweenP.duration = CUT_TIME;
                    m_LeftHeroTweenP.ResetToBeginning();
                    m_LeftHeroTweenP.PlayForward();
                    AnimatedOut = true;
                }
                else if (LeftCutOut == (int)_DIALOG_.Cut.CutOut)
                {
                    m_LeftHeroTweenP.enabled = false;
                    m_LeftHero.transform.localPosition = vSource;
                    m_LeftHeroTweenA.from = 1;
                    m_LeftHeroTweenA.to = 0;
                    m_LeftHeroTweenA.duration = CUT_TIME;
                    m_LeftHeroTweenA.ResetToBeginning();
                    m_LeftHeroTweenA.PlayForward();
                    AnimatedOut = true;
                }
                else
                {
                    m_LeftHeroTweenP.enabled = false;
                    m_LeftHero.transform.localPosition = vSource;
                    m_LeftHeroTweenA.enabled = false;
                    m_LeftHeroPic.alpha = 0;
                }
                break;
            case _DIALOG_.Pos.MIDDLE:
                vSource = new Vector3(MID_HERO.x, MID_HERO.y, m_MidHero.transform.localPosition.z);
                if (MidCutOut == (int)_DIALOG_.Cut.CutIn)
                {
                    m_MidHeroTweenA.enabled = false;
                    m_MidHeroPic.alpha = 1;
                    m_MidHero.transform.localPosition = vSource;
                    m_MidHeroTweenP.from = vSource;
                    // Example: from y -360 the slide ends at -1080, below the -360 limit for an
                    // on-screen middle portrait.
                    m_MidHeroTweenP.to = vSource - new Vector3(0, 720, 0);
                    m_MidHeroTweenP.duration = CUT_TIME;
                    m_MidHeroTweenP.ResetToBeginning();
                    m_MidHeroTweenP.PlayForward();
                    AnimatedOut = true;
                }
                else if (MidCutOut == (int)_DIALOG_.Cut.CutOut)
                {
                    m_MidHeroTweenP.enabled = false;
                    m_MidHero.transform.localPosition = vSource;
                    m_MidHeroTweenA.from = 1;
                    m_MidHeroTweenA.to = 0;
                    m_MidHeroTweenA.duration = CUT_TIME;
                    m_MidHeroTweenA.ResetToBeginning();
                    m_MidHeroTweenA.PlayForward();
                    AnimatedOut = true;
                }
                else
                {
                    m_MidHeroTweenP.enabled = false;
                    m_MidHero.transform.localPosition = vSource;
                    m_MidHeroTweenA.enabled = false;
                    m_MidHeroPic.alpha = 0;
                }
                break;
            case _DIALOG_.Pos.RIGHT:
                vSource = new Vector3(RIGHT_HERO.x, RIGHT_HERO.y, m_RightHero.transform.localPosition.z);
                if (RightCutOut == (int)_DIALOG_.Cut.CutIn)
                {
                    m_RightHeroTweenA.enabled = false;
                    m_RightHeroPic.alpha = 1;
                    m_RightHero.transform.localPosition = vSource;
                    m_RightHeroTweenP.from = vSource;
                    // Example: from x 345 the slide ends at 1625, beyond the 640 limit for an
                    // on-screen right portrait.
                    m_RightHeroTweenP.to = vSource + new Vector3(1280, 0, 0);
                    m_RightHeroTweenP.duration = CUT_TIME;
                    m_RightHeroTweenP.ResetToBeginning();
                    m_RightHeroTweenP.PlayForward();
                    AnimatedOut = true;
                }
                else if (RightCutOut == (int)_DIALOG_.Cut.CutOut)
                {
                    m_RightHeroTweenP.enabled = false;
                    m_RightHero.transform.localPosition = vSource;
                    m_RightHeroTweenA.from = 1;
                    m_RightHeroTweenA.to = 0;
                    m_RightHeroTweenA.duration = CUT_TIME;
                    m_RightHeroTweenA.ResetToBeginning();
                    m_RightHeroTweenA.PlayForward();
                    AnimatedOut = true;
                }
                else
                {
                    m_RightHeroTweenP.enabled = false;
                    m_RightHero.transform.localPosition = vSource;
                    m_RightHeroTweenA.enabled = false;
                    m_RightHeroPic.alpha = 0;
                }
                break;
        }
        return AnimatedOut;
    }

    /// <summary>
    /// Maps an emoticon type to its sprite name. Any type without a case, Empty included, gives an
    /// empty string, and callers only pass types other than Empty.
    /// </summary>
    string EmoticonsPicName(_DIALOG_.EmoticonsType type)
    {
        switch (type)
        {
            case _DIALOG_.EmoticonsType.Angry:
                return "emoticons_angry";
            case _DIALOG_.EmoticonsType.Happy:
                return "emoticons_happy";
            case _DIALOG_.EmoticonsType.ThreeLines:
                return "emoticons_threelines";
            case _DIALOG_.EmoticonsType.Dizziness:
                return "emoticons_dizziness";
            case _DIALOG_.EmoticonsType.Sweat:
                return "emoticons_sweat";
            case _DIALOG_.EmoticonsType.ForHitting:
                return "emoticons_for_hitting";
            case _DIALOG_.EmoticonsType.Exclamation:
                return "emoticons_exclamation";
            case _DIALOG_.EmoticonsType.Heartbreak:
                return "emoticons_heartbreak";
            case _DIALOG_.EmoticonsType.Shiny:
                return "emoticons_shiny";
            case _DIALOG_.EmoticonsType.Sleep:
                return "emoticons_sleep";
            case _DIALOG_.EmoticonsType.Insects:
                return "emoticons_insects";
            case _DIALOG_.EmoticonsType.Crow:
                return "emoticons_crow";
            case _DIALOG_.EmoticonsType.Ghost:
                return "emoticons_ghost";
            case _DIALOG_.EmoticonsType.Fever:
                return "emoticons_fever";
            case _DIALOG_.EmoticonsType.Cold:
                return "emoticons_cold";
            case _DIALOG_.EmoticonsType.Cry:
                return "emoticons_cry";
            case _DIALOG_.EmoticonsType.Dot:
                return "emoticons_dot";
            case _DIALOG_.EmoticonsType.QMark:
                return "emoticons_q_mark";
            case _DIALOG_.EmoticonsType.Singing:
                return "emoticons_singing";
        }
        return string.Empty;
    }

    /// <summary>
    /// One coroutine is started per toggle, replacing the previous one. A call with isAuto false
    /// returns at once. A call with true loops until the next toggle, advancing every AutoSpec
    /// (3 s) only while isAutoDialog is set.
    /// </summary>
    IEnumerator AutoDialog(bool isAuto)
    {
        while (isAuto)
        {
            if (isAutoDialog)
                CheckNext();

            yield return new WaitForSeconds(AutoSpec);
        };
    }

    /// <summary>
    /// Second step of a line. After any exit animation it stops if a newer line has taken over,
    /// then sets up the speaker by hero type. Talk lines animate the title, and Player lines only
    /// grey every visible portrait. LEFT, RIGHT and MIDDLE lines reload the portrait if it changed,
    /// highlight that slot and grey the others, play its entry animation and move its container
    /// forward. NotThing lines change nothing here, but the chain still continues to WaitForCutIn.
    /// </summary>
    IEnumerator WaitForCutOut(_DIALOG_ aDialog, bool AnimatedOut)
    {
        if (AnimatedOut)
        {
            yield return new WaitForSeconds(CUT_TIME);
        }
        // A newer line became current during the wait, for example through auto mode, so this
        // chain stops and leaves the screen to the newer one.
        if (m_NowDialog == null || m_NowDialog != aDialog)
        {
            yield break;
        }
        bool AnimatedIn = false;
        if (m_NowDialog.cHeroType == _DIALOG_.HeroType.NotThing)
        {
        }
        else if (m_NowDialog.cHeroType == _DIALOG_.HeroType.Talk)
        {
            m_TitleObj.gameObject.SetActive(true);

            // The title's present position is the target. CutIn starts it 362 units to the left
            // and slides it there, while CutOut fades it in from alpha 0.
            Vector3 vTarget = m_TitleObj.transform.localPosition;
            if (m_NowDialog.cCutIn == _DIALOG_.Cut.CutIn)
            {
                m_TitleTweenA.enabled = false;

                m_TitleObj.transform.localPosition -= new Vector3(362, 0, 0);
                m_TitleTweenP.from = m_TitleObj.transform.localPosition;
                m_TitleTweenP.to = vTarget;
                m_TitleTweenP.duration = CUT_TIME;
                m_TitleTweenP.ResetToBeginning();
                m_TitleTweenP.PlayForward();
                AnimatedIn = true;
            }
            else if (m_NowDialog.cCutIn == _DIALOG_.Cut.CutOut)
            {
                m_TitleTweenP.enabled = false;
                m_TitleTweenA.from = 0;
                m_TitleTweenA.to = 1;
                m_TitleTweenA.duration = CUT_TIME;
                m_TitleTweenA.ResetToBeginning();
                m_TitleTweenA.PlayForward();
                AnimatedIn = true;
            }
            else
            {
                m_TitleTweenP.enabled = false;
                m_TitleTweenA.enabled = false;
            }
        }
        else if (m_NowDialog.cHeroType == _DIALOG_.HeroType.Player)
        {
            // Player lines bring in no portrait here; every visible portrait is greyed.
            if (m_LeftHeroPic.atlas != null && m_LeftHeroPic.alpha != 0)
            {
                if (m_LeftHero.transform.localPosition.x > -640)
                {
                    m_LeftHeroPic.color = Color.gray;
                    if (m_LeftHeroEmoticonsPic.gameObject.activeSelf)
                    {
                        m_LeftHeroEmoticonsPic.color = Color.gray;
                    }
                }
            }
            if (m_MidHeroPic.atlas != null && m_MidHeroPic.alpha != 0)
            {
                if (m_MidHero.transform.localPosition.y >= -360)
                {
                    m_MidHeroPic.color = Color.gray;
                    if (m_MidHeroEmoticonsPic.gameObject.activeSelf)
                    {
                        m_MidHeroEmoticonsPic.color = Color.gray;
                    }
                }
            }
            if (m_RightHeroPic.atlas != null && m_RightHeroPic.alpha != 0)
            {
                if (m_RightHero.transform.localPosition.x < 640)
                {
                    m_RightHeroPic.color = Color.gray;
                    if (m_RightHeroEmoticonsPic.gameObject.activeSelf)
                    {
                        m_RightHeroEmoticonsPic.color = Color.gray;
                    }
                }
            }
        }
        else if (m_NowDialog.cPos == _DIALOG_.Pos.LEFT)
        {
            // Stored now so that ObjCutOut later knows how this hero should leave the slot.
            LeftCutOut = (byte)m_NowDialog.cCutOut;
            if (m_NowDialog.cHeroType != _DIALOG_.HeroType.Player)
            {
                // The portrait is reloaded only when the hero id or sprite name changes. The x
                // reset undoes an earlier face shift before SetHeroPosByFace applies a new one.
                if (m_uLeftHeroGID != m_NowDialog.uHGID || m_pLeftHeroSP != m_NowDialog.pHGPic)
                {
                    m_LeftHeroPic.transform.localPosition = new Vector3(LEFT_HERO.x, m_Left.transform.localPosition.y, m_Left.transform.localPosition.z);
                    m_uLeftHeroGID = m_NowDialog.uHGID;
                    m_pLeftHeroSP = m_NowDialog.pHGPic;
                    // Id 0 keeps the previous atlas and sprite. For any other id, the atlas path
                    // is built from the id.
                    if (m_NowDialog.uHGID != 0)
                    {
                        m_LeftHeroPic.atlas = GData.dataLoadManager.LoadAtlas("Data/MERC/face/" + m_NowDialog.uHGID + "/face", false);
                        m_LeftHeroPic.spriteName = m_NowDialog.pHGPic;
                        m_LeftHeroPic.MakePixelPerfect();
                    }

                    // Face data is looked up by the same id. Without it, the sprite stays at
                    // LEFT_HERO.x.
                    _HERODATA_ Hero = _GAMEDATA_<uint, _HERODATA_>.GetData(m_NowDialog.uHGID);
                    if (Hero != null)
                    {
                        SetHeroPosByFace(Hero, m_LeftHeroPic, m_LeftHeroEmoticonsPic);
                    }
                }
                // The emoticon is refreshed on every line, even when the portrait itself did not
                // change.
                if (m_NowDialog.cEmoticons == _DIALOG_.EmoticonsType.Empty)
                {
                    m_LeftHeroEmoticonsPic.gameObject.SetActive(false);
                }
                else
                {
                    string EmoticonsPicName = this.EmoticonsPicName(m_NowDialog.cEmoticons);
                    m_LeftHeroEmoticonsPic.spriteName = EmoticonsPicName;
                    m_LeftHeroEmoticonsPic.MakePixelPerfect();
                    m_LeftHeroEmoticonsPic.gameObject.SetActive(true);
                }
                m_LeftHeroPic.alpha = 1;
            }
            m_LeftHero.gameObject.SetActive(true);
            // The speaker is set to full white and other visible portraits to grey. Slots that are
            // off screen or at alpha 0 keep their current colour.
            if (m_LeftHeroPic.atlas != null && m_LeftHeroPic.alpha != 0)
            {
                if (m_LeftHero.transform.localPosition.x > -640)
                {
                    m_LeftHeroPic.color = Color.white;
                    if (m_LeftHeroEmoticonsPic.gameObject.activeSelf)
                    {
                        m_LeftHeroEmoticonsPic.color = Color.white;
                    }
                }
            }
            if (m_MidHeroPic.atlas != null && m_MidHeroPic.alpha != 0)
            {
                if (m_MidHero.transform.localPosition.y >= -360)
                {
                    m_MidHeroPic.color = Color.gray;
                    if (m_MidHeroEmoticonsPic.gameObject.activeSelf)
                    {
                        m_MidHeroEmoticonsPic.color = Color.gray;
                    }
                }
            }
            if (m_RightHeroPic.atlas != null && m_RightHeroPic.alpha != 0)
            {
                if (m_RightHero.transform.localPosition.x < 640)
                {
                    m_RightHeroPic.color = Color.gray;
                    if (m_RightHeroEmoticonsPic.gameObject.activeSelf)
                    {
                        m_RightHeroEmoticonsPic.color = Color.gray;
                    }
                }
            }

            // The entry animation ends where the container currently is. Example for CutIn: a
            // container at x -353 starts at -1633 and slides back to -353 over CUT_TIME. The
            // CutOut mode instead fades the sprite in from 0 to 1, and any other mode shows it at
            // once.
            Vector3 vTarget = new Vector3(m_LeftHero.transform.localPosition.x, m_LeftHero.transform.localPosition.y, m_LeftHero.transform.localPosition.z);
            if (m_NowDialog.cCutIn == _DIALOG_.Cut.CutIn)
            {
                m_LeftHeroTweenA.enabled = false;
                m_LeftHeroPic.alpha = 1;

                m_LeftHero.transform.localPosition = vTarget - new Vector3(1280, 0, 0);
                m_LeftHeroTweenP.from = m_LeftHero.transform.localPosition;
                m_LeftHeroTweenP.to = vTarget;
                m_LeftHeroTweenP.duration = CUT_TIME;
                m_LeftHeroTweenP.ResetToBeginning();
                m_LeftHeroTweenP.PlayForward();
                AnimatedIn = true;
            }
            else if (m_NowDialog.cCutIn == _DIALOG_.Cut.CutOut)
            {
                m_LeftHeroTweenP.enabled = false;

                m_LeftHero.transform.localPosition = vTarget;
                m_LeftHeroTweenA.from = 0;
                m_LeftHeroTweenA.to = 1;
                m_LeftHeroTweenA.duration = CUT_TIME;
                m_LeftHeroTweenA.ResetToBeginning();
                m_LeftHeroTweenA.PlayForward();
                AnimatedIn = true;
            }
            else
            {
                m_LeftHeroTweenP.enabled = false;

                m_LeftHero.transform.localPosition = vTarget;
                m_LeftHeroTweenA.enabled = false;
                m_LeftHeroPic.alpha = 1;
            }

            // Left container to FRONT_Z (-11), right to REAR_Z (-6), middle to REAR_Z + 1 (-5).
            m_Left.transform.localPosition = new Vector3(m_Left.transform.localPosition.x, m_Left.transform.localPosition.y, FRONT_Z);
            m_Mid.transform.localPosition = new Vector3(m_Mid.transform.localPosition.x, m_Mid.transform.localPosition.y, REAR_Z + 1f);
            m_Right.transform.localPosition = new Vector3(m_Right.transform.localPosition.x, m_Right.transform.localPosition.y, REAR_Z);
        }
        else if (m_NowDialog.cPos == _DIALOG_.Pos.RIGHT)
        {
            // Right slot: the same steps as the left, mirrored, with the entry sliding in from
            // 1280 units to the right.
            RightCutOut = (byte)m_NowDialog.cCutOut;
            if (m_NowDialog.cHeroType != _DIALOG_.HeroType.Player)
            {
                if (m_uRightHeroGID != m_NowDialog.uHGID || m_pRightHeroSP != m_NowDialog.pHGPic)
                {
                    m_RightHeroPic.transform.localPosition = new Vector3(RIGHT_HERO.x, m_Right.transform.localPosition.y, m_Right.transform.localPosition.z);
                    m_uRightHeroGID = m_NowDialog.uHGID;
                    m_pRightHeroSP = m_NowDialog.pHGPic;
                    if (m_NowDialog.uHGID != 0)
                    {
                        m_RightHeroPic.atlas = GData.dataLoadManager.LoadAtlas("Data/MERC/face/" + m_NowDialog.uHGID + "/face", false);
                        m_RightHeroPic.spriteName = m_NowDialog.pHGPic;
                        m_RightHeroPic.MakePixelPerfect();
                    }

                    _HERODATA_ Hero = _GAMEDATA_<uint, _HERODATA_>.GetData(m_NowDialog.uHGID);
                    if (Hero != null)
                    {
                        SetHeroPosByFace(Hero, m_RightHeroPic, m_RightHeroEmoticonsPic);
                    }
                }
                if (m_NowDialog.cEmoticons == _DIALOG_.EmoticonsType.Empty)
                {
                    m_RightHeroEmoticonsPic.gameObject.SetActive(false);
                }
                else
                {
                    string EmoticonsPicName = this.EmoticonsPicName(m_NowDialog.cEmoticons);
                    m_RightHeroEmoticonsPic.spriteName = EmoticonsPicName;
                    m_RightHeroEmoticonsPic.MakePixelPerfect();
                    m_RightHeroEmoticonsPic.gameObject.SetActive(true);
                }
                m_RightHeroPic.alpha = 1;
            }
            m_RightHeroPic.gameObject.SetActive(true);
            if (m_LeftHeroPic.atlas != null && m_LeftHeroPic.alpha != 0)
            {
                if (m_LeftHero.transform.localPosition.x > -640)
                {
                    m_LeftHeroPic.color = Color.gray;
                    if (m_LeftHeroEmoticonsPic.gameObject.activeSelf)
                    {
                        m_LeftHeroEmoticonsPic.color = Color.gray;
                    }
                }
            }
            if (m_MidHeroPic.atlas != null && m_MidHeroPic.alpha != 0)
            {
                if (m_MidHero.transform.localPosition.y >= -360)
                {
                    m_MidHeroPic.color = Color.gray;
                    if (m_MidHeroEmoticonsPic.gameObject.activeSelf)
                    {
                        m_MidHeroEmoticonsPic.color = Color.gray;
                    }
                }
            }
            if (m_RightHeroPic.atlas != null && m_RightHeroPic.alpha != 0)
            {
                if (m_RightHero.transform.localPosition.x < 640)
                {
                    m_RightHeroPic.color = Color.white;
                    if (m_RightHeroEmoticonsPic.gameObject.activeSelf)
                    {
                        m_RightHeroEmoticonsPic.color = Color.white;
                    }
                }
            }
            m_RightHero.gameObject.SetActive(true);

            Vector3 vTarget = new Vector3(m_RightHero.transform.localPosition.x, m_RightHero.transform.localPosition.y, m_RightHero.transform.localPosition.z);
            if (m_NowDialog.cCutIn == _DIALOG_.Cut.CutIn)
            {
                m_RightHeroTweenA.enabled = false;
                m_RightHeroPic.alpha = 1;

                // Example: a container at x 345 starts at 1625 and slides in to 345.
                m_RightHero.transform.localPosition = vTarget + new Vector3(1280, 0, 0);
                m_RightHeroTweenP.from = m_RightHero.transform.localPosition;
                m_RightHeroTweenP.to = vTarget;
                m_RightHeroTweenP.duration = CUT_TIME;
                m_RightHeroTweenP.ResetToBeginning();
                m_RightHeroTweenP.PlayForward();
                AnimatedIn = true;
            }
            else if (m_NowDialog.cCutIn == _DIALOG_.Cut.CutOut)
            {
                m_RightHeroTweenP.enabled = false;

                m_RightHero.transform.localPosition = vTarget;
                m_RightHeroTweenA.from = 0;
                m_RightHeroTweenA.to = 1;
                m_RightHeroTweenA.duration = CUT_TIME;
                m_RightHeroTweenA.ResetToBeginning();
                m_RightHeroTweenA.PlayForward();
                AnimatedIn = true;
            }
            else
            {
                m_RightHeroTweenP.enabled = false;

                m_RightHero.transform.localPosition = vTarget;
                m_RightHeroTweenA.enabled = false;
                m_RightHeroPic.alpha = 1;
            }

            m_Left.transform.localPosition = new Vector3(m_Left.transform.localPosition.x, m_Left.transform.localPosition.y, REAR_Z);
            m_Mid.transform.localPosition = new Vector3(m_Mid.transform.localPosition.x, m_Mid.transform.localPosition.y, REAR_Z + 1f);
            // Right container to FRONT_Z (-11), left to REAR_Z (-6), middle to REAR_Z + 1 (-5).
            m_Right.transform.localPosition = new Vector3(m_Right.transform.localPosition.x, m_Right.transform.localPosition.y, FRONT_Z);
        }
        else if (m_NowDialog.cPos == _DIALOG_.Pos.MIDDLE)
        {
            // Middle slot: the same steps, with the entry rising from 720 units below.
            MidCutOut = (byte)m_NowDialog.cCutOut;
            if (m_NowDialog.cHeroType != _DIALOG_.HeroType.Player)
            {
                if (m_uMidHeroGID != m_NowDialog.uHGID || m_pMidHeroSP != m_NowDialog.pHGPic)
                {
                    m_MidHeroPic.transform.localPosition = new Vector3(MID_HERO.x, m_Mid.transform.localPosition.y, m_Mid.transform.localPosition.z);
                    m_uMidHeroGID = m_NowDialog.uHGID;
                    m_pMidHeroSP = m_NowDialog.pHGPic;
                    if (m_NowDialog.uHGID != 0)
                    {
                        m_MidHeroPic.atlas = GData.dataLoadManager.LoadAtlas("Data/MERC/face/" + m_NowDialog.uHGID + "/face", false);
                        m_MidHeroPic.spriteName = m_NowDialog.pHGPic;
                        m_MidHeroPic.MakePixelPerfect();
                    }

                    _HERODATA_ Hero = _GAMEDATA_<uint, _HERODATA_>.GetData(m_NowDialog.uHGID);
                    if (Hero != null)
                    {
                        SetHeroPosByFace(Hero, m_MidHeroPic, m_MidHeroEmoticonsPic);
                    }
                }
                if (m_NowDialog.cEmoticons == _DIALOG_.EmoticonsType.Empty)
                {
                    m_MidHeroEmoticonsPic.gameObject.SetActive(false);
                }
                else
                {
                    string EmoticonsPicName = this.EmoticonsPicName(m_NowDialog.cEmoticons);
                    m_MidHeroEmoticonsPic.spriteName = EmoticonsPicName;
                    m_MidHeroEmoticonsPic.MakePixelPerfect();
                    m_MidHeroEmoticonsPic.gameObject.SetActive(true);
                }
                m_MidHeroPic.alpha = 1;
            }
            m_MidHeroPic.gameObject.SetActive(true);
            if (m_LeftHeroPic.atlas != null && m_LeftHeroPic.alpha != 0)
            {
                if (m_LeftHero.transform.localPosition.x > -640)
                {
                    m_LeftHeroPic.color = Color.gray;
                    if (m_LeftHeroEmoticonsPic.gameObject.activeSelf)
                    {
                        m_LeftHeroEmoticonsPic.color = Color.gray;
                    }
                }
            }
            if (m_MidHeroPic.atlas != null && m_MidHeroPic.alpha != 0)
            {
                if (m_MidHero.transform.localPosition.y >= -360)
                {
                    m_MidHeroPic.color = Color.white;
                    if (m_MidHeroEmoticonsPic.gameObject.activeSelf)
                    {
                        m_MidHeroEmoticonsPic.color = Color.white;
                    }
                }
            }
            if (m_RightHeroPic.atlas != null && m_RightHeroPic.alpha != 0)
            {
                if (m_RightHero.transform.localPosition.x < 640)
                {
                    m_RightHeroPic.color = Color.gray;
                    if (m_RightHeroEmoticonsPic.gameObject.activeSelf)
                    {
                        m_RightHeroEmoticonsPic.color = Color.gray;
                    }
                }
            }

            // Target x comes from the portrait sprite, while y and z come from the container.
            // Example for CutIn: a container at y -360 starts at -1080 and rises to -360.
            Vector3 vTarget = new Vector3(m_MidHeroPic.transform.localPosition.x, m_MidHero.transform.localPosition.y, m_MidHero.transform.localPosition.z);
            if (m_NowDialog.cCutIn == _DIALOG_.Cut.CutIn)
            {
                m_MidHeroTweenA.enabled = false;
                m_MidHeroPic.alpha = 1;

                m_MidHero.transform.localPosition = vTarget - new Vector3(0, 720, 0);
                m_MidHeroTweenP.from = m_MidHero.transform.localPosition;
                m_MidHeroTweenP.to = vTarget;
                m_MidHeroTweenP.duration = CUT_TIME;
                m_MidHeroTweenP.ResetToBeginning();
                m_MidHeroTweenP.PlayForward();

                AnimatedIn = true;
            }
            else if (m_NowDialog.cCutIn == _DIALOG_.Cut.CutOut)
            {
                m_MidHeroTweenP.enabled = false;
                m_MidHero.transform.localPosition = vTarget;
                m_MidHeroTweenA.from = 0;
                m_MidHeroTweenA.to = 1;
                m_MidHeroTweenA.duration = CUT_TIME;
                m_MidHeroTweenA.ResetToBeginning();
                m_MidHeroTweenA.PlayForward();
                AnimatedIn = true;
            }
            else
            {
                m_MidHeroTweenP.enabled = false;
                m_MidHero.transform.localPosition = vTarget;
                m_MidHeroTweenA.enabled = false;
                m_MidHeroPic.alpha = 1;
            }

            m_Left.transform.localPosition = new Vector3(m_Left.transform.localPosition.x, m_Left.transform.localPosition.y, REAR_Z);
            // The middle speaker gets FRONT_Z - 1 (-12) and both side containers get REAR_Z (-6).
            m_Mid.transform.localPosition = new Vector3(m_Mid.transform.localPosition.x, m_Mid.transform.localPosition.y, FRONT_Z - 1f);
            m_Right.transform.localPosition = new Vector3(m_Right.transform.localPosition.x, m_Right.transform.localPosition.y, REAR_Z);
        }

        // Started for every hero type, NotThing included, so text and effects always follow.
        StartCoroutine(WaitForCutIn(aDialog, AnimatedIn));
    }

    /// <summary>
    /// Third step of a line. After any entry animation it stops if superseded, then fills the text
    /// box, name plate and title. It plays the line's sound and voice before starting ShowEffect.
    /// </summary>
    IEnumerator WaitForCutIn(_DIALOG_ aDialog, bool AnimatedIn)
    {
        if (AnimatedIn)
        {
            yield return new WaitForSeconds(CUT_TIME);
        }
        // Same check as in WaitForCutOut, repeated after this step's wait.
        if (m_NowDialog == null || m_NowDialog != aDialog)
        {
            yield break;
        }

        // Talk lines hide the dialog box and name plate and rely on the title object alone.
        m_DialogObj.SetActive(m_NowDialog.cHeroType != _DIALOG_.HeroType.Talk);

        // Player lines take the speaker name from PlayerParams instead of from the line.
        if (m_NowDialog.cHeroType == _DIALOG_.HeroType.Player)
        {
            m_TalkerName.text = GData.PlayerParams.m_pName;
        }
        else
        {
            m_TalkerName.text = m_NowDialog.pName;
        }
        m_TalkerNameObj.SetActive(!string.IsNullOrEmpty(m_TalkerName.text) && m_NowDialog.cHeroType != _DIALOG_.HeroType.Talk);
        m_TalkText.gameObject.SetActive(true);

        // An empty title hides the title object, even one that WaitForCutOut just showed for a
        // Talk line.
        if (!string.IsNullOrEmpty(m_NowDialog.pTitle))
        {
            m_TitleLabel.text = m_NowDialog.pTitle;
            m_TitleObj.SetActive(true);
        }
        else
        {
            m_TitleObj.SetActive(false);
        }

        // Only text containing {0} goes through string.Format with the player name. Such text must
        // hold no other unescaped braces or higher placeholders, or Format throws FormatException.
        // pTalk itself must not be null, since IndexOf is called on it.
        if (m_NowDialog.pTalk.IndexOf("{0}") >= 0)
        {
            m_TalkText.text = string.Format(m_NowDialog.pTalk, GData.PlayerParams.m_pName);
        }
        else
        {
            m_TalkText.text = m_NowDialog.pTalk;
        }

        // Sound and voice are both played through NGUITools.PlaySound, and a clip that fails to
        // load is skipped.
        if (!string.IsNullOrEmpty(m_NowDialog.pSound))
        {
            AudioClip MyClip = GData.dataLoadManager.LoadAudioClip(m_NowDialog.pSound);
            if (MyClip != null)
            {
                NGUITools.PlaySound(MyClip);
            }
        }
        // A voice needs both pVoice and pVPack set, though only pVoice is passed to the loader.
        if (!string.IsNullOrEmpty(m_NowDialog.pVoice) && !string.IsNullOrEmpty(m_NowDialog.pVPack))
        {
            AudioClip vioce=GData.dataLoadManager.LoadAudioClip(m_NowDialog.pVoice);
            if(vioce!=null)
            {
                NGUITools.PlaySound(vioce);
            }
        }
        StartCoroutine(ShowEffect(aDialog));
    }

    /// <summary>
    /// Last step of a line. It plays the line's effect, waiting out each tween, then clears
    /// m_bShowing and re-arms the next button. Its check against m_NowDialog runs only once, before
    /// the effect starts.
    /// </summary>
    IEnumerator ShowEffect(_DIALOG_ aDialog)
    {
        if (m_NowDialog == null || m_NowDialog != aDialog)
        {
            yield break;
        }

        if (m_NowDialog.cEffect == _DIALOG_.Effect.Shake)
        {
            // Shake moves the whole menu: up 10 in 0.0625 s, down to 10 below the origin in 0.125
            // s, then back to MenuOriginPos in 0.0625 s, 0.25 s in all. Each step starts from
            // wherever the menu currently is.
            m_MenuTweenPos.from = m_MenuTweenPos.transform.localPosition;
            m_MenuTweenPos.to = MenuOriginPos + new Vector3(0f, 10f, 0f);
            m_MenuTweenPos.duration = 0.0625f;
            m_MenuTweenPos.method = UITweener.Method.Linear;
            m_MenuTweenPos.style = UITweener.Style.Count;
            m_MenuTweenPos.ResetToBeginning();
            m_MenuTweenPos.PlayForward();
            yield return new WaitForSeconds(0.0625f);

            m_MenuTweenPos.from = m_MenuTweenPos.transform.localPosition;
            m_MenuTweenPos.to = MenuOriginPos - new Vector3(0f, 10f, 0f);
            m_MenuTweenPos.duration = 0.125f;
            m_MenuTweenPos.method = UITweener.Method.Linear;
            m_MenuTweenPos.style = UITweener.Style.Count;
            m_MenuTweenPos.ResetToBeginning();
            m_MenuTweenPos.PlayForward();
            yield return new WaitForSeconds(0.125f);

            m_MenuTweenPos.from = m_MenuTweenPos.transform.localPosition;
            m_MenuTweenPos.to = MenuOriginPos;
            m_MenuTweenPos.duration = 0.0625f;
            m_MenuTweenPos.method = UITweener.Method.Linear;
            m_MenuTweenPos.style = UITweener.Style.Count;
            m_MenuTweenPos.ResetToBeginning();
            m_MenuTweenPos.PlayForward();
            yield return new WaitForSeconds(0.0625f);
        }
        else if (m_NowDialog.cEffect == _DIALOG_.Effect.LeftShake)
        {
            // Nudges only the speaker's container. Example for left at x -353: it moves to -363,
            // then +10 from there back to -353. The third step targets the current position, so it
            // holds still for 0.0625 s. The right slot mirrors this, going +10 then -10.
            if (m_NowDialog.cPos == _DIALOG_.Pos.LEFT)
            {
                m_LeftHeroTweenP.from = m_LeftHero.transform.localPosition;
                m_LeftHeroTweenP.to = new Vector3(m_LeftHero.transform.localPosition.x - 10f, m_LeftHero.transform.localPosition.y, m_LeftHero.transform.localPosition.z);
                m_LeftHeroTweenP.duration = 0.0625f;
                m_LeftHeroTweenP.ResetToBeginning();
                m_LeftHeroTweenP.PlayForward();
                yield return new WaitForSeconds(0.0625f);

                m_LeftHeroTweenP.from = m_LeftHero.transform.localPosition;
                m_LeftHeroTweenP.to = new Vector3(m_LeftHero.transform.localPosition.x + 10f, m_LeftHero.transform.localPosition.y, m_LeftHero.transform.localPosition.z);
                m_LeftHeroTweenP.duration = 0.125f;
                m_LeftHeroTweenP.ResetToBeginning();
                m_LeftHeroTweenP.PlayForward();
                yield return new WaitForSeconds(0.125f);

                m_LeftHeroTweenP.from = m_LeftHero.transform.localPosition;
                m_LeftHeroTweenP.to = new Vector3(m_LeftHero.transform.localPosition.x, m_LeftHero.transform.localPosition.y, m_LeftHero.transform.localPosition.z);
                m_LeftHeroTweenP.duration = 0.0625f;
                m_LeftHeroTweenP.ResetToBeginning();
                m_LeftHeroTweenP.PlayForward();
                yield return new WaitForSeconds(0.0625f);
            }
            else if (m_NowDialog.cPos == _DIALOG_.Pos.RIGHT)
            {
                m_RightHeroTweenP.from = m_RightHero.transform.localPosition;
                m_RightHeroTweenP.to = new Vector3(m_RightHero.transform.localPosition.x + 10f, m_RightHero.transform.localPosition.y, m_RightHero.transform.localPosition.z);
                m_RightHeroTweenP.duration = 0.0625f;
                m_RightHeroTweenP.ResetToBeginning();
                m_RightHeroTweenP.PlayForward();
                yield return new WaitForSeconds(0.0625f);

                m_RightHeroTweenP.from = m_RightHero.transform.localPosition;
                m_RightHeroTweenP.to = new Vector3(m_RightHero.transform.localPosition.x - 10f, m_RightHero.transform.localPosition.y, m_RightHero.transform.localPosition.z);
                m_RightHeroTweenP.duration = 0.125f;
                m_RightHeroTweenP.ResetToBeginning();
                m_RightHeroTweenP.PlayForward();
                yield return new WaitForSeconds(0.125f);

                m_RightHeroTweenP.from = m_RightHero.transform.localPosition;
                m_RightHeroTweenP.to = new Vector3(m_RightHero.transform.localPosition.x, m_RightHero.transform.localPosition.y, m_RightHero.transform.localPosition.z);
                m_RightHeroTweenP.duration = 0.0625f;
                m_RightHeroTweenP.ResetToBeginning();
                m_RightHeroTweenP.PlayForward();
                yield return new WaitForSeconds(0.0625f);
            }
            else if (m_NowDialog.cPos == _DIALOG_.Pos.MIDDLE)
            {
                m_MidHeroTweenP.from = m_MidHero.transform.localPosition;
                m_MidHeroTweenP.to = new Vector3(m_MidHero.transform.localPosition.x - 10f, m_MidHero.transform.localPosition.y, m_MidHero.transform.localPosition.z);
                m_MidHeroTweenP.duration = 0.0625f;
                m_MidHeroTweenP.ResetToBeginning();
                m_MidHeroTweenP.PlayForward();
                yield return new WaitForSeconds(0.0625f);

                m_MidHeroTweenP.from = m_MidHero.transform.localPosition;
                m_MidHeroTweenP.to = new Vector3(m_MidHero.transform.localPosition.x + 10f, m_MidHero.transform.localPosition.y, m_MidHero.transform.localPosition.z);
                m_MidHeroTweenP.duration = 0.125f;
                m_MidHeroTweenP.ResetToBeginning();
                m_MidHeroTweenP.PlayForward();
                yield return new WaitForSeconds(0.125f);

                m_MidHeroTweenP.from = m_MidHero.transform.localPosition;
                m_MidHeroTweenP.to = new Vector3(m_MidHero.transform.localPosition.x, m_MidHero.transform.localPosition.y, m_MidHero.transform.localPosition.z);
                m_MidHeroTweenP.duration = 0.0625f;
                m_MidHeroTweenP.ResetToBeginning();
                m_MidHeroTweenP.PlayForward();
                yield return new WaitForSeconds(0.0625f);
            }
        }
        else if (m_NowDialog.cEffect == _DIALOG_.Effect.UpShake)
        {
            if (m_NowDialog.cPos == _DIALOG_.Pos.LEFT)
            {
                // Same pattern vertically: up 10, back down 10, then a hold, 0.25 s in all.
                m_LeftHeroTweenP.from = m_LeftHero.transform.localPosition;
                m_LeftHeroTweenP.to = new Vector3(m_LeftHero.transform.localPosition.x, m_LeftHero.transform.localPosition.y + 10f, m_LeftHero.transform.localPosition.z);
                m_LeftHeroTweenP.duration = 0.0625f;
                m_LeftHeroTweenP.ResetToBeginning();
                m_LeftHeroTweenP.PlayForward();
                yield return new WaitForSeconds(0.0625f);

                m_LeftHeroTweenP.from = m_LeftHero.transform.localPosition;
                m_LeftHeroTweenP.to = new Vector3(m_LeftHero.transform.localPosition.x, m_LeftHero.transform.localPosition.y - 10f, m_LeftHero.transform.localPosition.z);
                m_LeftHeroTweenP.duration = 0.125f;
                m_LeftHeroTweenP.ResetToBeginning();
                m_LeftHeroTweenP.PlayForward();
                yield return new WaitForSeconds(0.125f);

                m_LeftHeroTweenP.from = m_LeftHero.transform.localPosition;
                m_LeftHeroTweenP.to = new Vector3(m_LeftHero.transform.localPosition.x, m_LeftHero.transform.localPosition.y, m_LeftHero.transform.localPosition.z);
                m_LeftHeroTweenP.duration = 0.0625f;
                m_LeftHeroTweenP.ResetToBeginning();
                m_LeftHeroTweenP.PlayForward();
                yield return new WaitForSeconds(0.0625f);
            }
            else if (m_NowDialog.cPos == _DIALOG_.Pos.RIGHT)
            {
                m_RightHeroTweenP.from = m_RightHero.transform.localPosition;
                m_RightHeroTweenP.to = new Vector3(m_RightHero.transform.localPosition.x, m_RightHero.transform.localPosition.y + 10f, m_RightHero.transform.localPosition.z);
                m_RightHeroTweenP.duration = 0.0625f;
                m_RightHeroTweenP.ResetToBeginning();
                m_RightHeroTweenP.PlayForward();
                yield return new WaitForSeconds(0.0625f);

                m_RightHeroTweenP.from = m_RightHero.transform.localPosition;
                m_RightHeroTweenP.to = new Vector3(m_RightHero.transform.localPosition.x, m_RightHero.transform.localPosition.y - 10f, m_RightHero.transform.localPosition.z);
                m_RightHeroTweenP.duration = 0.125f;
                m_RightHeroTweenP.ResetToBeginning();
                m_RightHeroTweenP.PlayForward();
                yield return new WaitForSeconds(0.125f);

                m_RightHeroTweenP.from = m_RightHero.transform.localPosition;
                m_RightHeroTweenP.to = new Vector3(m_RightHero.transform.localPosition.x, m_RightHero.transform.localPosition.y, m_RightHero.transform.localPosition.z);
                m_RightHeroTweenP.duration = 0.0625f;
                m_RightHeroTweenP.ResetToBeginning();
                m_RightHeroTweenP.PlayForward();
                yield return new WaitForSeconds(0.0625f);
            }
            else if (m_NowDialog.cPos == _DIALOG_.Pos.MIDDLE)
            {
                m_MidHeroTweenP.from = m_MidHero.transform.localPosition;
                m_MidHeroTweenP.to = new Vector3(m_MidHero.transform.localPosition.x, m_MidHero.transform.localPosition.y + 10f, m_MidHero.transform.localPosition.z);
                m_MidHeroTweenP.duration = 0.0625f;
                m_MidHeroTweenP.ResetToBeginning();
                m_MidHeroTweenP.PlayForward();
                yield return new WaitForSeconds(0.0625f);

                m_MidHeroTweenP.from = m_MidHero.transform.localPosition;
                m_MidHeroTweenP.to = new Vector3(m_MidHero.transform.localPosition.x, m_MidHero.transform.localPosition.y - 10f, m_MidHero.transform.localPosition.z);
                m_MidHeroTweenP.duration = 0.125f;
                m_MidHeroTweenP.ResetToBeginning();
                m_MidHeroTweenP.PlayForward();
                yield return new WaitForSeconds(0.125f);

                m_MidHeroTweenP.from = m_MidHero.transform.localPosition;
                m_MidHeroTweenP.to = new Vector3(m_MidHero.transform.localPosition.x, m_MidHero.transform.localPosition.y, m_MidHero.transform.localPosition.z);
                m_MidHeroTweenP.duration = 0.0625f;
                m_MidHeroTweenP.ResetToBeginning();
                m_MidHeroTweenP.PlayForward();
                yield return new WaitForSeconds(0.0625f);
            }
        }
        else if (m_NowDialog.cEffect == _DIALOG_.Effect.EaseFlashWhite)
        {
            // The EaseFlash variants start an overlay fully opaque and fade it out over 1 s. The
            // Flash variants fade it in over 2 s and out over 2 s, 4 s before the button is
            // re-armed.
            m_EffectWhiteTweenA.from = 1;
            m_EffectWhiteTweenA.to = 0;
            m_EffectWhiteTweenA.duration = 1f;
            m_EffectWhiteTweenA.ResetToBeginning();
            m_EffectWhiteTweenA.PlayForward();
            yield return new WaitForSeconds(1f);
        }
        else if (m_NowDialog.cEffect == _DIALOG_.Effect.EaseFlashBlack)
        {
            m_EffectBlackTweenA.from = 1;
            m_EffectBlackTweenA.to = 0;
            m_EffectBlackTweenA.duration = 1f;
            m_EffectBlackTweenA.ResetToBeginning();
            m_EffectBlackTweenA.PlayForward();
            yield return new WaitForSeconds(1f);
        }
        else if (m_NowDialog.cEffect == _DIALOG_.Effect.FlashWhite)
        {
            m_EffectWhiteTweenA.from = 0;
            m_EffectWhiteTweenA.to = 1;
            m_EffectWhiteTweenA.duration = 2f;
            m_EffectWhiteTweenA.ResetToBeginning();
            m_EffectWhiteTweenA.PlayForward();
            yield return new WaitForSeconds(2f);

            m_EffectWhiteTweenA.from = 1;
            m_EffectWhiteTweenA.to = 0;
            m_EffectWhiteTweenA.duration = 2f;
            m_EffectWhiteTweenA.ResetToBeginning();
            m_EffectWhiteTweenA.PlayForward();
            yield return new WaitForSeconds(2f);
        }
        else if (m_NowDialog.cEffect == _DIALOG_.Effect.FlashBlack)
        {
            m_EffectBlackTweenA.from = 0;
            m_EffectBlackTweenA.to = 1;
            m_EffectBlackTweenA.duration = 2f;
            m_EffectBlackTweenA.ResetToBeginning();
            m_EffectBlackTweenA.PlayForward();
            yield return new WaitForSeconds(2f);

            m_EffectBlackTweenA.from = 1;
            m_EffectBlackTweenA.to = 0;
            m_EffectBlackTweenA.duration = 2f;
            m_EffectBlackTweenA.ResetToBeginning();
            m_EffectBlackTweenA.PlayForward();
            yield return new WaitForSeconds(2f);
        }
        // Reached for every effect type, none included, so the line becomes advanceable as soon as
        // its effect ends. CheckNext removes the handler again when it advances.
        m_bShowing = false;
        UIEventListener.Get(m_NextBtn).onClick = ClickTalk;
    }
}
