/*
 * Drives one hero's battle card. It fills the profession, element and skill-target icons from
 * config data, then turns presses and drags on the hero portrait and equipment icon into numbered
 * callbacks for the owner. A press on a ready skill starts a drag that MoveAni follows each frame;
 * on release, UseSkill chooses between click, cancel and cast. A press on a cooling skill only
 * reports the cooldown and may open the detail panel. SetSkillCD runs the countdowns that clear
 * the cooldown masks, and SetDeath and SetRevive stop and reset that state. The press flag, the
 * pressed side and the drag start time are shared by these coroutines, and SetBattleHeroTip must
 * run first to wire the listeners and callbacks.
 */
using System;
using System.Collections;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

/// <summary>
/// 武将头像 Tips
/// </summary>
public class BattleHeroTip : MonoBehaviour
{
    /// <summary>
    /// Measured against seconds since the press. At 0, the in-area hint in MoveAni shows from the
    /// first frame of a drag.
    /// </summary>
    private const float fShowHintTime = 0.0f; //拖动 点击区分时间
    /// <summary>
    /// Seconds a press must last, on a cooling skill or outside the drop area, before callback 0
    /// asks for the skill detail panel.
    /// </summary>
    private const float fShowSkillDetailDelay = 0.3f; //显示技能详情延迟

    /// <summary>
    /// A circle skill's range divided by this size gives the drag object's scale.
    /// </summary>
    private const float m_MagicPicSize = 250.0f;	//技能光圈底图尺寸

    public UISprite m_BGSprite; //背景
    public UISprite m_LeftProfession; //左职业
    public UISprite m_LeftState; //左状态
    public UISprite m_RightProfession; //右职业
    public UISprite m_RightState; //右状态

    public GameObject m_LeftSkillHint; //武将技冷却完毕提示
    public GameObject m_RightSkillHint; //宝物技冷却完毕提示

    public UISprite m_HeroPic; //英雄头像
    public UISprite m_EquipPic; //装备头像

    public GameObject m_HeroSkillMaskObj; //武将技遮罩体
    public UISprite m_HeroSkillMask; //武将技遮罩
    public UILabel m_HeroSkillMaskLabel; //武将技CD文字

    public GameObject m_EquipSkillMaskObj; //宝物技遮罩体
    public UISprite m_EquipSkillMask; //宝物技遮罩
    public UILabel m_EquipSkillMaskLabel; //宝物技CD文字

    public GameObject m_DragObj; //拖拽物体

    public GameObject m_DragHitRange; //群攻区域提示
    public GameObject m_DragHitSigle; //单攻区域提示

    public GameObject m_DeathObj; //死亡遮罩

    public BattleHeroTipDelegate m_BattleHeroTipDelegate; //事件回调
    public ReviveDelegate m_ReviveDelegate;

    /// <summary>
    /// Key into BattleWnd.g_Instance.m_HeroObjs, and passed with every callback.
    /// </summary>
    [HideInInspector]
    public long m_lHeroID; //角色ID

    private _HERODATA_ m_XmlHeroData;
    private _EQUIPDATA_ m_XmlEquipData;

    [HideInInspector]
    public int m_HeroSkillAttRange; //武将技范围
    [HideInInspector]
    public int m_EquipSkillAttRange; //宝物技范围
    /// <summary>
    /// Cooldown length in seconds; the countdowns convert it to ticks at 10,000,000 per second.
    /// </summary>
    private float m_HeroSkillCDTime; //武将技CD
    private float m_EquipSkillCDTime; //宝物技CD

    private _SKILLDATA_.EffectRange m_HeroSkillEffectRange; //武将技范围限制
    private _SKILLDATA_.EffectRange m_EquipSkillEffectRange; //宝物技范围限制

    /// <summary>
    /// DateTime ticks when the hero cooldown began; SetRevive resets it to 0.
    /// </summary>
    private long m_StartHeroSkillCDTime; //武将技计时
    private long m_StartEquipSkillCDTime; //宝物技计时

