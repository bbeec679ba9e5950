/*
 * Plays the recruit animation as a chain of Unity coroutines that set NGUI sprite frames, spawn
 * particle prefabs and start NGUI tweens. Start loads four atlases and calls initial, which picks
 * machine sprites and small-light colors from MakeHeroWnd.g_Instance.m_DrawType and launches
 * OpenSceneAnim. That timeline shows the light columns, fades the black background, spawns the
 * character, starts the looping scene sprites and opens the side lamps, then hands control to
 * MakeHeroWnd through OpenReadyDialog. The later stages run only when the public OpenHeroKeyboard,
 * OpenProduceAnim and OpenCardAnim are called, while Skip stops every coroutine and calls
 * ShowDrawResult. m_SpecialShow adds the shaking, lid, fast-loop and swing effects.
 */
using System.Collections.Generic;
using System.Collections;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

//招募アニメ
public class MakeHeroAnim :  MonoBehaviour
{
    //アトラス
    UIAtlas             MakeHeroUI;
    /// <summary>
    /// These stay null until Start loads them. Every frame animation assigns one of them to its
    /// sprite before naming frames, so a frame number only resolves inside the atlas passed along
    /// with it.
    /// </summary>
    UIAtlas             MakeHeroUI01;
    UIAtlas             MakeHeroUI02;
    UIAtlas             MakeHeroUI03;
    //カメラshot用游戏物体
    public GameObject   m_SceneObject;
    //招募画面
    public MakeHeroWnd  m_MakeHeroWnd;

    //特殊演出開始
    public bool         m_SpecialShow;

    //シーンに使うUI ************************************

    //背景の黒
    public UISprite     m_BlackBG;
    //画面真ん中の柱
    public UISprite     m_SpriteBG;
    //水瓶ことのみのやつ
    public UISprite     m_WaterBottleBG;
    //PC(2台の奴)本体
    public UISprite     m_ComputerBG;
    //PC左下ボタン(バタバタ動く奴)
    public UISprite     m_LeftButtonBG;
    //PC右赤ちかちかするやつ
    public UISprite     m_RightRedLightBG;
    //キーボード
    public UISprite     m_KeyboardBG;
    //招募画面ホログラム台座の機械
    public GameObject   m_Machine;
    //機械本体の画像
    public UISprite     m_MachineImage;
    //バルブアイコン
    public UISprite     m_ValveIcon;
    //モード切替時回る奴
    public UISprite     m_Target;
    //ボタン画像
    public UISprite     m_ButtonSprite;
    //光る部分の左上
    public Transform    m_LeftTopLamps;
    //光る部分の左下
    public Transform    m_LeftUnderLamps;
    //光る部分の右上
    public Transform    m_RightTopLamps;
    //光る部分の右下
    public Transform    m_RightUnderLamps;
    //光る部分の左上ライトのオブジェクト
    private GameObject  m_LeftTopLight;
    //光る部分の左下ライトのオブジェクト
    private GameObject  m_LeftUnderLight;
    //光る部分の右上ライトのオブジェクト
    private GameObject  m_RightTopLight;
    //光る部分の右下ライトのオブジェクト
    private GameObject  m_RightUnderLight;
    //シーンに使うUIここまで ************************************

    //演出に使うUI ************************************

    //ビール柱
    public UISprite     m_Pillar;
    //三角の光
    public UISprite     m_TriangleLight;
    //丸い光
    public UISprite     m_RoundLight;
    //青い粉のやつストロボ
    public UISprite     m_BlueLight;
    //ストロボの白い光
    public UISprite     m_WhiteLight;
    //キャラクター
    [HideInInspector]
    public GameObject   m_SD;
    //アニメーション部分
    [HideInInspector]
    public SkeletonAnimation m_HeroAni;
    //演出に使うUIここまで ************************************

    private float       m_Speed;            //アニメーションの速さ
    /// <summary>
    /// Per-effect delays in seconds, set in Awake. Every use multiplies them by m_Speed, so with
    /// m_Speed 1 the pillar changes frame every 0.08 s.
    /// </summary>
    private float       m_PillarSpeed;
    private float       m_WaterSpeed;
    private float       m_ComputerSpeed;
    private float       m_ValveSpeed;
    private float       m_BlueLightSpeed;
    private float       m_WhiteLightSpeed;
    private float       m_OpenButtonSpeed;
    private float       m_SpecialWaterSpeed; 
    private float       m_SpecialComputerSpeed;
    private float       m_SpecialLightSpeed;
    
    //再生する演出の色指定保存用
    private Color       m_LeftTopColor          = new Color();
    /// <summary>
    /// Filled per draw type in OpenSideLightAnim and passed to EffectLight for the matching lamp.
    /// Until then each one is new Color(), all components zero.
    /// </summary>
    private Color       m_LeftUnderColor        = new Color();
    private Color       m_RightTopColor         = new Color();
    private Color       m_RightUnderColor       = new Color();
    //演出に使うエフェクトのリスト
    [HideInInspector]
    public List<GameObject> m_EffectObjList     = new List<GameObject>();
    /// <summary>
    /// 再生する演出の色指定保存用
    /// </summary>
    private List<Color> m_SmallEffectColorList    = new List<Color>();
    
