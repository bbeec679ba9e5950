/*
 * Holds three UI classes. AlertWndForLVUP and AlertYesNoAddFriendWnd are modal dialogs that each
 * keep a static list of open instances. Creating a dialog adds it to its list, and Order restacks
 * the list by z, giving each later entry a more negative z and keeping the backdrop sprite enabled
 * only on the first. The level-up dialog shows old and new limits read from three level tables.
 * When it is the only one open, it first plays a shared effect object and then reveals its
 * contents. BaseWnd is a base for screens that slide child transforms between two x positions,
 * holding MainScreenControll.g_Lock while opening and calling MainScreenControll.NextStep when
 * leaving ends.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class AlertWndForLVUP : MonoBehaviour
{
    /// <summary>
    /// Open level-up dialogs in creation order. OnDestroy removes each entry, and index 0 is the
    /// dialog whose backdrop stays enabled.
    /// </summary>
    public static List<AlertWndForLVUP> g_Asks = new List<AlertWndForLVUP>();
    public UISprite m_BlackMark;
    public UILabel m_TitleLabel;
    public UILabel m_ContentLabel;
    public UILabel m_OldLV;
    public UILabel m_NewLV;
    public UILabel m_OldAP;
    public UILabel m_NewAP;
    public UILabel m_OldHeroFull;
    public UILabel m_NewHeroFull;
    public UILabel m_OldEquipFull;
    public UILabel m_NewEquipFull;
    public GameObject[] m_Buttons;
    public UILabel[] m_ButtonLabel;
    public GameObject m_OtherObjs;
    public AlertWndForLVUP.Func m_OKFunc;
    public AlertWndForLVUP.Func m_CancelFunc;
    public AlertWndForLVUP.Func m_ExtraFunc;
    public AlertWndForLVUP.Func m_ExitFunc;
    /// <summary>
    /// A single shared effect instance, reparented onto whichever dialog plays it. Awake
    /// dereferences it when no other dialog is open, so InitLvUpEffectObj must have succeeded
    /// before then.
    /// </summary>
    private static GameObject lvUpEffectObj;

    public static int AskCount
    {
        get
        {
            return AlertWndForLVUP.g_Asks.Count;
        }
    }

    public static void InitLvUpEffectObj()
    {
        // Runs once: later calls return while the instance exists. The loaded asset is replaced by
        // a clone of it, which stays hidden on the Main layer until a dialog shows it.
        if (null != AlertWndForLVUP.lvUpEffectObj)
            return;
        AlertWndForLVUP.lvUpEffectObj = GData.dataLoadManager.LoadObject("Data/par/Sys_effect/sys_lvup");
        if (null == AlertWndForLVUP.lvUpEffectObj)
            return;
        AlertWndForLVUP.lvUpEffectObj = UnityEngine.Object.Instantiate(AlertWndForLVUP.lvUpEffectObj) as GameObject;
        AlertWndForLVUP.lvUpEffectObj.SetActive(false);
        NGUITools.SetLayer(AlertWndForLVUP.lvUpEffectObj, LayerMask.NameToLayer("Main"));
    }

    private void Awake()
    {
        UIEventListener.Get(this.m_BlackMark.gameObject).onClick = new UIEventListener.VoidDelegate(this.ExitClick);
        // Only one- and two-button prefabs are wired. With two buttons the second acts like the
        // backdrop; with one there is no separate cancel button.
        if (this.m_Buttons.Length == 2)
        {
            UIEventListener.Get(this.m_Buttons[0]).onClick = new UIEventListener.VoidDelegate(this.EnterClick);
            UIEventListener.Get(this.m_Buttons[1]).onClick = new UIEventListener.VoidDelegate(this.ExitClick);
        }
        if (this.m_Buttons.Length == 1)
            UIEventListener.Get(this.m_Buttons[0]).onClick = new UIEventListener.VoidDelegate(this.EnterClick);
        // Awake runs before CreateCommonAskWnd adds this window to g_Asks, either on instantiation
        // or at SetActive(true) at the latest. The count therefore covers only other open dialogs,
        // so just the first of a stack plays the effect and its pop-in.
        if (AlertWndForLVUP.AskCount != 0)
            return;
        AlertWndForLVUP.lvUpEffectObj.transform.SetParent(this.transform);
        AlertWndForLVUP.lvUpEffectObj.transform.localPosition = new Vector3(0.0f, 180f, -5f);
        RenderQueueController.AddRenderQueueController(AlertWndForLVUP.lvUpEffectObj);
        AlertWndForLVUP.lvUpEffectObj.SetActive(true);
        this.StartCoroutine(this.ShowEffect(AlertWndForLVUP.lvUpEffectObj));
    }

    private void OnDestroy()
    {
        // Removing here covers every way the dialog can close, including Clear. Restacking then
        // hands the backdrop to the new first entry.
        AlertWndForLVUP.g_Asks.Remove(this);
        AlertWndForLVUP.Order();
    }

    protected static void Order()
    {
        for (int index = 0; index < AlertWndForLVUP.g_Asks.Count; ++index)
        {
            // Each later dialog gets 20 more units of negative world z: index 0 at -1400, index 1
            // at -1420, and so on.
            AlertWndForLVUP.g_Asks[index].transform.position = new Vector3(0.0f, 0.0f, (float) (-1400 - index * 20));
            AlertWndForLVUP.g_Asks[index].m_BlackMark.enabled = index == 0;
        }
    }

    public static AlertWndForLVUP CreateCommonAskWnd(string title, int oldlv, int nowlv, AlertWndForLVUP.Func ok, AlertWndForLVUP.Func cancel, AlertWndForLVUP ask)
    {
        GData.PlayAudioClip("05a2", (UnityEngine.AudioSource) null);
        if ((UnityEngine.Object) ask.m_TitleLabel != (UnityEngine.Object) null)
            ask.m_TitleLabel.text = title;
        long exp1 = TELRELIN.GameData._EXPDATA_.g_EnergyLimit.GetExp(oldlv);
        long exp2 = TELRELIN.GameData._EXPDATA_.g_EnergyLimit.GetExp(nowlv);
        long exp3 = TELRELIN.GameData._EXPDATA_.g_HeroLimit.GetExp(oldlv);
        long exp4 = TELRELIN.GameData._EXPDATA_.g_HeroLimit.GetExp(nowlv);
        long exp5 = TELRELIN.GameData._EXPDATA_.g_EquipLimit.GetExp(oldlv);
        long exp6 = TELRELIN.GameData._EXPDATA_.g_EquipLimit.GetExp(nowlv);
        ask.m_OldLV.text = oldlv.ToString();
        ask.m_NewLV.text = nowlv.ToString();
        ask.m_OldAP.text = exp1.ToString();
        ask.m_NewAP.text = exp2.ToString();
        ask.m_OldHeroFull.text = exp3.ToString();
        ask.m_NewHeroFull.text = exp4.ToString();
        ask.m_OldEquipFull.text = exp5.ToString();
        ask.m_NewEquipFull.text = exp6.ToString();
        ask.m_OKFunc = ok;
        ask.m_CancelFunc = cancel;
        // The dialog is registered and restacked only after all its labels and callbacks are set.
        ask.transform.parent = GData.m_MainPanel.transform;
        ask.gameObject.SetActive(true);
        AlertWndForLVUP.g_Asks.Add(ask);
        AlertWndForLVUP.Order();
        return ask;
    }

    public static AlertWndForLVUP CreateCommonAskWnd(string title, int oldlv, int nowlv, AlertWndForLVUP.Func ok = null, AlertWndForLVUP.Func cancel = null)
    {
        // Returns null if the prefab does not load. Otherwise the first button's text comes from
        // string-table entry 1018 and the overload above does the rest.
        AlertWndForLVUP component = GData.dataLoadManager.LoadUI<AlertWndForLVUP>("THSGUIEx/Common/AlertWndForLVUP", true);
        if ((UnityEngine.Object)component == (UnityEngine.Object)null)
            return (AlertWndForLVUP)null;
        component.m_ButtonLabel[0].text = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1018u).pString;
        return AlertWndForLVUP.CreateCommonAskWnd(title, oldlv, nowlv, ok, cancel, component);
    }

    public static void Clear()
    {
        // Destroy is deferred, so the Remove calls in OnDestroy run after the list has already
        // been emptied and find nothing.
        for (int index = 0; index < AlertWndForLVUP.g_Asks.Count; ++index)
            UnityEngine.Object.Destroy((UnityEngine.Object)AlertWndForLVUP.g_Asks[index].gameObject);
        AlertWndForLVUP.g_Asks.Clear();
    }

    private void EnterClick(GameObject obj)
    {
        // A callback that returns false keeps the dialog open. With no callback, the click just
        // closes it.
        if (this.m_OKFunc != null && !this.m_OKFunc())
            return;
        UnityEngine.Object.Destroy((UnityEngine.Object)this.gameObject);
    }

    private void ExitClick(GameObject obj)
    {
        // When m_ExitFunc is set, it replaces m_CancelFunc for the backdrop and the second button.
        // Either callback returning false keeps the dialog open.
        if (this.m_ExitFunc != null)
        {
            if (!this.m_ExitFunc())
                return;
            UnityEngine.Object.Destroy((UnityEngine.Object)this.gameObject);
        }
        else
        {
            if (this.m_CancelFunc != null && !this.m_CancelFunc())
                return;
            UnityEngine.Object.Destroy((UnityEngine.Object)this.gameObject);
        }
    }

    private System.Collections.IEnumerator ShowDialogEffect()
    {
        this.m_OtherObjs.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
        UIPanel uiPanel = this.m_OtherObjs.GetComponent<UIPanel>();
        uiPanel.alpha = 0.0f;
        // Same pop-in as the reward dialog: about ten frames of +0.1 to scale and alpha, then the
        // scale is set back to 1.
        while ((double)uiPanel.alpha < 1.0)
        {
            this.m_OtherObjs.transform.localScale += new Vector3(0.1f, 0.1f, 0.0f);
            uiPanel.alpha += 0.1f;
            yield return (object)new WaitForEndOfFrame();
        }
        yield return (object)new WaitForEndOfFrame();
        this.m_OtherObjs.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    private System.Collections.IEnumerator ShowEffect(GameObject effectObject)
    {
        // For two seconds the contents are hidden and the backdrop ignores clicks, so the effect
        // cannot be dismissed. Afterwards the effect is hidden and detached so later destruction
        // of this dialog does not take it along, and the exit handler is attached again.
        this.m_OtherObjs.SetActive(false);
        UIEventListener.Get(this.m_BlackMark.gameObject).onClick = (UIEventListener.VoidDelegate)null;
        yield return (object)new WaitForSeconds(2f);
        AlertWndForLVUP.lvUpEffectObj.SetActive(false);
        AlertWndForLVUP.lvUpEffectObj.transform.SetParent((Transform)null);
        this.m_OtherObjs.SetActive(true);
        UIEventListener.Get(this.m_BlackMark.gameObject).onClick = new UIEventListener.VoidDelegate(this.ExitClick);
        this.StartCoroutine(this.ShowDialogEffect());
    }

    /// <summary>
    /// The return value decides whether the dialog closes.
    /// </summary>
    public delegate bool Func();
}

public class AlertYesNoAddFriendWnd : MonoBehaviour
{
    /// <summary>
    /// A separate stack from the level-up dialogs. Entries leave it only through the two click
    /// handlers.
    /// </summary>
    public static List<AlertYesNoAddFriendWnd> g_Asks = new List<AlertYesNoAddFriendWnd>();
    public UISprite m_BlackMark;
    public UILabel m_TitleLabel;
    public UILabel m_PlayerName;
    public UILabel m_Level;
    public UISprite m_Icon;
    public GameObject m_OKBtn;
    public GameObject m_CancelBtn;
    public AlertYesNoAddFriendWnd.Func m_OKFunc;
    public GameObject m_OtherObjs;
    private TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_FRIEND_DATA m_Friend;

    private void Start()
    {
        UIEventListener.Get(this.m_OKBtn).onClick = new UIEventListener.VoidDelegate(this.EnterClick);
        UIEventListener.Get(this.m_CancelBtn).onClick = new UIEventListener.VoidDelegate(this.ExitClick);
        // Unlike the level-up dialog, every instance plays the pop-in.
        this.StartCoroutine(this.ShowDialogEffect());
    }

    public static AlertYesNoAddFriendWnd CreateYesNoWnd(string title, string patch, TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_FRIEND_DATA Friend, AlertYesNoAddFriendWnd.Func ok)
    {
        AlertYesNoAddFriendWnd component = GData.dataLoadManager.LoadUI<AlertYesNoAddFriendWnd>("THSGUIEx/Common/AlertYesNoAddFriendWnd", true);
        if ((UnityEngine.Object)component == (UnityEngine.Object)null)
            return (AlertYesNoAddFriendWnd)null;
        AudioClip audioClip = GData.dataLoadManager.LoadAudioClip("Data/snd913");
        if ((UnityEngine.Object)audioClip != (UnityEngine.Object)null)
            NGUITools.PlaySound(audioClip);
        // A null or empty title keeps the prefab's title text.
        if (title != null && title != string.Empty)
            component.m_TitleLabel.text = title;
        if (Friend != null)
            component.m_Friend = Friend;
        component.m_Icon.atlas = GData.dataLoadManager.LoadHeroAtlas("Data/ICON/merc1/merc1", component.gameObject);
        component.m_Icon.spriteName = Friend.Leader.HeroData.pSprite.ToString();
        component.m_PlayerName.text = Friend.pFriendName;
        // The level is shown as "LV." followed by iLevel, for example LV.25.
        component.m_Level.text = "LV." + Friend.iLevel.ToString();
        component.m_OKFunc = ok;
        component.transform.parent = GData.m_MainPanel.transform;
        component.gameObject.SetActive(true);
        AlertYesNoAddFriendWnd.g_Asks.Add(component);
        AlertYesNoAddFriendWnd.Order();
        return component;
    }

    protected static void Order()
    {
        for (int index = 0; index < AlertYesNoAddFriendWnd.g_Asks.Count; ++index)
        {
            // Restacks from z -1300 in steps of 30 (-1300, -1330, -1360, …). Only index 0 keeps
            // its backdrop.
            AlertYesNoAddFriendWnd.g_Asks[index].transform.position = new Vector3(0.0f, 0.0f, (float) (-1300 - index * 30));
            AlertYesNoAddFriendWnd.g_Asks[index].m_BlackMark.enabled = index == 0;
        }
    }

    private void EnterClick(GameObject obj)
    {
        // Without both an OK callback and friend data, the OK button does nothing and the dialog
        // stays open.
        if (this.m_OKFunc == null || this.m_Friend == null)
            return;
        this.m_OKFunc(this.m_Friend);
        // Removal here does not call Order, so the remaining dialogs keep their z and backdrop
        // state until the next CreateYesNoWnd restacks them.
        AlertYesNoAddFriendWnd.g_Asks.Remove(this);
        UnityEngine.Object.Destroy((UnityEngine.Object)this.gameObject);
    }

    private void ExitClick(GameObject obj)
    {
        AlertYesNoAddFriendWnd.g_Asks.Remove(this);
        UnityEngine.Object.Destroy((UnityEngine.Object)this.gameObject);
    }

    private System.Collections.IEnumerator ShowDialogEffect()
    {
        this.m_OtherObjs.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
        UIPanel uiPanel = this.m_OtherObjs.GetComponent<UIPanel>();
        uiPanel.alpha = 0.0f;
        while ((double)uiPanel.alpha < 1.0)
        {
            this.m_OtherObjs.transform.localScale += new Vector3(0.1f, 0.1f, 0.0f);
            uiPanel.alpha += 0.1f;
            yield return (object)new WaitForEndOfFrame();
        }
        yield return (object)new WaitForEndOfFrame();
        this.m_OtherObjs.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    /// <summary>
    /// Receives the friend data the dialog was created with.
    /// </summary>
    public delegate void Func(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_FRIEND_DATA Friend);
}

public class BaseWnd : MonoBehaviour
{
    public MainScreenControll m_MainScreenControll;
    public UIPanel m_MainPanel;
    public GameObject m_Instance;
    /// <summary>
    /// Child transforms that slide. List order is the opening order, and Leave walks the list
    /// backwards.
    /// </summary>
    public List<Transform> m_Objs = new List<Transform>();
    /// <summary>
    /// Off-screen x that children start from and return to. m_OpenX is where they rest while open.
    /// </summary>
    public float m_LeaveX = 400f;
    public float m_OpenX;
    /// <summary>
    /// Seconds each slide takes. m_MoveTimeDelta is the extra start delay added after each visible
    /// child.
    /// </summary>
    public float m_MoveSpeed = 0.1f;
    public float m_MoveTimeDelta = 0.05f;
    [HideInInspector]
    public Transform MyTransform;
    [HideInInspector]
    public Vector3 localPosition;
    [HideInInspector]
    public Vector3 localScale;
    [HideInInspector]
    public Quaternion localRotation;

    /// <summary>
    /// Caches the transform and its starting local position, scale and rotation for subclasses.
    /// </summary>
    protected virtual void Start()
    {
        this.m_MainScreenControll = MainScreenControll.g_Instance;
        this.MyTransform = this.transform;
        this.localPosition = this.MyTransform.localPosition;
        this.localScale = this.MyTransform.localScale;
        this.localRotation = this.MyTransform.localRotation;
    }

    protected virtual void Init()
    {
        foreach (Transform transform in this.m_Objs)
            transform.localPosition = new Vector3(this.m_LeaveX, transform.localPosition.y, transform.localPosition.z);
    }

    public virtual void Resume()
    {
    }

    public virtual void Open()
    {
        this.Init();
        this.StartCoroutine(this.TitleOpen());
        // With no panel or no children nothing moves, so the lock is released right away.
        // Otherwise the last child's OpenEffect releases it.
        if ((UnityEngine.Object)this.m_MainPanel != (UnityEngine.Object)null && this.m_Objs.Count > 0)
        {
            float DelayTime = 0.0f;
            for (int index = 0; index < this.m_Objs.Count; ++index)
            {
                this.StartCoroutine(this.OpenEffect(this.m_Objs[index], new Vector3(this.m_OpenX, this.m_Objs[index].localPosition.y, this.m_Objs[index].localPosition.z), DelayTime, index == this.m_Objs.Count - 1));
                // Visibility is tested at the child's current position, which Init has just set to
                // m_LeaveX. An invisible child does not add to the delay, so the next child starts
                // at the same time. Three visible children with m_MoveTimeDelta 0.05 start after
                // 0, 0.05 and 0.10 s.
                if (this.m_MainPanel.IsVisible(this.m_Objs[index].position))
                    DelayTime += this.m_MoveTimeDelta;
            }
        }
        else
            MainScreenControll.g_Lock = false;
    }

    public virtual void Leave()
    {
        if ((UnityEngine.Object)this.m_MainPanel != (UnityEngine.Object)null && this.m_Objs.Count > 0)
        {
            float DelayTime = 0.0f;
            // Children leave in reverse, so index 0 starts last and its LeaveEffect triggers
            // TitleLeave. With nothing to move, TitleLeave runs at once.
            for (int index = this.m_Objs.Count - 1; index >= 0; --index)
            {
                this.StartCoroutine(this.LeaveEffect(this.m_Objs[index], new Vector3(this.m_LeaveX, this.m_Objs[index].localPosition.y, this.m_Objs[index].localPosition.z), DelayTime, index == 0));
                if (this.m_MainPanel.IsVisible(this.m_Objs[index].position))
                    DelayTime += this.m_MoveTimeDelta;
            }
        }
        else
            this.StartCoroutine(this.TitleLeave());
    }

    public virtual void Back()
    {
        // g_Lock makes Back do nothing while a transition is running. The flag stays set until a
        // final OpenEffect or OnTimeout clears it.
        if (MainScreenControll.g_Lock)
            return;
        MainScreenControll.g_Lock = true;
        // Set before Leave so the value is in place by the time TitleLeave calls NextStep.
        this.m_MainScreenControll.m_NextAction = MainScreenControll.Action.BACK;
        this.Leave();
    }

    protected virtual void OnDestroy()
    {
        // Stops any slide still running so none continues on a destroyed window.
        this.StopAllCoroutines();
    }

    protected virtual void OnTimeout()
    {
        MainScreenControll.g_Lock = false;
    }

    protected virtual System.Collections.IEnumerator TitleOpen()
    {
        // Hook for subclasses; the base version does nothing.
        yield break;
    }

    protected virtual System.Collections.IEnumerator OpenEffect(Transform Obj, Vector3 DesLocalPos, float DelayTime, bool IsFinal)
    {
        yield return (object)new WaitForSeconds(DelayTime);
        Vector3 StartLocalPos = Obj.localPosition;
        float StartTime = Time.time;
        // Linear slide over m_MoveSpeed seconds from wherever the child sits after the delay; with
        // 0.1 s, 0.05 s in it is halfway. The assignment after the loop lands exactly on the
        // target.
        while ((double)Time.time - (double)StartTime < (double)this.m_MoveSpeed)
        {
            Obj.localPosition = Vector3.Lerp((Vector3)StartLocalPos, DesLocalPos, (Time.time - StartTime) / this.m_MoveSpeed);
            yield return (object)null;
        }
        Obj.localPosition = DesLocalPos;
        if (IsFinal)
            MainScreenControll.g_Lock = false;
    }

    /// <summary>
    /// The base leave ends by handing control to MainScreenControll.NextStep. A subclass that
    /// overrides this method takes over that hand-off.
    /// </summary>
    protected virtual System.Collections.IEnumerator TitleLeave()
    {
        this.m_MainScreenControll.NextStep();
        yield break;
    }

    protected virtual System.Collections.IEnumerator LeaveEffect(Transform Obj, Vector3 DesLocalPos, float DelayTime, bool IsFinal)
    {
        yield return (object)new WaitForSeconds(DelayTime);
        Vector3 StartLocalPos = Obj.localPosition;
        float StartTime = Time.time;
        while ((double)Time.time - (double)StartTime < (double)this.m_MoveSpeed)
        {
            Obj.localPosition = Vector3.Lerp((Vector3)StartLocalPos, DesLocalPos, (Time.time - StartTime) / this.m_MoveSpeed);
            yield return (object)null;
        }
        Obj.localPosition = DesLocalPos;
        // Only the child flagged final, the one started last, starts TitleLeave.
        if (IsFinal)
            this.StartCoroutine(this.TitleLeave());
    }
}