    /// <summary>
    /// True when the last press was on the hero portrait, false for the equipment icon. MoveAni,
    /// UseSkill, ShowPressEffect and SetSkillDone read it to know which skill is in play.
    /// </summary>
    private bool m_bIsHeroSkill; //当前技能类型
    /// <summary>
    /// Mirrors the touch state. The MoveAni, ShowSkillDetail and ShowPressEffect loops run while it
    /// is true and end on the frame after it clears.
    /// </summary>
    private bool m_bPressState; //是否按下中
    private bool m_bIsDeath;
    private bool m_bDragging; //本次按下已开始拖动
    /// <summary>
    /// Time.time at the press that began a drag; MoveAni and UseSkill measure the hold against it.
    /// </summary>
    private float m_StartTime; //按下时间

    /// <summary>
    /// 初始化武将头像
    /// </summary>
    /// <param name="heroID">唯一ID</param>
    /// <param name="heroXID">配置ID</param>
    /// <param name="heroSkillAttRange">武将技范围</param>
    /// <param name="heroSkillCDTime">武将技时间</param>
    /// <param name="heroSkillEffectRange">武将技效果限制</param>
    /// <param name="equipXID">装备ID</param>
    /// <param name="equipSkillAttRange">装备技范围</param>
    /// <param name="equipSkillCDTime">装备技时间</param>
    /// <param name="equipSkillEffectRange">装备技效果限制</param>
    /// <param name="cFunc">回调函数</param>
    public void SetBattleHeroTip(long heroID, uint heroXID, int heroSkillAttRange, float heroSkillCDTime, _SKILLDATA_.EffectRange heroSkillEffectRange, 
                                                            uint equipXID, int equipSkillAttRange, float equipSkillCDTime, _SKILLDATA_.EffectRange equipSkillEffectRange,
                                                            DB_EQUIP_DATA.ELEMENT_TYPE eElementType, BattleHeroTipDelegate cFunc, ReviveDelegate aFunc, bool isTutorial = false)
    {
        m_lHeroID = heroID;
        m_BattleHeroTipDelegate = cFunc;
        m_ReviveDelegate = aFunc;

        //英雄技能参数
        m_XmlHeroData = _HERODATA_.GetData(heroXID);
        m_XmlEquipData = _EQUIPDATA_.GetData(equipXID);
        m_HeroSkillAttRange = heroSkillAttRange;
        m_HeroSkillCDTime = heroSkillCDTime;
        m_EquipSkillAttRange = equipSkillAttRange;
        m_EquipSkillCDTime = equipSkillCDTime;

        m_HeroSkillEffectRange = heroSkillEffectRange;
        m_EquipSkillEffectRange = equipSkillEffectRange;

        // If either config row is missing, the card logs the id and returns before any icon or
        // press listener is set here.
        if (null == m_XmlHeroData || null == m_XmlEquipData)
        {
            Debug.LogError("===================== " + m_lHeroID);
            return;
        }

        //英雄类型
        m_LeftProfession.spriteName = m_XmlHeroData.eProfessionType.ToString(); //职业类型
        m_RightProfession.spriteName = eElementType.ToString();	//元素类型

        _SKILLDATA_ heroSkillData = _SKILLDATA_.GetData(m_XmlHeroData.uHeroSkill);
        // Outside the tutorial, both skills start behind their masks, showing the cooldown cut to
        // whole seconds (8.7 shows "8"). The countdown that clears the masks begins only when
        // SetSkillCD is called. In the tutorial the masks keep their existing state.
        if (!isTutorial)
        {
            m_HeroSkillMaskObj.SetActive(true);
            m_LeftSkillHint.SetActive(false);
            m_HeroSkillMaskLabel.text = ((long)heroSkillCDTime).ToString();

            m_EquipSkillMaskObj.SetActive(true);
            m_RightSkillHint.SetActive(false);
            m_EquipSkillMaskLabel.text = ((long)equipSkillCDTime).ToString();
        }

        //英雄技能效果类型
        if (null != heroSkillData)
        {
            if (heroSkillData.eWho == _SKILLDATA_.Who.friend_team || heroSkillData.eWho == _SKILLDATA_.Who.friend_team_sp)
            {
                //友军技能
                if (heroSkillData.eRange == _SKILLDATA_.EffectRange.single)
                {
                    //单体加益
                    m_LeftState.spriteName = "single_buf";
                }
                else if (heroSkillData.eRange == _SKILLDATA_.EffectRange.all)
                {
                    //群体加益
                    m_LeftState.spriteName = "all_buf";
                }
                else if (heroSkillData.eRange == _SKILLDATA_.EffectRange.circle || heroSkillData.eRange == _SKILLDATA_.EffectRange.circle23
                             || heroSkillData.eRange == _SKILLDATA_.EffectRange.circle34)
                {
                    //范围加益
                    m_LeftState.spriteName = "range_buf";
                }
            }
            else if (heroSkillData.eWho == _SKILLDATA_.Who.hostile_team)
            {
                //敌军技能
                if (heroSkillData.eRange == _SKILLDATA_.EffectRange.single)
                {
                    //单体减益
                    m_LeftState.spriteName = "single_atk";
                }
                else if (heroSkillData.eRange == _SKILLDATA_.EffectRange.all)
                {
                    //群体减益
                    m_LeftState.spriteName = "all_atk";
                }
                else if (heroSkillData.eRange == _SKILLDATA_.EffectRange.circle || heroSkillData.eRange == _SKILLDATA_.EffectRange.circle23
                         || heroSkillData.eRange == _SKILLDATA_.EffectRange.circle34)
                {
                    //范围减益
                    m_LeftState.spriteName = "range_atk";
                }
            }
        }

        // Same mapping for the equipment skill, written to the right state icon.
        _SKILLDATA_ equipSkillData = _SKILLDATA_.GetData(m_XmlEquipData.uEquipSkill);
        if (null != equipSkillData)
        {
            if (equipSkillData.eWho == _SKILLDATA_.Who.friend_team || equipSkillData.eWho == _SKILLDATA_.Who.friend_team_sp)
            {
                //友军技能
                if (equipSkillData.eRange == _SKILLDATA_.EffectRange.single)
                {
                    //单体加益
                    m_RightState.spriteName = "single_buf";
                }
                else if (equipSkillData.eRange == _SKILLDATA_.EffectRange.all)
                {
                    //群体加益
                    m_RightState.spriteName = "all_buf";
                }
                else if (equipSkillData.eRange == _SKILLDATA_.EffectRange.circle || equipSkillData.eRange == _SKILLDATA_.EffectRange.circle23
                         || equipSkillData.eRange == _SKILLDATA_.EffectRange.circle34)
                {
                    //范围加益
                    m_RightState.spriteName = "range_buf";
                }
            }
            else if (equipSkillData.eWho == _SKILLDATA_.Who.hostile_team)
            {
                //敌军技能
                if (equipSkillData.eRange == _SKILLDATA_.EffectRange.single)
                {
                    //单体减益
                    m_RightState.spriteName = "single_atk";
                }
                else if (equipSkillData.eRange == _SKILLDATA_.EffectRange.all)
                {
                    //群体减益
                    m_RightState.spriteName = "all_atk";
                }
                else if (equipSkillData.eRange == _SKILLDATA_.EffectRange.circle || equipSkillData.eRange == _SKILLDATA_.EffectRange.circle23
                         || equipSkillData.eRange == _SKILLDATA_.EffectRange.circle34)
                {
                    //范围减益
                    m_RightState.spriteName = "range_atk";
                }
            }
        }

        // Resizes both state sprites to their new images' native size.
        m_LeftState.MakePixelPerfect();
        m_RightState.MakePixelPerfect();

        //英雄头像设定
        m_HeroPic.atlas = GData.dataLoadManager.LoadHeroAtlas("Data/ICON/merc1/merc1", gameObject);
        // Hero sprites are named by the config id.
        m_HeroPic.spriteName = m_XmlHeroData.id.ToString();

        //装备图片
        m_EquipPic.atlas = GData.dataLoadManager.LoadAtlas("Data/ICON/Equip1/Equip1");
        m_EquipPic.spriteName = m_XmlEquipData.pSprite;

        // Assignment replaces any earlier onPress handler, so calling SetBattleHeroTip again does
        // not stack listeners.
        UIEventListener.Get(m_HeroPic.gameObject).onPress = OnPressHeroSkill;
        UIEventListener.Get(m_EquipPic.gameObject).onPress = OnPressHeroEquip;
        // A click on the death overlay requests a revive with the id and hero name, or an empty
        // name if no hero config was found.
        UIEventListener.Get(m_DeathObj).onClick = (delegate(GameObject Func)
            {
                m_ReviveDelegate(m_lHeroID, ( m_XmlHeroData != null ? m_XmlHeroData.pName : string.Empty ) );
            });
    }