    /// <summary>
    /// Awake runs before Start, so these delays are set before initial starts any coroutine that
    /// reads them. No method here sets m_SpecialShow to true; it is public so that it can be set
    /// from outside this class.
    /// </summary>
    void Awake()
    {
        m_SpecialShow = false;

        // Multiplies every delay and wait, so larger values play slower: at 2 a pillar frame lasts
        // 0.16 s instead of 0.08 s.
        m_Speed                 = 1;              //アニメーションの速さ
        m_PillarSpeed           = 0.08f;
        m_WaterSpeed            = 0.2f;
        m_ComputerSpeed         = 0.1f;
        m_ValveSpeed            = 0.5f;
        m_BlueLightSpeed        = 0.2f;
        m_WhiteLightSpeed       = 0.1f;
        m_OpenButtonSpeed       = 0.2f;
        m_SpecialWaterSpeed     = 0.1f;
        m_SpecialComputerSpeed  = 0.03f;
        m_SpecialLightSpeed     = 0.5f;
    }

    /// <summary>
    /// The atlases must be loaded before initial runs, because OpenSceneAnim passes them to
    /// SummSpritAni.
    /// </summary>
    void Start() 
    {
        MakeHeroUI      = GData.dataLoadManager.LoadAtlas("Atlas/MakeHeroUI/MakeHeroUI");
        MakeHeroUI01    = GData.dataLoadManager.LoadAtlas("Atlas/MakeHeroUI01/MakeHeroUI01");
        MakeHeroUI02    = GData.dataLoadManager.LoadAtlas("Atlas/MakeHeroUI02/MakeHeroUI02");
        MakeHeroUI03    = GData.dataLoadManager.LoadAtlas("Atlas/MakeHeroUI03/MakeHeroUI03");
        initial();
    }
    
    /// <summary>
    /// Each of the six handled draw types adds four colors, in the order EffectSmallLight reads
    /// them. The list is never cleared, so a second call appends four more, but only the first four
    /// are read. A draw type outside these cases adds nothing and keeps the sprites unchanged.
    /// </summary>
    public void initial()
    { 
        //招募モードによって再生する演出の色と機械の色を変える
        switch (MakeHeroWnd.g_Instance.m_DrawType)
        {
            case C2M_DrawCard.Colume.FriendNormal:
            case C2M_DrawCard.Colume.FriendFriendShip:
                m_MachineImage.spriteName = "0296";
                m_ValveIcon.spriteName = "0299";
                m_SmallEffectColorList.Add(new Color(1f, 0.73333335f, 0.11372549f));
                m_SmallEffectColorList.Add(new Color(1f, 0.73333335f, 0.11372549f));
                m_SmallEffectColorList.Add(new Color(1f, 0.73333335f, 0.11372549f));
                m_SmallEffectColorList.Add(new Color(1f, 0.73333335f, 0.11372549f));
                break;
            case C2M_DrawCard.Colume.ElvesNormal:
            case C2M_DrawCard.Colume.ElvesFriendShip:
                m_MachineImage.spriteName = "0297";
                m_ValveIcon.spriteName = "0299";
                m_SmallEffectColorList.Add(new Color(0.972549f, 0.84705883f, 0.3764706f));
                m_SmallEffectColorList.Add(new Color(0.49803922f, 0.9529412f, 0.08235294f));
                m_SmallEffectColorList.Add(new Color(0.3372549f, 0.93333334f, 0.6f));
                m_SmallEffectColorList.Add(new Color(0.27058825f, 0.5882353f, 0.9254902f));
                break;
            case C2M_DrawCard.Colume.StarNormal:
            case C2M_DrawCard.Colume.StarFriendShip:
                m_MachineImage.spriteName = "0298";
                m_ValveIcon.spriteName = "0303";
                m_SmallEffectColorList.Add(new Color(1f, 1f, 1f));
                m_SmallEffectColorList.Add(new Color(1f, 1f, 1f));
                m_SmallEffectColorList.Add(new Color(1f, 1f, 1f));
                m_SmallEffectColorList.Add(new Color(1f, 1f, 1f));
                break;
        }
        // The coroutine's first step waits one second, so the loading indicator is removed before
        // anything is shown.
        StartCoroutine(OpenSceneAnim());
        //ローディングは消す
        NowLoading.DestroyNowLoading();

    }



