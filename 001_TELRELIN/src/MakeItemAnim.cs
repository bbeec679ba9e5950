/*
 * Runs the timed animation of the equipment-making screen. Start loads three atlases, spawns the
 * hero skeleton and starts looping sprite animations, the door opening and the main Show timeline,
 * which calls m_MakeItemWnd at set points (ready dialog, next step, high-rank check, solution).
 * Effects are spawned by SpecialEffect and are either destroyed after a delay or kept in
 * m_Effectcall02a / m_EffectObjList. Skip sets isSkip so Show's remaining waits become zero, waits
 * for isComplete, stops every coroutine and sets the final pond frame and effects directly before
 * asking the window for the result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;

public class MakeItemAnim : MonoBehaviour 
{
    private UIAtlas atlas3 = null;
    private UIAtlas atlas4 = null;

    //装备制作界面自成图集
    private UIAtlas makeEquipUI = null;
    public MakeItemWnd m_MakeItemWnd;
    [HideInInspector]
    public bool m_SpecialShow = false;
    [HideInInspector]
    public GameObject m_Effectcall02a;
    public UISprite m_BGLight;
    public UISprite m_BGWateLeft;
    public UISprite m_BGWateRight;
    public GameObject m_DoorLeft;
    public GameObject m_DoorRight;
    public UISprite m_KnobLeft;
    public UISprite m_KnobRight;
    public UISprite m_Knob;
    public UISprite m_StretchLeft;
    public UISprite m_TurnTopLeft;
    public GameObject m_TurnLowerLeft;
    public UISprite m_SmallSwitchLeft;
    public UISprite m_BigSwitchLeft;
    public UISprite m_ExhaustOneLeft;
    public UISprite m_ExhaustTwoLeft;
    public UISprite m_StretchRight;
    public UISprite m_TurnTopRight;
    public GameObject m_TurnLowerRight;
    public UISprite m_SmallSwitchRight;
    public UISprite m_BigSwitchRight;
    public UISprite m_ExhaustOneRight;
    public UISprite m_ExhaustTwoRight;
    public GameObject m_Pond;
    public UISprite m_PondWate;
    [HideInInspector]
    public GameObject m_SD;
    [HideInInspector]
    public SkeletonAnimation m_HeroAni;

    //特效
    [HideInInspector]
    public List<GameObject> m_EffectObjList = new List<GameObject>();

    /// <summary>
    /// Global time multiplier: every duration and frame interval below is multiplied by it, so 2
    /// would play everything at half speed.
    /// </summary>
    private float m_Speed;
    private float m_LightSpeed;
    private float m_WateSpeed;
    private float m_DoorSpeed;
    private float m_KnobSpeed;
    private float m_TurnSpeed;
    private float m_PondWateSpeed;

    private bool isSkip = false;
    private bool isComplete = false;

    /// <summary>
    /// Sets the timing values in Awake so they are ready before Start reads them to launch
    /// coroutines.
    /// </summary>
    private void Awake()
    {
        m_Speed = 1;
        m_LightSpeed = 0.2f;
        m_WateSpeed = 0.1f;
        m_DoorSpeed = 1;
        m_KnobSpeed = 0.1f;
        m_TurnSpeed = 0.8f;
        m_PondWateSpeed = 0.1f;
    }

	// Use this for initialization
	void Start () 
	{
        //发光
        atlas3 = GData.dataLoadManager.LoadAtlas("Atlas/Atlas3", false);
        atlas4 = GData.dataLoadManager.LoadAtlas("Atlas/Atlas4", false);
        makeEquipUI = GData.dataLoadManager.LoadAtlas("Atlas/MakeEquipUI/MakeEquipUI", false);
        // Runs first so m_SD and m_HeroAni exist before Show and the other coroutines set
        // animation names on the hero.
        AnimSD();
        // Ping-pong loops with loop=true: the light steps through frames 212–217 every 0.2 s and
        // the water through 179–184 every 0.1 s, until the coroutines are stopped.
        StartCoroutine(SummSpritAni(m_BGLight, atlas4, 212, 217, m_LightSpeed * m_Speed, true));
        StartCoroutine(SummSpritAni(m_BGWateLeft, atlas3, 179, 184, m_WateSpeed * m_Speed, true));
        StartCoroutine(SummSpritAni(m_BGWateRight, atlas3, 179, 184, m_WateSpeed * m_Speed, true));
        //门
        StartCoroutine(DoorAnim());

        StartCoroutine(Show());

        // stopTime 0 keeps these effects alive; sys_call02a is stored in m_Effectcall02a, the
        // other in m_EffectObjList.
        SpecialEffect("sys_call02", m_BGLight.gameObject.transform, new Vector3(0, -150, -254), 0);
        SpecialEffect("sys_call02a", m_BGLight.gameObject.transform, new Vector3(0, 228, -254), 0);

        MainScreenControll.g_Instance.m_DisAbleObj[5].SetActive(true);
    }

    /// <summary>
    /// 动画（门）
    /// </summary>
    /// <returns></returns>
    IEnumerator DoorAnim()
    {
        // Both doors slide for 1 s (m_DoorSpeed × m_Speed); the wait below matches that, so the
        // sound and knob swap happen once the doors arrive.
        TweenPosition.Begin(m_DoorLeft, m_DoorSpeed * m_Speed, new Vector3(8, 0, 0));
        TweenPosition.Begin(m_DoorRight, m_DoorSpeed * m_Speed, new Vector3(198, 0, 0));

        yield return new WaitForSeconds(m_DoorSpeed * m_Speed);

        GData.PlayAudioClip("03a", null);

        m_KnobLeft.gameObject.SetActive(false);
        m_KnobRight.gameObject.SetActive(false);

        m_Knob.gameObject.SetActive(true);

        // Plays knob frames 191–194 once, one every 0.1 s, and stays on 194.
        StartCoroutine(SummSpritAni(m_Knob, atlas3, 191, 194, m_KnobSpeed * m_Speed));
    }

    //散光动画
    public void AniAstigmatism()
    {
        StartCoroutine(Astigmatism());
    }
    //装备卡片动画
    public void AniCard()
    {
        StartCoroutine(CardAnim(1.1f));
    }

    /// <summary>
    /// With the default m_Speed of 1, the first effect lasts 3 s; after 0.5 s a sound and
    /// sys_call03 start, and 1.1 s later the hero loops "fp" and the window's ChangeShow(null)
    /// runs.
    /// </summary>
    IEnumerator Astigmatism()
    {
        if (TutorialWnd.g_Instance != null)
        {
            TutorialWnd.g_Instance.m_FingerObj.SetActive(false);
        }
        //散光
        if (m_SpecialShow)
        {
            SpecialEffect("sys_call05", m_PondWate.transform, new Vector3(0, -40, -620), 3f);
        }
        else
        {
            SpecialEffect("sys_call05b", m_PondWate.transform, new Vector3(0, -40, -620), 3f);
        }
        yield return new WaitForSeconds(0.5f);
        GData.PlayAudioClip("hit/snd059", null);
        SpecialEffect("sys_call03", m_PondWate.transform, new Vector3(0, 0, -750), 1.1f * m_Speed);
        yield return new WaitForSeconds(1.1f * m_Speed);
        m_HeroAni.loop = true;
        m_HeroAni.AnimationName = "fp";
        m_MakeItemWnd.ChangeShow(null);
    }

    /// <summary>
    /// The effect lifetime is fixed at 1.1 × m_Speed, while the wait before ShowEquipCards uses the
    /// time argument.
    /// </summary>
    IEnumerator CardAnim(float time=1.1f)
    {
        SpecialEffect("sys_call03", m_PondWate.transform, new Vector3(0, 0, -750), 1.1f * m_Speed);
        yield return new WaitForSeconds(time * m_Speed);
        m_MakeItemWnd.ShowEquipCards();
    }

    /// <summary>
    /// 冒泡
    /// </summary>
    /// <returns></returns>
    IEnumerator WaterBubble()
    {
        // With defaults the first bubble effect appears after 10 × 0.1 × 1 = 1 s and the second
        // 0.3 s later; both use stopTime 0 and so persist.
        yield return new WaitForSeconds(10 * m_PondWateSpeed * m_Speed);

        SpecialEffect("sys_call01", m_PondWate.transform, new Vector3(0, -46, -180), 0);

        yield return new WaitForSeconds(3 * m_PondWateSpeed * m_Speed);

        SpecialEffect("sys_call02b", m_PondWate.transform, new Vector3(0, 190, -275), 0);
    }

    /// <summary>
    /// 序列帧循环动画
    /// </summary>
    /// <param name="sprite">UISprite对象</param>
    /// <param name="atlas">图集</param>
    /// <param name="startImage">开始帧编号</param>
    /// <param name="endImage">结束帧编号</param>
    /// <param name="speed">动画速度</param>
    /// <param name="loop">是否循环</param>
    /// <returns></returns>
    IEnumerator SummSpritAni(UISprite sprite, UIAtlas atlas, int startImage, int endImage, float speed, bool loop = false)
    {
        // Each step sets one frame name and then waits speed seconds. Without loop, frames run
        // startImage..endImage once and the while ends after endImage is shown.
        int imageNum = startImage;
        bool addcount = true;
        sprite.atlas = atlas;
        // In loop mode imageNum is reset to endImage as soon as it reaches endImage+1, so this
        // condition stays true and the coroutine never ends on its own.
        while (imageNum != endImage + 1)
        {
            // Frame names are the number padded to four digits, e.g. 7 becomes "0007" and 212
            // becomes "0212".
            sprite.spriteName = imageNum.ToString("0000");

			if(loop == true){
				if(addcount==true){  
					imageNum = ++imageNum;
				}else{  
					imageNum = --imageNum;
				}
				if(imageNum==startImage){
					addcount = true;
				}
				// Trace for 212–217: shows 212…217, hits 218, turns to 217 and shows it again,
				// counts down to 212, turns up again. The top frame is shown twice per cycle, the
				// bottom frame once.
				if(imageNum==endImage+1){
					addcount = false;
					imageNum = endImage;
				}
			}else{
				++imageNum;
			}
            yield return new WaitForSeconds(speed);
        }
    }

    /// <summary>
    /// 播放特效
    /// </summary>
    /// <param name="effectName">特效名称</param>
    /// <param name="trans">位置变化</param>
    /// <param name="mobile">偏移量</param>
    /// <param name="stopTime">(非0)当前对象停留时间,单位秒</param>
    public void SpecialEffect(string effectName, Transform trans, Vector3 mobile, float stopTime = 0)
    {
        // Loads the prefab from this folder by name, instantiates it and places it through
        // InitTransform with trans and the offset mobile.
        string assetAdr = "Data/par/Sys_effect/";
        GameObject effectObj = (GameObject)Instantiate(GData.dataLoadManager.LoadObject(assetAdr + effectName));
        GameMainObject.InitTransform(trans, effectObj.transform, mobile);

        // Puts the whole effect hierarchy on the "Main" layer, as AnimSD does for the hero.
        NGUITools.SetLayer(effectObj, LayerMask.NameToLayer("Main"));

        RenderQueueController.AddRenderQueueController(effectObj);
        // A nonzero stopTime destroys the effect after that many seconds. Zero leaves it alive and
        // reachable through a field.
        if (stopTime != 0)
        {
            Destroy(effectObj, stopTime);
        }
        else
        {
            if (effectName == "sys_call02a")
            {
                // Only one sys_call02a reference is held; a second call would overwrite it.
                m_Effectcall02a = effectObj;
            }
            else
            {
                m_EffectObjList.Add(effectObj);
            }
        }
    }

    /// <summary>
    /// 渲染主角SD
    /// </summary>
    public void AnimSD()
    {
        // Loads and instantiates the hero prefab under m_MakeItemWnd.m_SDTrans at a fixed local
        // position.
        string assetAdr = "Data/MERC/ani/113_M/ani";
        m_SD = (GameObject)Instantiate(GData.dataLoadManager.LoadObject(assetAdr));

        m_SD.transform.parent = m_MakeItemWnd.m_SDTrans;
        m_SD.transform.localPosition = new Vector3(418f, 93f, 49f);
        NGUITools.SetLayer(m_SD, LayerMask.NameToLayer("Main"));

        m_HeroAni = m_SD.GetComponent<SkeletonAnimation>();

        RenderQueueController.AddRenderQueueController(m_SD);
        // The animation is set only when the prefab has a SkeletonAnimation; m_HeroAni stays null
        // otherwise.
        if (m_HeroAni != null)
        {
            m_HeroAni.loop = true;
            m_HeroAni.AnimationName = "fp";
        }
    }

    public IEnumerator Skip()
    {
        // Show reads isSkip only when it creates each wait, so a wait already running finishes its
        // full time; every later step then runs without delay.
        isSkip = true;

        // Blocks until Show sets isComplete, so the dialogs and window calls in Show have all run
        // before the state below is forced.
        yield return new WaitUntil(() => { return isComplete; });

        // Stops the looping sprite animations, WaterBubble and any other coroutine this component
        // started.
        this.StopAllCoroutines();

        GData.PlayAudioClip("011a", null);

        m_MakeItemWnd.m_EquipSprite.SetActive(false);
        m_MakeItemWnd.m_FingerSprite.gameObject.SetActive(false);
        m_MakeItemWnd.m_Solution.gameObject.SetActive(false);

        m_HeroAni.loop = true;
        m_HeroAni.AnimationName = "fp";


        // Creates the bubble effects WaterBubble would create, plus sys_call04ex, all kept alive.
        SpecialEffect("sys_call01", m_PondWate.transform, new Vector3(0, -46, -180), 0);
        SpecialEffect("sys_call02b", m_PondWate.transform, new Vector3(0, 190, -275), 0);
        SpecialEffect("sys_call04ex", m_PondWate.transform, new Vector3(0, -46, -180), 0);

        m_Pond.SetActive(true);
        if (m_SpecialShow)
        {
            // 0388 and 0178 are the last frames of the two pond sequences played in Show, so the
            // pond shows its finished image.
            m_PondWate.atlas = makeEquipUI;
            m_PondWate.spriteName = "0388";
        }
        else
        {
            m_PondWate.atlas = atlas3;
            m_PondWate.spriteName = "0178";
        }

        m_MakeItemWnd.ShowDrawResult();

        yield break;
    }

    /// <summary>
    /// 动画（主体）
    /// </summary>
    /// <returns></returns>
    public IEnumerator Show()
    {
        // Defaults give (1 + 0.1) × 1 = 1.1 s, the door time plus one knob frame interval.
        float delayTime = (m_DoorSpeed + m_KnobSpeed)*m_Speed;

        yield return new WaitForSeconds(isSkip ? 0f : delayTime);
        //门上的齿轮转动（左侧齿轮两个同时转动为顺）
        TweenRotation.Begin(m_TurnLowerLeft, m_TurnSpeed * m_Speed, Quaternion.Euler(new Vector3(0, 0, 358)));
        TweenRotation.Begin(m_TurnLowerRight, m_TurnSpeed * m_Speed, Quaternion.Euler(new Vector3(0, -180, 0)));
        TweenPosition.Begin(m_TurnLowerLeft, m_TurnSpeed * m_Speed, new Vector3(-264, 43, -8));
        TweenPosition.Begin(m_TurnLowerRight, m_TurnSpeed * m_Speed, new Vector3(253, 44, -8));

        TweenPosition.Begin(m_StretchLeft.gameObject, m_TurnSpeed * m_Speed, new Vector3(-297, 23, -2));
        TweenPosition.Begin(m_StretchRight.gameObject, m_TurnSpeed * m_Speed, new Vector3(286, 27, -2));

        TweenRotation.Begin(m_TurnTopLeft.gameObject, m_TurnSpeed * m_Speed, Quaternion.Euler(new Vector3(0, 0, -5)));
        TweenRotation.Begin(m_TurnTopRight.gameObject, m_TurnSpeed * m_Speed, Quaternion.Euler(new Vector3(0, -180, -5)));
        TweenPosition.Begin(m_TurnTopLeft.gameObject, m_TurnSpeed * m_Speed, new Vector3(-315, 159, -6));
        TweenPosition.Begin(m_TurnTopRight.gameObject, m_TurnSpeed * m_Speed, new Vector3(306, 159, -6));

        TweenRotation.Begin(m_ExhaustOneLeft.gameObject, m_TurnSpeed * m_Speed, Quaternion.Euler(new Vector3(0, 0, 0)));
        TweenRotation.Begin(m_ExhaustOneRight.gameObject, m_TurnSpeed * m_Speed, Quaternion.Euler(new Vector3(0, -180, 0)));
        TweenRotation.Begin(m_ExhaustTwoLeft.gameObject, m_TurnSpeed * m_Speed, Quaternion.Euler(new Vector3(0, 0, 0)));
        TweenRotation.Begin(m_ExhaustTwoRight.gameObject, m_TurnSpeed * m_Speed, Quaternion.Euler(new Vector3(0, -180, 0)));


        yield return new WaitForSeconds(isSkip ? 0f : m_TurnSpeed * m_Speed);

        //出现发配动作对话框
        m_MakeItemWnd.OpenReadyDialog();

        yield return new WaitForSeconds(isSkip ? 0f : 1f);
        //点击发配按钮 出现说话界面对话框
        m_MakeItemWnd.NextStepDialog();
        // "turn" plays once with loop false; Show waits 1.7 s before the switches move.
        m_HeroAni.loop = false;
        m_HeroAni.AnimationName = "turn";
        yield return new WaitForSeconds(isSkip ? 0f : 1.7f * m_Speed);

        GData.PlayAudioClip("03b", null);

        // Big switches play frames 207–209 once, 0.1 s per frame.
        StartCoroutine(SummSpritAni(m_BigSwitchLeft, atlas3, 207, 209, 0.1f * m_Speed));
        StartCoroutine(SummSpritAni(m_BigSwitchRight, atlas3, 207, 209, 0.1f * m_Speed));
        yield return new WaitForSeconds(isSkip ? 0f : 1.367f * m_Speed);

        GData.PlayAudioClip("03c", null);
        // Adds a new AudioSource component for this clip each time this line runs.
        GData.PlayAudioClip("03d", this.gameObject.AddComponent<AudioSource>());
        //大小开关拨动，装备制作动画
        m_Pond.SetActive(true);
        m_MakeItemWnd.HighRankEquip();
        if (m_SpecialShow)
        {
            // 22 pond frames at 0.1 s take 2.2 s; the 2.3 s wait below outlasts them, and
            // WaterBubble's effects land at 1 s and 1.3 s within it.
            StartCoroutine(SummSpritAni(m_PondWate, makeEquipUI, 367, 388, m_PondWateSpeed * m_Speed));
        }
        else
        {
            StartCoroutine(SummSpritAni(m_PondWate, atlas3, 157, 178, m_PondWateSpeed * m_Speed));
        }
        StartCoroutine(WaterBubble());

        yield return new WaitForSeconds(isSkip ? 0f : 23 * m_PondWateSpeed * m_Speed);
        //冒泡 出现解决动画

        m_HeroAni.loop = true;
        m_HeroAni.AnimationName = "fp";
        m_MakeItemWnd.OpenSolution();

        // Set last, after OpenSolution, so a waiting Skip only continues once the whole sequence
        // has run.
        isComplete = true;
    }
}