    /// <summary>
    /// Press handler for the hero portrait; state is true on press and false on release. The flag
    /// and side are set before the death check, so a release always clears m_bPressState and ends
    /// running loops even after death.
    /// </summary>
    private void OnPressHeroSkill(GameObject obj, bool state)
    {
        m_bPressState = state;
        m_bIsHeroSkill = true;

        if (m_bIsDeath == true)
            return;

        // An active mask means the skill is cooling; a press only reports that and may open the
        // detail panel, with no drag. A release that ends a drag begun before the cooldown still
        // ends the drag.
        if (m_HeroSkillMaskObj.activeSelf == true && (state == true || m_bDragging == false))
        {
            //CD函数状态，提示CD冷却即可
            CallBackDelegate(5, m_lHeroID, m_bIsHeroSkill, Vector3.zero);
            // Keeps running while held and opens the detail panel after the delay.
            StartCoroutine(ShowSkillDetail());
        }
        else
        {
            // Starts the drag at the portrait's position. MoveAni follows the pointer and
            // ShowPressEffect shows the glow until release.
            if (state == true)
            {
                //当前技能未冷却
                m_bDragging = true;
                m_StartTime = Time.time;
                m_DragObj.transform.localPosition = m_HeroPic.transform.localPosition;
                m_DragObj.SetActive(true);
                StartCoroutine(MoveAni());
                StartCoroutine(ShowPressEffect());
            }
            else
            {
                // UseSkill judges the final drag position first. The drag object is then parked
                // and hidden, the area hint cleared, and callback 1 sent.
                m_bDragging = false;
                UseSkill();
                //状态恢复
                m_DragObj.transform.localPosition = Vector3.zero;
                m_DragObj.SetActive(false);
                SetSkillHint(false, m_HeroSkillEffectRange);
                CallBackDelegate(1, m_lHeroID, m_bIsHeroSkill, Vector3.zero);
            }
        }
    }