    //招募アニメ
    IEnumerator OpenSceneAnim()
    {
        // Nothing is shown for one second; after that the sound plays and MakeHeroWnd.HighRankHero
        // is called before the pillar appears.
        yield return new WaitForSeconds(1f);
        //SE
        GData.PlayAudioClip("02a", null);
        //招募ランク演出
        m_MakeHeroWnd.HighRankHero();

        m_Pillar.gameObject.SetActive(true);                                                                                        //ビール柱表示
        // Frames 280 to 286 are seven frames at 0.08 s, 0.56 s in all. The wait below is only 0.24
        // s, so the triangle and round lights start while the pillar shows about its fourth frame.
        StartCoroutine(SummSpritAni(m_Pillar, MakeHeroUI, 280, 286, m_PillarSpeed * m_Speed));                                      //ビール柱アニメ開始
        yield return new WaitForSeconds(m_PillarSpeed * m_Speed * 3);
        m_TriangleLight.gameObject.SetActive(true);                                                                                 //三角の光演出表示
        m_RoundLight.gameObject.SetActive(true);                                                                                    //丸い演出表示
        StartCoroutine(SummSpritAni(m_TriangleLight, MakeHeroUI, 290, 294, m_PillarSpeed * m_Speed));                               //三角光演出アニメ開始
        // The round light's atlas and frame range depend on the draw type. Any other type starts
        // no round-light animation, although the sprite has already been activated.
        switch (MakeHeroWnd.g_Instance.m_DrawType)                                                                                  
        {                                                                                                                           
            case C2M_DrawCard.Colume.FriendNormal:
            case C2M_DrawCard.Colume.FriendFriendShip:
            case C2M_DrawCard.Colume.ElvesNormal:
            case C2M_DrawCard.Colume.ElvesFriendShip:                                                                               
                StartCoroutine(SummSpritAni(m_RoundLight, MakeHeroUI02, 346, 348, m_PillarSpeed * m_Speed));                        //丸演出アニメ開始
                break;                                                                                                              
            case C2M_DrawCard.Colume.StarNormal:
            case C2M_DrawCard.Colume.StarFriendShip:
                StartCoroutine(SummSpritAni(m_RoundLight, MakeHeroUI, 287, 289, m_PillarSpeed * m_Speed));                          //丸演出アニメ開始
                break;                                                                                                              
        }

        // 0.08 × 5 = 0.4 s. Then m_BlackBG is tweened to alpha 0 over 0.3 s, the same length as
        // the wait that follows.
        yield return new WaitForSeconds(m_PillarSpeed * m_Speed * 5);
        TweenAlpha.Begin(m_BlackBG.gameObject, 0.3f, 0);                                                                            //画面暗くするように

        // AnimSD must run before any of the public stage methods, because it assigns m_SD and
        // m_HeroAni, which they use without a null check.
        AnimSD();                                                                                                                   //キャラクター召喚

        yield return new WaitForSeconds(0.3f);                                                                                      
        // The scene object is element 5 of MainScreenControll's m_DisAbleObj array, a fixed index.
        MainScreenControll.g_Instance.m_DisAbleObj[5].SetActive(true);                                                              //シーン表示
        StartCoroutine(WaterBottle());                                                                                              //水瓶アニメ開始
        // Reads the first four entries that initial put into m_SmallEffectColorList.
        EffectSmallLight(m_SmallEffectColorList);                                                                                   //水瓶上の光演出を作成
        // With loop set to true these frame animations bounce back and forth and never end on
        // their own. Only StopAllCoroutines in Skip, or destroying this object, halts them.
        StartCoroutine(SummSpritAni(m_LeftButtonBG, MakeHeroUI01, 328, 330, m_WaterSpeed * m_Speed, true));                         //PC左下回転ボタンアニメ開始
        StartCoroutine(SummSpritAni(m_RightRedLightBG, MakeHeroUI01, 331, 333, m_WaterSpeed * m_Speed, true));                      //PC右赤点滅アニメ開始

        // The one-shot PC frames 314 to 317 take 4 × 0.1 = 0.4 s. The 0.5 s wait below lets them
        // finish before the looped frames 318 to 320 start on the same sprite. A shorter wait
        // would leave two coroutines writing one sprite.
        StartCoroutine(SummSpritAni(m_ComputerBG, MakeHeroUI01, 314, 317, m_ComputerSpeed * m_Speed));                              //PCアニメ開始
        StartCoroutine(SummSpritAni(m_KeyboardBG, MakeHeroUI01, 321, 324, m_ComputerSpeed * m_Speed));                              //キーボードアニメ開始
        // Each such call adds another AudioSource component to this object.
        GData.PlayAudioClip("03d", gameObject.AddComponent<AudioSource>());                                                         //キーボード音再生
        yield return new WaitForSeconds(m_ComputerSpeed * m_Speed * 5);                                                             

        // stopTime is left at 0, so the effect is kept in m_EffectObjList instead of being
        // destroyed on a timer.
        SpecialEffect("sys_call02a2", gameObject.transform, new Vector3(0, 0, -200));                                               
        StartCoroutine(SummSpritAni(m_ComputerBG, MakeHeroUI01, 318, 320, m_ComputerSpeed * m_Speed, true));                        //PCアニメループ開始
        StartCoroutine(SummSpritAni(m_KeyboardBG, MakeHeroUI01, 325, 327, m_ComputerSpeed * m_Speed, true));                        //PCアニメループ開始
        StartCoroutine(OpenSideLightAnim());                                                                                        //召喚アニメ

        // OpenSideLightAnim waits the same 0.2 s before it lights the lamps, so the dialog opens
        // at about the same moment the lamp lights appear.
        yield return new WaitForSeconds(m_OpenButtonSpeed * m_Speed);
        m_MakeHeroWnd.OpenReadyDialog();                                                                                            //モード選択メニュー表示
    }

    /// <summary>
    /// キーボードアニメ
    /// </summary>
    public void OpenHeroKeyboard()
    {
        //ガイドボタン押したらキーボード操作アニメ
        m_HeroAni.loop = true;
        // m_HeroAni is null if AnimSD found no SkeletonAnimation on the loaded prefab.
        m_HeroAni.AnimationName = "key_re";
    }

