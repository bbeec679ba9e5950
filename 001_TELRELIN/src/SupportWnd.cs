/*
 * Room lobby screen with two decorative heroes and two door tweens. SetStageDetail supplies the
 * callbacks and a type byte, and Start wires up the three buttons and spawns the heroes from hero
 * data ids 320 and 312 in an idle loop. Creating a room plays a one-shot attack on both heroes and
 * the left door tween, and help plays the right door tween. CreateNewRoom and HelpRoom are the
 * public entry points that invoke the matching callbacks, and ReSet returns the doors and heroes
 * to their idle start.
 */
using UnityEngine;
using System.Collections;
using GameData = TELRELIN.GameData;

public class SupportWnd : MonoBehaviour {

    public GameObject m_CreateNewRoomBtn;
    public GameObject m_HelpBtn;
    public GameObject m_EnterRoomBtn;
    public GameObject m_HeroArea;
    public TweenPosition m_LeftDoor;
    public TweenPosition m_RightDoor;
    public GameObject m_LHelpSprite;
    public UILabel m_InputRoomNameLabel;

    public delegate void SupportWndCreateNewRoomDelegate();
    public delegate void SupportWndHelpDelegate();
    public delegate void SupportWndFindDelegate(string roomName, byte cType);

    public SupportWndCreateNewRoomDelegate m_SupportWndCreateNewRoomDelegate;
    public SupportWndHelpDelegate m_SupportWndHelpDelegate;
    public SupportWndFindDelegate m_SupportWndFindDelegate;

    /// <summary>
    /// Type byte from SetStageDetail, sent with every room search. It stays 0 if SetStageDetail is
    /// never called.
    /// </summary>
    private byte m_Type;

    [HideInInspector]
    public GameObject m_LHeroSD;
    [HideInInspector]
    public GameObject m_RHeroSD;
    private SkeletonAnimation m_LHeroAni;
    private SkeletonAnimation m_RHeroAni;

    /// <summary>
    /// Needs to run before the player presses enter, since OnEnterRoomBtn reads m_Type and the find
    /// callback set here.
    /// </summary>
    public void SetStageDetail(byte type, SupportWndCreateNewRoomDelegate cFunc1, SupportWndHelpDelegate cFunc2, SupportWndFindDelegate cFunc3)
    {
        m_SupportWndCreateNewRoomDelegate = cFunc1;
        m_SupportWndHelpDelegate = cFunc2;
        m_SupportWndFindDelegate = cFunc3;

        m_Type = type;
    }
	// Use this for initialization
	void Start () 
    {
        UIEventListener.Get(m_CreateNewRoomBtn).onClick = this.OnCreateNewRoomBtn;
        UIEventListener.Get(m_HelpBtn).onClick = this.OnHelpBtn;
        UIEventListener.Get(m_EnterRoomBtn).onClick = this.OnEnterRoomBtn;

        GameData._HERODATA_ hero = GameData._GAMEDATA_<uint, GameData._HERODATA_>.GetData(320);
        // Any hero left over from an earlier run is destroyed before a new one is spawned.
        if (m_LHeroSD != null)
            GameObject.DestroyImmediate(m_LHeroSD);
        // The hero's pSprite names the folder under Data/MERC/ani that holds its animation prefab.
        string path = "Data/MERC/ani/" + hero.pSprite + "/ani";
        m_LHeroSD = GameObject.Instantiate(GData.dataLoadManager.LoadObject(path)) as GameObject;
        m_LHeroSD.layer = this.gameObject.layer;
        m_LHeroSD.transform.parent = m_HeroArea.transform;
        m_LHeroSD.transform.localPosition = new Vector3(-525f, -305f, 0);
        // The negative x scale mirrors the left hero. With fScale 1 its scale is (-1.4, 1.4, 0),
        // while the right hero gets (1.4, 1.4, 0).
        m_LHeroSD.transform.localScale = new Vector3(hero.fScale * -1.4f, hero.fScale * 1.4f, 0);
        m_LHeroAni = m_LHeroSD.GetComponent<SkeletonAnimation>();
        RenderQueueController.AddRenderQueueController(m_LHeroSD);
        if (m_LHeroAni != null)
        {
            m_LHeroAni.loop = true;
            // "fp" is the looping idle animation that ReSet also restores.
            m_LHeroAni.AnimationName = "fp";
        }

        GameData._HERODATA_ hero1 = GameData._GAMEDATA_<uint, GameData._HERODATA_>.GetData(312);
        if (m_RHeroSD != null)
            GameObject.DestroyImmediate(m_RHeroSD);
        string path1 = "Data/MERC/ani/" + hero1.pSprite + "/ani";
        m_RHeroSD = GameObject.Instantiate(GData.dataLoadManager.LoadObject(path1)) as GameObject;
        m_RHeroSD.layer = this.gameObject.layer;
        m_RHeroSD.transform.parent = m_HeroArea.transform;
        m_RHeroSD.transform.localPosition = new Vector3(-283f, -305f, 0);
        m_RHeroSD.transform.localScale = new Vector3(hero1.fScale * 1.4f, hero1.fScale * 1.4f, 0);
        m_RHeroAni = m_RHeroSD.GetComponent<SkeletonAnimation>();
        RenderQueueController.AddRenderQueueController(m_RHeroSD);
        if (m_RHeroAni != null)
        {
            m_RHeroAni.loop = true;
            m_RHeroAni.AnimationName = "fp";
        }
        StartCoroutine(ShowLHelpSprite());
	}

    private IEnumerator ShowLHelpSprite()
    {
        // The left help sprite appears half a second after Start.
        yield return new WaitForSeconds(.5f);
        m_LHelpSprite.SetActive(true);
    }

    /// <summary>
    /// Plays "at1" once on both heroes and starts the left door tween. The create callback itself
    /// runs only through CreateNewRoom.
    /// </summary>
    private void OnCreateNewRoomBtn(GameObject obj)
    {
        m_LHeroAni.AnimationName = "at1";
        m_LHeroAni.loop = false;
        m_LHeroAni.timeScale = 1f;
        m_RHeroAni.AnimationName = "at1";
        m_RHeroAni.loop = false;
        m_RHeroAni.timeScale = 1f;
        m_LeftDoor.Play(true);
    }

    public void CreateNewRoom()
    {
        if (m_SupportWndCreateNewRoomDelegate != null)
        {
            m_SupportWndCreateNewRoomDelegate();
        }
    }

    private void OnHelpBtn(GameObject obj)
    {
        // Only the door tween plays here; the help callback runs through HelpRoom.
        m_RightDoor.Play(true);
    }

    public void HelpRoom()
    {
        if (m_SupportWndHelpDelegate != null)
        {
            m_SupportWndHelpDelegate();
        }
    }

    private void OnEnterRoomBtn(GameObject obj)
    {
        // An empty room name sends nothing.
        if (m_InputRoomNameLabel.text != string.Empty)
            if (m_SupportWndFindDelegate != null)
            {
                m_SupportWndFindDelegate(m_InputRoomNameLabel.text, m_Type);
            }
    }

    /// <summary>
    /// Rewinds both door tweens and puts both heroes back on the looping "fp" animation, so the
    /// buttons can play their effects again.
    /// </summary>
    public void ReSet()
    {
        m_LeftDoor.ResetToBeginning();
        m_RightDoor.ResetToBeginning();

        m_LHeroAni.AnimationName = "fp";
        m_LHeroAni.loop = true;
        m_RHeroAni.AnimationName = "fp";
        m_RHeroAni.loop = true;
    }
}