    /// <summary>
    /// Equipment counterpart of OnPressHeroSkill, using the equipment mask, icon position and
    /// effect range instead.
    /// </summary>
    private void OnPressHeroEquip(GameObject obj, bool state)
    {
        m_bPressState = state;
        m_bIsHeroSkill = false;

        if (m_bIsDeath == true)
            return;

        if (m_EquipSkillMaskObj.activeSelf == true && (state == true || m_bDragging == false))
        {
            //当前技能CD状态，提示CD冷却即可
            CallBackDelegate(5, m_lHeroID, m_bIsHeroSkill, Vector3.zero);
            StartCoroutine(ShowSkillDetail());
        }
        else
        {
            if (state == true)
            {
                //当前技能未冷却
                m_bDragging = true;
                m_StartTime = Time.time;
                m_DragObj.transform.localPosition = m_EquipPic.transform.localPosition;
                m_DragObj.SetActive(true);
                StartCoroutine(MoveAni());
                StartCoroutine(ShowPressEffect());
            }
            else
            {
                m_bDragging = false;
                UseSkill();
                //状态恢复
                m_DragObj.transform.localPosition = Vector3.zero;
                m_DragObj.SetActive(false);
                SetSkillHint(false, m_EquipSkillEffectRange);
                CallBackDelegate(1, m_lHeroID, m_bIsHeroSkill, Vector3.zero);
            }
        }
    }