    /// <summary>
    /// 召喚アニメ
    /// </summary>
    public void OpenProduceAnim()
    {
        // A 180-degree Y rotation turns the character to face the other way before the loop plays.
        m_SD.transform.localRotation = Quaternion.Euler(0, 180, 0);
        m_HeroAni.loop = true;
        m_HeroAni.AnimationName = "fp";
        StartCoroutine(OpenMachineAnim());                      //機械表示

        //特殊招募演出開始
        if (m_SpecialShow)
        {
            // The special branch starts new looping frame coroutines on the same sprites with
            // shorter delays: 0.1 s for the button and red light, 0.03 s for the PC and keyboard.
            StartCoroutine(MachineTremor());    //機械振動開始
            StartCoroutine(SummSpritAni(m_RoundLight, MakeHeroUI02, 395, 397, m_PillarSpeed * m_Speed));                    //特殊アニメ用丸光演出作動
            StartCoroutine(SummSpritAni(m_LeftButtonBG, MakeHeroUI01, 328, 330, m_SpecialWaterSpeed * m_Speed, true));      //PC左下回転ボタンアニメ開始
            StartCoroutine(SummSpritAni(m_RightRedLightBG, MakeHeroUI01, 331, 333, m_SpecialWaterSpeed * m_Speed, true));   //PC右赤点滅アニメ開始
            StartCoroutine(SummSpritAni(m_ComputerBG, MakeHeroUI01, 318, 320, m_SpecialComputerSpeed * m_Speed, true));     //PCアニメループ開始
            StartCoroutine(SummSpritAni(m_KeyboardBG, MakeHeroUI01, 325, 327, m_SpecialComputerSpeed * m_Speed, true));     //キーボードアニメループ開始
            // Passing true switches to the MakeHeroUI02 frames 389 to 394 only because
            // m_SpecialShow is also true on this path.
            StartCoroutine(WaterBottle(true));                                                                              //水瓶アニメ開始
            StartCoroutine(LightOpenOff(true));                                                                             //機械の蓋開放
        }

        // Runs in both the normal and the special case. Its first wait of 1.5 s outlasts the 0.6 s
        // valve sequence started above.
        StartCoroutine(DropCentralLightAnim());                 //ストロボアニメ
    }

    /// <summary>
    /// カード表示アニメ
    /// </summary>
    public void OpenCardAnim()
    {
        // Only starts the coroutine, so the cards are requested 1.1 s after this call returns.
        StartCoroutine(CardAnim());
    }
    /// <summary>
    /// 右側蓋開放演出
    /// </summary>
    /// <returns></returns>
    IEnumerator OpenSideLightAnim()
    {
        //ボタン押す演出
        StartCoroutine(SummSpritAni(m_ButtonSprite, MakeHeroUI01, 334, 336, m_OpenButtonSpeed * m_Speed));              

        // The button frames 334 to 336 take 0.2 s each, but only the first frame's time passes
        // before the lamp lights are created.
        yield return new WaitForSeconds(m_OpenButtonSpeed * m_Speed);
        // The Star types use (1, 1, 1) for all four lamps. A draw type outside these cases keeps
        // whatever colors the fields already hold.
        switch (MakeHeroWnd.g_Instance.m_DrawType)
        {
            case C2M_DrawCard.Colume.FriendNormal:
            case C2M_DrawCard.Colume.FriendFriendShip:
                m_LeftTopColor = new Color(0.8392157f, 0.72156864f, 0.52156866f);
                m_LeftUnderColor = new Color(0.8392157f, 0.72156864f, 0.52156866f);
                m_RightTopColor = new Color(0.8392157f, 0.72156864f, 0.52156866f);
                m_RightUnderColor = new Color(0.8392157f, 0.72156864f, 0.52156866f);

                break;
            case C2M_DrawCard.Colume.ElvesNormal:
            case C2M_DrawCard.Colume.ElvesFriendShip:
                m_LeftTopColor = new Color(0.5137255f, 0.62352943f, 0.6156863f);
                m_LeftUnderColor = new Color(0.7411765f, 0.8509804f, 0.49019608f);
                m_RightTopColor = new Color(0.8117647f, 0.4745098f, 0.6431373f);
                m_RightUnderColor = new Color(0.4862745f, 0.8509804f, 0.49803922f);
                break;
            case C2M_DrawCard.Colume.StarNormal:
            case C2M_DrawCard.Colume.StarFriendShip:
                m_LeftTopColor = new Color(1f, 1f, 1f);
                m_LeftUnderColor = new Color(1f, 1f, 1f);
                m_RightTopColor = new Color(1f, 1f, 1f);
                m_RightUnderColor = new Color(1f, 1f, 1f);
                break;
        }
        
        // The left and right lamps use the same offsets. The lower lights get an extra Z rotation
        // of 300. These objects are kept only in the four fields, not in m_EffectObjList.
        m_LeftTopLight = EffectLight(m_LeftTopLamps, new Vector3(-26, -7, 0), m_LeftTopColor);
        m_LeftUnderLight = EffectLight(m_LeftUnderLamps, new Vector3(-37, -76, 0), m_LeftUnderColor);
        m_RightTopLight = EffectLight(m_RightTopLamps, new Vector3(-26, -7, 0), m_RightTopColor);
        m_RightUnderLight = EffectLight(m_RightUnderLamps, new Vector3(-37, -76, 0), m_RightUnderColor);
        m_LeftTopLight.transform.localRotation = Quaternion.Euler(0, 180, 0);
        m_LeftUnderLight.transform.localRotation = Quaternion.Euler(0, 180, 300);
        m_RightTopLight.transform.localRotation = Quaternion.Euler(0, 180, 0);
        m_RightUnderLight.transform.localRotation = Quaternion.Euler(0, 180, 300);
    }

    /// <summary>
    /// 機械演出
    /// </summary>
    /// <returns></returns>
    IEnumerator OpenMachineAnim()
    {
        // Three valve frames each last 0.4 × 0.5 = 0.2 s, 0.6 s in all. Every frame has its own Y
        // position, and MakePixelPerfect resizes the widget to the new sprite's pixel size.
        switch (MakeHeroWnd.g_Instance.m_DrawType)
        {
            case C2M_DrawCard.Colume.FriendNormal:
            case C2M_DrawCard.Colume.FriendFriendShip:
            case C2M_DrawCard.Colume.ElvesNormal:
            case C2M_DrawCard.Colume.ElvesFriendShip:
                m_ValveIcon.spriteName = "0300";
                m_ValveIcon.transform.localPosition = new Vector3(0, -259, -5);
                m_ValveIcon.MakePixelPerfect();
                yield return new WaitForSeconds(0.4f * m_ValveSpeed * m_Speed);
                m_ValveIcon.spriteName = "0301";
                m_ValveIcon.transform.localPosition = new Vector3(0, -244, -5);
                m_ValveIcon.MakePixelPerfect();
                yield return new WaitForSeconds(0.4f * m_ValveSpeed * m_Speed);
                m_ValveIcon.spriteName = "0302";
                m_ValveIcon.transform.localPosition = new Vector3(0, -253, -5);
                m_ValveIcon.MakePixelPerfect();
                yield return new WaitForSeconds(0.4f * m_ValveSpeed * m_Speed);
                break;
            case C2M_DrawCard.Colume.StarNormal:
            case C2M_DrawCard.Colume.StarFriendShip:
                m_ValveIcon.spriteName = "0304";
                m_ValveIcon.transform.localPosition = new Vector3(0, -259, -5);
                m_ValveIcon.MakePixelPerfect();
                yield return new WaitForSeconds(0.4f * m_ValveSpeed * m_Speed);
                m_ValveIcon.spriteName = "0305";
                m_ValveIcon.transform.localPosition = new Vector3(0, -244, -5);
                m_ValveIcon.MakePixelPerfect();
                yield return new WaitForSeconds(0.4f * m_ValveSpeed * m_Speed);
                m_ValveIcon.spriteName = "0306";
                m_ValveIcon.transform.localPosition = new Vector3(0, -253, -5);
                m_ValveIcon.MakePixelPerfect();
                yield return new WaitForSeconds(0.4f * m_ValveSpeed * m_Speed);
                break;
        }

        // rot alternates between -60 and 60, one half-swing every 0.3 × 0.5 = 0.15 s.
        // m_SpecialShow is checked again after each half-swing, so clearing it ends the swing at
        // the next check.
        if (m_SpecialShow)
        {
            float rot = -60;
            while (m_SpecialShow)
            {
                TweenRotation.Begin(m_Target.gameObject, 0.3f * m_ValveSpeed * m_Speed, Quaternion.Euler(0, 0, rot));
                yield return new WaitForSeconds(0.3f * m_ValveSpeed * m_Speed);
                if (rot == -60)
                {
                    rot = 60;
                }
                else
                {
                    rot = -60;
                }
            }
        }
        else
        {
            // In the normal case the target makes one 1.5 s turn to -60 degrees and stops there.
            TweenRotation.Begin(m_Target.gameObject, 3f * m_ValveSpeed * m_Speed, Quaternion.Euler(0, 0, -60));
        }
    }