    //拖动动画
    private IEnumerator MoveAni()
    {
        // Read once per drag, so the values hold for the whole press.
        int skillRange = m_bIsHeroSkill ? m_HeroSkillAttRange : m_EquipSkillAttRange;
        _SKILLDATA_.EffectRange skillEffectRange = m_bIsHeroSkill ? m_HeroSkillEffectRange : m_EquipSkillEffectRange;

        switch (skillEffectRange)
        {
            case _SKILLDATA_.EffectRange.single: //单体范围(只可以选中指定单位)

                break;

            case _SKILLDATA_.EffectRange.all: //全屏范围(不可以选中任何单位)

                break;

            case _SKILLDATA_.EffectRange.circle: //九宫格技能

                // Example: range 500 gives a scale of 500 / 250 = 2 on X and Y.
                m_DragObj.transform.localScale = new Vector3(skillRange / m_MagicPicSize, skillRange / m_MagicPicSize, 1.0f);

                break;

            case _SKILLDATA_.EffectRange.circle23: //23魔法阵

                // For 2x3 and 3x4 the drag object is not scaled. The hero's own object gets twice
                // the range, with the flag false here and true for circle34.
                HeroObj aHero;
                if (BattleWnd.g_Instance.m_HeroObjs.TryGetValue(m_lHeroID, out aHero) == true)
                {
                    aHero.SetSkillHintPic(false, skillRange * 2);
                }

                break;

            case _SKILLDATA_.EffectRange.circle34: //34魔法阵

                if (BattleWnd.g_Instance.m_HeroObjs.TryGetValue(m_lHeroID, out aHero) == true)
                {
                    aHero.SetSkillHintPic(true, skillRange * 2);
                }

                break;
        }

        
        // Maps screen pixels into a 1280x720 space centred on the origin. On a 1920-wide screen,
        // mouse x 960 gives 960 * (1280/1920) - 640 = 0.
        float Xrate = 1280.0f / Screen.width;
        float Yrate = 720.0f / Screen.height;

        float fNewPosX = 0.0f; //新坐标
        float fNewPosY = 0.0f; //新坐标

        Vector3 pressPos = new Vector3(0, 0, 0);
        while (m_bPressState == true)
        {
            //计算坐标
            pressPos = Input.mousePosition;
            fNewPosX = pressPos.x * Xrate - 640.0f;
            fNewPosY = pressPos.y * Yrate - 360.0f;

            //移动物体
            m_DragObj.transform.position = new Vector3(fNewPosX, fNewPosY, m_DragObj.transform.position.z);

            // Outside the drop area the hint is hidden: callback 0 opens the detail panel once the
            // press has lasted 0.3 s, and earlier frames send 1. Inside the area, callback 2
            // passes the pointer position each frame and the area hint is shown.
            if (IsShowSkillDetail() == true)
            {
                if (Time.time - m_StartTime >= fShowSkillDetailDelay)
                {
                    CallBackDelegate(0, m_lHeroID, m_bIsHeroSkill, Vector3.zero);
                    SetSkillHint(false, skillEffectRange);
                }
                else
                {
                    CallBackDelegate(1, m_lHeroID, m_bIsHeroSkill, Vector3.zero);
                    SetSkillHint(false, skillEffectRange);
                }
            }
            else
            {
                if (Time.time - m_StartTime >= fShowHintTime)
                {
                    //显示技能特效
                    CallBackDelegate(2, m_lHeroID, m_bIsHeroSkill, m_DragObj.transform.position);
                    SetSkillHint(true, skillEffectRange);
                }
            }

            // Waits one frame.
            yield return null;
        }
    }

    /// <summary>
    /// 显示技能详细面板
    /// </summary>
    /// <returns></returns>
    private IEnumerator ShowSkillDetail()
    {
        // Times from its own start and sends 0 at most once per press. Callback 1 at release is
        // sent only if the panel was opened.
        float startTime = Time.time;
        bool showing = false;
        while (m_bPressState == true)
        {
            if (!showing && Time.time - startTime >= fShowSkillDetailDelay)
            {
                CallBackDelegate(0, m_lHeroID, m_bIsHeroSkill, Vector3.zero);
                showing = true;
            }
            yield return null;
        }
        if (showing)
        {
            CallBackDelegate(1, m_lHeroID, m_bIsHeroSkill, Vector3.zero);
        }
    }


    /// <summary>
    /// 选择技能区域提示
    /// </summary>
    private void SetSkillHint(bool type, _SKILLDATA_.EffectRange skillEffectRange)
    {
        // type shows or hides the indicator for the range. Whole-screen skills hide both local
        // indicators. The 2x3 and 3x4 patterns hide both and move the hero's own hint to the drag
        // position. Unlisted ranges change nothing.
        switch (skillEffectRange)
        {
            case _SKILLDATA_.EffectRange.single:   //单体范围(只可以选中指定单位)

                m_DragHitRange.SetActive(false);
                m_DragHitSigle.SetActive(type);
                break;

            case _SKILLDATA_.EffectRange.all:   //全屏范围(不可以选中任何单位)

                m_DragHitRange.SetActive(false);
                m_DragHitSigle.SetActive(false);
                break;

            case _SKILLDATA_.EffectRange.circle:   //九宫格范围

                m_DragHitRange.SetActive(type);
                m_DragHitSigle.SetActive(false);
                break;

            case _SKILLDATA_.EffectRange.circle34:  //攻击范围周围3*4
            case _SKILLDATA_.EffectRange.circle23:  //攻击范围周围2*3

                HeroObj bHero;
                m_DragHitRange.gameObject.SetActive(false);
                m_DragHitSigle.SetActive(false);
                if (BattleWnd.g_Instance.m_HeroObjs.TryGetValue(m_lHeroID, out bHero) == true)
                {
                    bHero.SetSkillHintObj(type, m_DragObj.transform.position);
                }

                break;
        }
    }