    /// <summary>
    /// ストロボ演
    /// </summary>
    /// <returns></returns>
    IEnumerator DropCentralLightAnim()
    {
        // 0.5 × 1 × 3 = 1.5 s before the character switches to the loop and the strobe starts.
        yield return new WaitForSeconds(m_ValveSpeed * m_Speed * 3);

        m_HeroAni.loop = true;
        m_HeroAni.AnimationName = "dg_re";

        m_BlueLight.gameObject.SetActive(true);
        StartCoroutine(SummSpritAni(m_BlueLight, MakeHeroUI01, 341, 342, m_BlueLightSpeed * m_Speed));
        StartCoroutine(SummSpritAni(m_BlueLight, MakeHeroUI03, 343, 345, m_BlueLightSpeed * m_Speed));

        Color changecolor = new Color(0.5803922f, 0.7254902f, 0.98039216f);
        // GetComponentsInChildren without an argument skips inactive objects, so only the sprites
        // active now are tinted, each over 0.2 s. In the special case the water bottle is left
        // untinted.
        UISprite[] SceneSprite = m_SceneObject.GetComponentsInChildren<UISprite>();
        foreach (var tar in SceneSprite)
        {
            if (m_SpecialShow && tar == m_WaterBottleBG)//演出の時は水瓶取ってみる
            {
                continue;
            }
            TweenColor.Begin(tar.gameObject, m_BlueLightSpeed * m_Speed, changecolor);
        }

        // 0.2 × 1.5 = 0.3 s pause before the white flash.
        yield return new WaitForSeconds(m_BlueLightSpeed * m_Speed * 1.5f);

        // Frames 354 to 361 are eight frames at 0.1 s, shown at half alpha, 0.8 s in all.
        int imageNum = 354;
        int endImage = 361;
        m_WhiteLight.alpha = .5f;
        m_WhiteLight.gameObject.SetActive(true);
        while (imageNum != endImage + 1)
        {
            m_WhiteLight.spriteName = imageNum.ToString("0000");
            m_WhiteLight.MakePixelPerfect();
            imageNum++;
            yield return new WaitForSeconds(m_WhiteLightSpeed * m_Speed);

            // imageNum has already moved past the frame just shown, so it reaches 357 after frames
            // 354 to 356 and their delays. The effect therefore fires 0.3 s into the flash and is
            // destroyed 1.1 s later.
            if (imageNum == 357)
            {
                //ストロボ光演出作動
                SpecialEffect("sys_call03", m_BlueLight.transform, new Vector3(0, 0, -300), 1.1f);
            }
        }

        //カードとかを出すための下準備
        m_MakeHeroWnd.ShowSD();

        // This last 0.1 s wait comes after ShowSD and is the end of the coroutine.
        yield return new WaitForSeconds(m_WhiteLightSpeed * m_Speed);
    }
    /// <summary>
    /// ストロボからのカード開始演出
    /// </summary>
    /// <returns></returns>
    IEnumerator CardAnim(float time = 1.1f)
    {
        //ストロボ光演出作動
        SpecialEffect("sys_call03", m_BlueLight.transform, new Vector3(0, 0, -300), 1.1f);
        // The default 1.1 s matches the strobe effect's lifetime, so the idle loop and the cards
        // start just as that effect is destroyed.
        yield return new WaitForSeconds(time);
        m_HeroAni.loop = true;
        m_HeroAni.AnimationName = "fp";
        // ShowHeroCards is started on this component, so Skip's StopAllCoroutines also stops it.
        StartCoroutine(m_MakeHeroWnd.ShowHeroCards());
    }

    /// <summary>
    /// 汎用演出作成用
    /// </summary>
    /// <param name="sprite">演出するスプライト</param>
    /// <param name="atlas">そのスプライトのアトラス</param>
    /// <param name="startImage">開始画像インデックス</param>
    /// <param name="endImage">終了画像インデックス</param>
    /// <param name="speed">速さ</param>
    /// <param name="loop">ループするか、リバースするか、しないか</param>
    /// <returns></returns>
    IEnumerator SummSpritAni(UISprite sprite, UIAtlas atlas, int startImage, int endImage, float speed, bool loop = false)
    {
        // In one-shot mode each frame from startImage to endImage is shown once, and the loop ends
        // after the last frame's delay. In loop mode with 328 to 330 the order is 328, 329, 330,
        // 330, 329, 328, 329, 330, 330, and so on. Reaching endImage + 1 resets imageNum to
        // endImage, so the exit condition is never met and the coroutine runs until it is stopped.
        int imageNum = startImage;
        bool addcount = true;
        sprite.atlas = atlas;

        while (imageNum != endImage + 1)
        {
            // Frame names are the number padded to four digits: 328 becomes "0328".
            sprite.spriteName = imageNum.ToString("0000");
            if (loop)
            {
                if (addcount)
                {
                    imageNum += 1;
                }
                else
                {
                    imageNum -= 1;
                }
                if (imageNum == startImage)
                {
                    addcount = true;
                }
                if (imageNum == endImage + 1)
                {
                    addcount = false;
                    imageNum = endImage;
                }
            }
            else
            {
                imageNum += 1;
            }
            yield return new WaitForSeconds(speed);
        }
    }

    /// <summary>
    /// エフェクト演出用
    /// </summary>
    /// <param name="effectName">エフェクト名</param>
    /// <param name="trans">労働先</param>
    /// <param name="mobile">移動量</param>
    void SpecialEffect(string effectName, Transform trans, Vector3 mobile, float stopTime = 0)
    {
        // With a non-zero stopTime the instance is destroyed that many seconds later. With zero it
        // is added to m_EffectObjList, and this class never destroys it.
        string effectFolder = "Data/par/Sys_effect/";
        GameObject g_effect = GameObject.Instantiate(GData.dataLoadManager.LoadObject(effectFolder + effectName)) as GameObject;
        GameMainObject.InitTransform(trans, g_effect.transform, mobile);
        NGUITools.SetLayer(g_effect, LayerMask.NameToLayer("Main"));
        RenderQueueController.AddRenderQueueController(g_effect);
        if (stopTime != 0)
        {
            Destroy(g_effect, stopTime);
        }
        else
        {
            m_EffectObjList.Add(g_effect);
        }
    }