    /// <summary>
    /// 使用武将技能
    /// </summary>
    private void UseSkill()
    {
        // The mask is checked again at release, since a cooldown may start during the drag; then
        // only callback 5 is sent.
        if (m_bIsHeroSkill == true)
        {
            if (m_HeroSkillMaskObj.activeSelf == true)
            {
                //CD中
                CallBackDelegate(5, m_lHeroID, m_bIsHeroSkill, Vector3.zero);
                return;
            }
        }
        else
        {
            if (m_EquipSkillMaskObj.activeSelf == true)
            {
                //CD中
                CallBackDelegate(5, m_lHeroID, m_bIsHeroSkill, Vector3.zero);
                return;
            }
        }

        bool bShowDetail = IsShowSkillDetail();
        bool bClick = Time.time - m_StartTime < fShowHintTime;
        // True when the drag object ends strictly inside the pressed icon's rectangle, taken as
        // half its width and height around its local position.
        bool bPress = m_bIsHeroSkill ?
            m_DragObj.transform.localPosition.x > m_HeroPic.transform.localPosition.x - m_HeroPic.width / 2 &&
            m_DragObj.transform.localPosition.x < m_HeroPic.transform.localPosition.x + m_HeroPic.width / 2 &&
            m_DragObj.transform.localPosition.y > m_HeroPic.transform.localPosition.y - m_HeroPic.height / 2 &&
            m_DragObj.transform.localPosition.y < m_HeroPic.transform.localPosition.y + m_HeroPic.height / 2
            :
            m_DragObj.transform.localPosition.x > m_EquipPic.transform.localPosition.x - m_EquipPic.width / 2 &&
            m_DragObj.transform.localPosition.x < m_EquipPic.transform.localPosition.x + m_EquipPic.width / 2 &&
            m_DragObj.transform.localPosition.y > m_EquipPic.transform.localPosition.y - m_EquipPic.height / 2 &&
            m_DragObj.transform.localPosition.y < m_EquipPic.transform.localPosition.y + m_EquipPic.height / 2;

        // Outside the drop area, a release within fShowHintTime off the icon sends 3 and anything
        // else sends 5. Inside the area, such a release sends 3 and a longer drag sends 4 with the
        // drop position to cast.
        if (bShowDetail == true)
        {
            if (bClick == true && bPress == false)
            {
                CallBackDelegate(3, m_lHeroID, m_bIsHeroSkill, Vector3.zero);
            }
            else
            {
                CallBackDelegate(5, m_lHeroID, m_bIsHeroSkill, Vector3.zero);
            }
        }
        else
        {
            if (bClick == true)
            {
                CallBackDelegate(3, m_lHeroID, m_bIsHeroSkill, Vector3.zero);
            }
            else
            {
                //执行技能
                CallBackDelegate(4, m_lHeroID, m_bIsHeroSkill, m_DragObj.transform.position);
            }
        }
    }

    /// <summary>
    /// 显示技能详细界面
    /// </summary>
    private bool IsShowSkillDetail()
    {
        // True when the drag position, in MoveAni's centred 1280x720 space, is left of -590, right
        // of 590, below -220 or above 280. For example, (0, 300) is outside and (0, 0) is inside.
        if (m_DragObj.transform.position.x < -580.0f - 10.0f || m_DragObj.transform.position.x > 580.0f + 10.0f ||
            m_DragObj.transform.position.y < -220.0f  || m_DragObj.transform.position.y > 280.0f)
        {
            return true;
        }

        return false;
    }