    /// <summary>
    /// エフェクト演出用 光演出
    /// </summary>
    /// <param name="trans">労働先</param>
    /// <param name="mobile">移動量</param>
    GameObject EffectLight(Transform trans, Vector3 mobile, Color effectColor)
    {
        string effectName = "Data/par/Sys_effect/sys_light2";
        GameObject g_effect = GameObject.Instantiate(GData.dataLoadManager.LoadObject(effectName)) as GameObject;
        GameMainObject.InitTransform(trans, g_effect.transform, mobile);
        NGUITools.SetLayer(g_effect, LayerMask.NameToLayer("Main"));
        RenderQueueController.AddRenderQueueController(g_effect);
        ParticleSystem[] particles = g_effect.GetComponentsInChildren<ParticleSystem>();
        // The prefab must contain at least two ParticleSystems. Only the second one found by
        // GetComponentsInChildren gets the new start color.
        particles[1].startColor = effectColor;
        return g_effect;
    }

    /// <summary>
    /// エフェクト演出用 小光演出
    /// </summary>
    /// <param name="effectColor">各光の色</param>
    void EffectSmallLight(List<Color> effectColor)
    {
        // Creates four copies of the same prefab under m_MachineImage at offsets that mirror each
        // other about its center: (-60, -71), (-22, -88), (22, -88), (60, -71). effectColor must
        // hold at least four entries, and index i colors copy i. None of the copies is tracked in
        // m_EffectObjList.
        string effectName = "Data/par/Sys_effect/sys_light0";
        GameObject g_effect = GameObject.Instantiate(GData.dataLoadManager.LoadObject(effectName)) as GameObject;
        GameMainObject.InitTransform(m_MachineImage.gameObject.transform, g_effect.transform, new Vector3(-60, -71f, -1));
        NGUITools.SetLayer(g_effect, LayerMask.NameToLayer("Main"));
        RenderQueueController.AddRenderQueueController(g_effect);
        ParticleSystem[] particles = g_effect.GetComponentsInChildren<ParticleSystem>();
        particles[1].startColor = effectColor[0];

        GameObject g_effect01 = GameObject.Instantiate(GData.dataLoadManager.LoadObject(effectName)) as GameObject;
        GameMainObject.InitTransform(m_MachineImage.gameObject.transform, g_effect01.transform, new Vector3(-22f, -88f, -1));
        NGUITools.SetLayer(g_effect01, LayerMask.NameToLayer("Main"));
        RenderQueueController.AddRenderQueueController(g_effect01);
        ParticleSystem[] particles01 = g_effect01.GetComponentsInChildren<ParticleSystem>();
        particles01[1].startColor = effectColor[1];

        GameObject g_effect02 = GameObject.Instantiate(GData.dataLoadManager.LoadObject(effectName)) as GameObject;
        GameMainObject.InitTransform(m_MachineImage.gameObject.transform, g_effect02.transform, new Vector3(22f, -88f, -1));
        NGUITools.SetLayer(g_effect02, LayerMask.NameToLayer("Main"));
        RenderQueueController.AddRenderQueueController(g_effect02);
        ParticleSystem[] particles02 = g_effect02.GetComponentsInChildren<ParticleSystem>();
        particles02[1].startColor = effectColor[2];

        GameObject g_effect03 = GameObject.Instantiate(GData.dataLoadManager.LoadObject(effectName)) as GameObject;
        GameMainObject.InitTransform(m_MachineImage.gameObject.transform, g_effect03.transform, new Vector3(60f, -71f, -1));
        NGUITools.SetLayer(g_effect03, LayerMask.NameToLayer("Main"));
        RenderQueueController.AddRenderQueueController(g_effect03);
        ParticleSystem[] particles03 = g_effect03.GetComponentsInChildren<ParticleSystem>();
        particles03[1].startColor = effectColor[3];
    }

    /// <summary>
    /// 水瓶アニメ
    /// </summary>
    /// <param name="flag">特殊演出の時だけ使う</param>
    /// <returns></returns>
    IEnumerator WaterBottle(bool flag = false)
    {
        // imageNum only ever increases. With frames 308 to 313 the order is 308 to 313, then 308
        // twice, then 309 to 313 again, because the wrap resets imageNum and pauses the increment
        // for one tick. The loop never exits on its own.
        UIAtlas atlas = MakeHeroUI01;
        int imageNum = 308;
        int endImage = 313;
        int baseimage = 308;
        float speed = m_WaterSpeed;
        bool addcount = true;
        // Both the argument and m_SpecialShow must be true. Otherwise WaterBottle(true) plays the
        // normal frames at 0.2 s each.
        if (m_SpecialShow && flag)
        {
            atlas = MakeHeroUI02;
            imageNum = 389;
            endImage = 394;
            baseimage = 389;
            speed = m_SpecialWaterSpeed;
        }
        while (imageNum != endImage + 1)
        {
            m_WaterBottleBG.atlas = atlas;
            m_WaterBottleBG.spriteName = imageNum.ToString("0000");
            if (addcount)
            {
                imageNum += 1;
            }
            if (imageNum == baseimage)
            {
                addcount = true;
            }
            if (imageNum == endImage + 1)
            {
                addcount = false;
                imageNum = baseimage;
            }
            yield return new WaitForSeconds(speed * m_Speed);
        }
    }

    IEnumerator MachineTremor(bool flag = true)
    {
        // Destroys MakeHeroWnd's keyboard sound object, then plays the tremor sound on a newly
        // added AudioSource.
        Destroy(m_MakeHeroWnd.m_KeyBoardSound);
        GData.PlayAudioClip("02e", gameObject.AddComponent<AudioSource>());
        // flag is a local copy and is never changed inside, so the shaking goes on until this
        // component's coroutines are stopped or the object is destroyed. Each cycle takes 0.09 s,
        // moving the machine to y -20 and back to 0.
        while (flag)
        {
            TweenPosition.Begin(m_Machine, 0.045f, new Vector3(0, -20, 0));
            yield return new WaitForSeconds(0.045f);
            TweenPosition.Begin(m_Machine, 0.045f, new Vector3(0, 0, 0));
            yield return new WaitForSeconds(0.045f);
        }   
    }