    /// <summary>
    /// 开始技能冷却计时，并调整头像遮罩显示
    /// </summary>
    public IEnumerator SetSkillCD(byte type, float offset = 0)
    {
        // offset delays the start in seconds. type 2 starts the hero countdown, 3 the equipment
        // countdown, and any other value does nothing.
        yield return new WaitForSeconds(offset);

        if(type == 2)
            StartCoroutine(StartHeroSkillCD());
        if (type == 3)
            StartCoroutine(StartEquipSkillCD());
    }

    private IEnumerator StartHeroSkillCD()
    {
        m_HeroSkillMaskObj.SetActive(true);
        m_LeftSkillHint.SetActive(false);
        
        // Uses wall-clock ticks of 100 ns, not Time.time.
        m_StartHeroSkillCDTime = DateTime.Now.Ticks;

        // Example: an 8 s cooldown ends 80,000,000 ticks after the start. A cooldown of 0 or less
        // reaches the else branch on the first pass, so the fill division never runs with a zero
        // divisor.
        long m_EndHeroSkillCDTime = m_StartHeroSkillCDTime + (long)(m_HeroSkillCDTime * 10000000);
        long nowTick;
        long passTime;

        while (true)
        {
            //死亡冷却中止
            if(m_bIsDeath == true)
            {
                // Ends without restoring the hint or mask; SetDeath hides both masks itself.
                yield break;        
            }

            nowTick = DateTime.Now.Ticks;
            if (m_EndHeroSkillCDTime > nowTick)
            {
                // With 3.4 s left, passTime is 34,000,000: the label shows 3 by integer division,
                // and the fill is 34,000,000 / 80,000,000 = 0.425, shrinking toward 0.
                passTime = m_EndHeroSkillCDTime - nowTick;
                long t_Time = passTime / 10000000;
                m_HeroSkillMaskLabel.text = t_Time.ToString();
                m_HeroSkillMask.fillAmount = passTime * 1.0f / (m_HeroSkillCDTime * 10000000);
                yield return null;
            }
            else
            {
                m_HeroSkillMaskLabel.text = "0";
                m_HeroSkillMask.fillAmount = 0.0f;
                break;
            }
        }

        // Only a countdown that runs out shows the ready hint and removes the mask, which lets a
        // press start a drag again.
        m_LeftSkillHint.SetActive(true);
        m_HeroSkillMaskObj.SetActive(false);
    }

    private IEnumerator StartEquipSkillCD()
    {
        // Equipment copy of StartHeroSkillCD, driving the right-hand mask, label and hint.
        m_EquipSkillMaskObj.SetActive(true);
        m_RightSkillHint.SetActive(false);
        
        m_StartEquipSkillCDTime = DateTime.Now.Ticks;

        long m_EndEquipSkillCDTime = m_StartEquipSkillCDTime + (long)(m_EquipSkillCDTime * 10000000);
        long nowTick;
        long passTime;

        while (true)
        {
            //死亡冷却中止
            if (m_bIsDeath == true)
            {
                yield break;
            }

            nowTick = DateTime.Now.Ticks;
            if (m_EndEquipSkillCDTime > nowTick)
            {
                passTime = m_EndEquipSkillCDTime - nowTick;
                long t_Time = passTime / 10000000;
                m_EquipSkillMaskLabel.text = t_Time.ToString();
                m_EquipSkillMask.fillAmount = passTime * 1.0f / (m_EquipSkillCDTime * 10000000);
                yield return null;
            }
            else
            {
                m_EquipSkillMaskLabel.text = "0";
                m_EquipSkillMask.fillAmount = 0.0f;
                break;
            }
        }

        m_RightSkillHint.SetActive(true);
        m_EquipSkillMaskObj.SetActive(false);
    }


    /// <summary>
    /// 角色死亡
    /// </summary>
    public void SetDeath()
    {
        // Returns the card to its normal position and background first.
        SetMainCtrlHero(false);

        // Clearing the flags ends the MoveAni, ShowSkillDetail and ShowPressEffect loops on their
        // next frame. m_bIsDeath also stops both countdowns and makes the press handlers return
        // early.
        m_bIsDeath = true;
        m_bPressState = false;
        m_bDragging = false;

        //技能拖动框
        m_DragObj.transform.localPosition = Vector3.zero;
        m_DragObj.SetActive(false);
        // Clears the area hint using the hero skill's range, whichever skill was being dragged.
        SetSkillHint(false, m_HeroSkillEffectRange);
        
        //技能
        CallBackDelegate(1, m_lHeroID, m_bIsHeroSkill, Vector3.zero);

        m_LeftSkillHint.SetActive(false);
        m_RightSkillHint.SetActive(false);
        m_HeroSkillMaskObj.SetActive(false);
        m_EquipSkillMaskObj.SetActive(false);
        m_DeathObj.SetActive(true);
    }

    /// <summary>
    /// 角色复活
    /// </summary>
    public void SetRevive()
    {
        SetMainCtrlHero(false);

        // Shows both ready hints without restarting a countdown. The masks stay hidden from
        // SetDeath, so both skills can be dragged at once.
        m_bIsDeath = false;
        m_LeftSkillHint.SetActive(true);
        m_RightSkillHint.SetActive(true);
        m_DeathObj.SetActive(false);

        m_StartEquipSkillCDTime = 0;
        m_StartHeroSkillCDTime = 0;
        m_HeroSkillMask.fillAmount = 0.0f;
        m_EquipSkillMask.fillAmount = 0.0f;
    }

    /// <summary>
    /// 技能释放成功
    /// </summary>
    public void SetSkillDone(bool isHeroSkill)
    {
        // Ignores notices for the side not last pressed; a match only hides the drag object.
        if (m_bIsHeroSkill != isHeroSkill)
        {
            return;
        }

        m_DragObj.SetActive(false);
    }


    //设定主控角色图标位置与背景 true上移,false原位置
    public void SetMainCtrlHero(bool isMainCtrlHero)
    {
        // Keeps x and z; the main-controlled hero's card sits 20 units higher with the other
        // background.
        Vector3 vNowPos = this.transform.localPosition;

        if (isMainCtrlHero == true)
        {
            this.transform.localPosition = new Vector3(vNowPos.x, 20.0f, vNowPos.z);
            m_BGSprite.spriteName = "Skill_BG_2";
        }
        else
        {
            this.transform.localPosition = new Vector3(vNowPos.x, 0.0f, vNowPos.z);
            m_BGSprite.spriteName = "Skill_BG";
        }
    }

    /// <summary>
    /// 按压状态效果
    /// </summary>
    /// <returns></returns>
    private IEnumerator ShowPressEffect()
    {
        GameObject PointerEffect = GData.dataLoadManager.LoadObject("Data/par/Sys_effect/sys_light6b");
        // If the glow prefab cannot be loaded, no effect is shown.
        if (PointerEffect == null)
        {
            Destroy(PointerEffect);
            yield break;
        }

        // The copy is parented to this card on the pressed side: x -56 for the portrait, 56 for
        // the equipment icon.
        PointerEffect = Instantiate(PointerEffect) as GameObject;
        NGUITools.SetLayer(PointerEffect, LayerMask.NameToLayer("Main"));
        PointerEffect.SetActive(true);
        PointerEffect.transform.parent = transform;
        PointerEffect.transform.localPosition = m_bIsHeroSkill ? new Vector3(-56.0f, -1.0f, -20.0f) : new Vector3(56.0f, -1.0f, -20.0f);

        RenderQueueController.AddRenderQueueController(PointerEffect);

        // Lives until the press flag clears on release or death, then is destroyed.
        yield return new WaitWhile(() => m_bPressState);

        if (PointerEffect != null)
        {
            Destroy(PointerEffect);
        }
    }



    //回传类型,0:显示hint  1:取消hint 2:显示skillMagic 3:点击事件 4:使用技能 5:技能冷却中 6:死亡状态 

    /// <summary>
    /// 事件回调
    /// </summary>
    /// <param name="type"></param>
    /// <param name="lHeroID"></param>
    /// <param name="vPos"></param>
    private void CallBackDelegate(byte type, long lHeroID, bool isHeroSkill, Vector3 vPos)
    {
        // While dead, every event is reported as type 6 whatever was asked, with the same id, side
        // and position.
        if(m_bIsDeath == true)
        {
            m_BattleHeroTipDelegate(6, lHeroID, isHeroSkill, vPos);
        }
        else
        {
            m_BattleHeroTipDelegate(type, lHeroID, isHeroSkill, vPos);
        }
    }

    public delegate void BattleHeroTipDelegate(byte type, long lHeroID, bool isHeroSkill, Vector3 vPos);
    public delegate void ReviveDelegate(long lHeroID, string sName);   
}