    /// <summary>
    /// 機械の蓋開ける演出
    /// </summary>
    IEnumerator LightOpenOff(bool flag = true)
    {
        // The left lamps use Y 180 and the right lamps Y 0 with the same Z angles, so the two
        // sides mirror each other. The phases last 0.5 s, then 0.5 s, then the top pair turns in
        // 0.05 s, a 0.1 s wait, and the lower pair turns in 0.05 s.
        TweenRotation.Begin(m_LeftTopLamps.gameObject, m_SpecialLightSpeed * m_Speed, Quaternion.Euler(-1, 180, 350));
        TweenRotation.Begin(m_LeftUnderLamps.gameObject, m_SpecialLightSpeed * m_Speed, Quaternion.Euler(-1, 180, 5));
        TweenRotation.Begin(m_RightTopLamps.gameObject, m_SpecialLightSpeed * m_Speed, Quaternion.Euler(-1, 0, 350));
        TweenRotation.Begin(m_RightUnderLamps.gameObject, m_SpecialLightSpeed * m_Speed, Quaternion.Euler(-1, 0, 5));

        yield return new WaitForSeconds(m_SpecialLightSpeed * m_Speed);

        TweenRotation.Begin(m_LeftTopLamps.gameObject, m_SpecialLightSpeed * m_Speed, Quaternion.Euler(-1, 180, 82));
        TweenRotation.Begin(m_LeftUnderLamps.gameObject, m_SpecialLightSpeed * m_Speed, Quaternion.Euler(-1, 180, 280));
        TweenRotation.Begin(m_RightTopLamps.gameObject, m_SpecialLightSpeed * m_Speed, Quaternion.Euler(-1, 0, 82));
        TweenRotation.Begin(m_RightUnderLamps.gameObject, m_SpecialLightSpeed * m_Speed, Quaternion.Euler(-1, 0, 280));

        yield return new WaitForSeconds(m_SpecialLightSpeed * m_Speed);

        TweenRotation.Begin(m_LeftTopLamps.gameObject, 0.1f * m_SpecialLightSpeed * m_Speed, Quaternion.Euler(-1, 180, 30));
        TweenRotation.Begin(m_RightTopLamps.gameObject, 0.1f * m_SpecialLightSpeed * m_Speed, Quaternion.Euler(-1, 0, 30));
        yield return new WaitForSeconds(0.2f * m_SpecialLightSpeed * m_Speed);
        TweenRotation.Begin(m_RightUnderLamps.gameObject, 0.1f * m_SpecialLightSpeed * m_Speed, Quaternion.Euler(-1, 0, 328));
        TweenRotation.Begin(m_LeftUnderLamps.gameObject, 0.1f * m_SpecialLightSpeed * m_Speed, Quaternion.Euler(-1, 180, 328));
    }

    /// <summary>
    /// キャラ召喚アニメ
    /// </summary>
    public void AnimSD()
    {
        // The character prefab path is fixed, so every draw shows the same model. It is parented
        // to MakeHeroWnd's m_SDTrans and placed in the Main layer.
        string heroPath = "Data/MERC/ani/102_M/ani";
        m_SD = Instantiate(GData.dataLoadManager.LoadObject(heroPath)) as GameObject;
        m_SD.transform.parent = m_MakeHeroWnd.m_SDTrans;
        m_SD.transform.localPosition = new Vector3(-450f, -284f, -10f);
        NGUITools.SetLayer(m_SD, LayerMask.NameToLayer("Main"));
        m_HeroAni = m_SD.GetComponent<SkeletonAnimation>();
        RenderQueueController.AddRenderQueueController(m_SD);
        // This is the only null check on m_HeroAni. The stage methods set its animation directly.
        if (m_HeroAni != null)
        {
            m_HeroAni.loop = true;
            m_HeroAni.AnimationName = "fp";
        }
    }

    /// <summary>
    /// アニメーションを飛ばす
    /// </summary>
    /// <param name="obj"></param>
    public void Skip(GameObject obj)
    {
        // Stops every coroutine started by this component, including the looping frame animations
        // and ShowHeroCards if CardAnim started it. Tweens already begun run on their own target
        // objects and are not stopped here.
        StopAllCoroutines();
        m_MakeHeroWnd.ShowDrawResult();
        m_MakeHeroWnd.m_SkipBtn.GetComponent<BoxCollider>().enabled = false;
        GData.PlayAudioClip("011a", null);
        m_MakeHeroWnd.m_Target.SetActive(false);
        // The tremor is restarted only while m_KeyBoardSound is still non-null. MachineTremor
        // destroys that object as its first step, and Unity reports destroyed objects as null, so
        // a tremor that already ran does not lead to a restart here.
        if (m_SpecialShow && m_MakeHeroWnd.m_KeyBoardSound != null)
        {
            StartCoroutine(MachineTremor());
        }
    }
}
