/*
 * Drives one battle unit on screen: its Spine skeleton animation, HP bar, buff icons, drag
 * control, move and skill hint arrows, weapon sprites and element weapon effects. SetHeroObj reads
 * the hero or monster table row, builds the animation once through InitSet and SetHeroAni, then
 * fills the name, HP and side; SetHeroEquip later swaps weapon sprites into skeleton slots, and
 * SetAttach re-applies them whenever a state setter changes the animation. Each frame, Update
 * applies a delayed state change (m_NextState once Time.time reaches m_fStateTime), hides an
 * expired expression, removes expired buffs, steps a linear move started by SetMoving, and keeps
 * element effects on the weapon bones. Pressing the drag area starts MoveAni, which follows the
 * pointer until release; DragOnPress then reports a long enough drag through m_HeroObjDelegate.
 * SetDead plays the hurt animation and DestoryMySelf hides the object after 0.5 seconds unless
 * Revive has cleared isDead first.
 */
using UnityEngine;
using System.Collections;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Battle;
using Spine.Unity;

public class HeroObj : MonoBehaviour
{
    /// <summary>
    /// Called on drag release with this unit's ID and the world position where the drag object was
    /// dropped, only when that point lies at least 120 units from the rest position.
    /// </summary>
    public delegate void HeroObjDelegate(long lHeroID, Vector3 vPos);

    /// <summary>
    /// Animation states; ChangeState maps each value to SetStay, SetMove, SetAtk, SetHurt or
    /// SetCast.
    /// </summary>
    public enum HeroState : byte
    {
        Stay,
        Move,
        Atk,
        Hurt,
        Cast,
    }

    /// <summary>
    /// 资质
    /// </summary>
    public UISprite m_Profession;

    public UISprite m_Hp;

    public UILabel m_HPValue;

    public UISprite m_BandAidSprite;

    public UISprite m_SkillDisplay;

    public UILabel m_nameLabel;

    /// <summary>
    /// 拖动的控制区
    /// </summary>
    public GameObject m_DragObj;

    public UIGrid m_BuffObjGrid;

    public GameObject m_HitObjArea;

    /// <summary>
    /// Created in InitSet with only heroID filled; that ID names the animation folder in SetHeroAni
    /// and is the hero table key in SetHeroEquip.
    /// </summary>
    public DB_HERO_DATA m_Hero;

    public GameObject m_ExpressionObj;

    public UISprite m_ExpressionIcon;

    public GameObject m_ShadowPicObj;

    public GameObject m_SkillRangeObj;

    public GameObject m_BeSelectObj;

    public UISprite m_BeSelectSide;

    /// <summary>
    /// 被光圈点到
    /// </summary>
    public GameObject m_BeSelectEffect;

    public GameObject m_SkillHintObj;

    public UISprite m_SkillHintPic;

    /// <summary>
    /// 被光圈点到
    /// </summary>
    public GameObject m_BePointObj;

    public GameObject m_MovePicObj;

    public UISprite m_MovePic;

    public GameObject m_MoveToTarPicObj;

    public UISprite m_MoveToTarPic;

    /// <summary>
    /// 扩展替代
    /// </summary>
    public UILabel m_TextEffect;

    /// <summary>
    /// Created on the first non-empty ShowTextEffect call and restarted on later calls instead of
    /// being created again.
    /// </summary>
    private TweenPosition TextEffectTween;

    /// <summary>
    /// 替换图1
    /// </summary>
    public Sprite m_ChangeSprite;

    /// <summary>
    /// 替换图2
    /// </summary>
    public Sprite m_ChangeSprite2;

    /// <summary>
    /// Loaded in Awake from the same path CloseAllEquipAttach uses; SetAttach and
    /// CloseOtherEquipAttach attach it to slots that should not show the equipped weapon.
    /// </summary>
    public Sprite m_nullPic;

    /// <summary>
    /// 动画状态
    /// </summary>
    [HideInInspector]
    public HeroObj.HeroState m_NowState;

    /// <summary>
    /// Time.time at which Update replaces m_NowState with m_NextState; SetMoving and SetDead set
    /// it.
    /// </summary>
    [HideInInspector]
    public float m_fStateTime;

    /// <summary>
    /// State Update switches to once m_fStateTime is reached; nothing happens while it equals
    /// m_NowState.
    /// </summary>
    [HideInInspector]
    public HeroObj.HeroState m_NextState;

    /// <summary>
    /// Holds at most one icon per skill effect type, because SetBuff refreshes the existing entry
    /// for a type rather than adding a second.
    /// </summary>
    [HideInInspector]
    public List<BuffObj> m_BuffObjs = new List<BuffObj>();

    /// <summary>
    /// 英雄原始位置
    /// </summary>
    [HideInInspector]
    public Vector3 m_HeroObjPos = Vector3.one;

    /// <summary>
    /// 英雄出现缩放
    /// </summary>
    [HideInInspector]
    public Vector3 ScaleBase = Vector3.one;

    /// <summary>
    /// 目标位置
    /// </summary>
    [HideInInspector]
    public Vector3 m_vTarPos = Vector3.one;

    /// <summary>
    /// 攻击速度
    /// </summary>
    [HideInInspector]
    public float m_fAtkSpeed;

    /// <summary>
    /// 目标的ID
    /// </summary>
    [HideInInspector]
    public List<long> m_TarHeroIDs = new List<long>();

    /// <summary>
    /// Never below zero after SetHeroHP; a value of zero makes DragOnPress ignore presses and
    /// LateUpdate stop movement.
    /// </summary>
    [HideInInspector]
    public int m_iHP;

    [HideInInspector]
    public bool m_bLeft;

    /// <summary>
    /// 红蓝光特效
    /// </summary>
    [HideInInspector]
    public List<EffectBase> m_AttEffects = new List<EffectBase>();

    /// <summary>
    /// 给英雄添加持续性Buff特效，需要一个参数存储特效列表，避免重复
    /// </summary>
    [HideInInspector]
    public Dictionary<byte, int> m_BuffEffectIDs = new Dictionary<byte, int>();

    /// <summary>
    /// Divisor of the HP bar fill in SetHeroHP, so SetHeroObj assigns it before calling SetHeroHP.
    /// </summary>
    [HideInInspector]
    public int m_iMaxHP;

    [HideInInspector]
    public long m_lHeroID;

    /// <summary>
    /// Hit radius for IsBePoint, in the same units as this object's localPosition.
    /// </summary>
    [HideInInspector]
    public int m_iSize;

    /// <summary>
    /// Instantiated animation prefab; once it is non-null, later SetHeroObj calls skip InitSet and
    /// reuse it.
    /// </summary>
    [HideInInspector]
    public GameObject m_HeroObj;

    /// <summary>
    /// Equipment last passed to SetHeroEquip; when its element is not NORMAL, Update moves the
    /// weapon effects and ChangeDirection may flip them.
    /// </summary>
    private DB_EQUIP_DATA m_DBEquipData;

    [HideInInspector]
    public SkeletonAnimation m_HeroAni;

    /// <summary>
    /// Bone of the main weapon slot; the 01 effect objects are placed on it each frame, while the
    /// 02 fields below serve the matching "_2" slot.
    /// </summary>
    private Spine.Bone m_WeaponBone01;

    private GameObject m_WeaponBackEffect01Object;

    private GameObject m_WeaponForeEffect01Object;

    private Spine.Bone m_WeaponBone02;

    private GameObject m_WeaponBackEffect02Object;

    private GameObject m_WeaponForeEffect02Object;

    /// <summary>
    /// 1 or -1; multiplies the bone X position and rotation of the weapon effects so they mirror
    /// with the unit's facing.
    /// </summary>
    public int nDirectionX = 1;

    [HideInInspector]
    public long m_TarHeroID;

    /// < 持续的时间 />
    [HideInInspector]
    public long m_lEndEffectTime;

    /// <summary>
    /// When true, SetAtk always plays "at1", and the selection marker uses the enemy sprite.
    /// </summary>
    private bool m_bIsMonster;

    [HideInInspector]
    public uint m_SoundID;

    [HideInInspector]
    public BattleHero m_BattleHero;

    /// <summary>
    /// Shows the drag area and enables its press handler; SetHeroRoute returns early when it is
    /// false.
    /// </summary>
    private bool m_bCanCtrl;

    /// <summary>
    /// DateTime ticks after which Update hides the expression bubble.
    /// </summary>
    private long m_ShowExpressionTime;

    /// <summary>
    /// Loop condition of MoveAni; set by press, cleared by release, by SetDead and by LateUpdate
    /// when HP reaches zero.
    /// </summary>
    private bool m_bPressState;

    /// <summary>
    /// Single-target member skill passed to BattleWnd.SetSkillHitArea while this unit is dragged.
    /// </summary>
    private BattleSkill m_BattleSkill = new BattleSkill();

    [HideInInspector]
    public List<long> m_MagicobjKeys = new List<long>();

    [HideInInspector]
    public long m_TarMoveHero;

    [HideInInspector]
    public long m_SkillPosMagicObjID;

    /// <summary>
    /// While set and a move is running, Update re-aims the move-to-target arrow at this unit every
    /// frame.
    /// </summary>
    private HeroObj m_MoveToTargetHeroObj;

    /// <summary>
    /// Clone of m_BeSelectObj parented under the target unit; ClearTargetMoveHero destroys it.
    /// </summary>
    private GameObject m_MoveToTargetObj;

    /// <summary>
    /// Slot holding the equipped weapon ("wp_01", "wp_02" or "wp_03"), chosen in SetHeroEquip;
    /// empty until then.
    /// </summary>
    private string m_pChangeSlotName = string.Empty;

    public HeroObj.HeroObjDelegate m_HeroObjDelegate;
    
    /// <summary>
    /// m_Start and m_End are Time.realtimeSinceStartup values bounding the move started by
    /// SetMoving.
    /// </summary>
    float m_Start;
    
    float m_End;
    
    float m_MoveTime;
    
    Vector3 m_To;
    
    /// <summary>
    /// Displacement per second, so a move from x 0 to x 300 over 2 seconds gives 150 per second.
    /// </summary>
    Vector3 m_Speed;
    
    /// <summary>
    /// True while Update is stepping the move; SetDead, StopMoving, LateUpdate and the end of the
    /// move clear it.
    /// </summary>
    bool m_Moving;

    /// <summary>
    /// Set by SetDead and cleared by Revive; DestoryMySelf hides the object only if it is still
    /// true after its wait.
    /// </summary>
    bool isDead;

    public HeroRoute m_HeroRoute;

    void Awake() {
        // Loaded here so SetAttach can blank slots before any equipment is applied.
        m_nullPic = GData.dataLoadManager.SpecialLoadObject<Sprite>("Data/Equip/00");
    }

    void Update()
    {
        // A delayed state change: the new state applies on the first frame where Time.time reaches
        // m_fStateTime.
        if (m_NowState != m_NextState)
        {
            if (Time.time >= m_fStateTime)
            {
                this.ChangeState(m_NextState);
            }
        }

        if (this.m_ExpressionObj.activeSelf)
        {
            // m_ShowExpressionTime is in DateTime ticks, so the check uses DateTime.Now rather
            // than Time.time.
            DateTime tNow = System.DateTime.Now;
            if (tNow.Ticks > this.m_ShowExpressionTime)
            {
                this.m_ExpressionObj.SetActive(false);
            }
        }

        if (m_BuffObjs.Count > 0)
        {
            // Expired types are collected first and removed in a second pass, because removing
            // from m_BuffObjs inside its own foreach would throw.
            List<_SKILLDATA_.Effect> FreeTypes = new List<_SKILLDATA_.Effect>();
            foreach (BuffObj tFree in m_BuffObjs)
            {
                if (Time.time > tFree.m_DeleteTime)
                {
                    FreeTypes.Add(tFree.m_SkillType);
                }
            }

            foreach (_SKILLDATA_.Effect tType in FreeTypes)
            {
                // Copied into a local so the lambda captures this iteration's value.
                _SKILLDATA_.Effect tTempTyep = tType;
                BuffObj tBuffObj = null;
                tBuffObj = m_BuffObjs.Find(
                            (BuffObj r) =>
                            {
                                return r.m_SkillType == tTempTyep;
                            });
                if (tBuffObj != null)
                {
                    // The icon object is destroyed at once and the entry dropped; Find returns the
                    // single entry of that type that SetBuff keeps.
                    GameObject.DestroyImmediate(tBuffObj.gameObject);
                    m_BuffObjs.Remove(tBuffObj);
                }
            }
        }

        if (m_Moving)
        {
            // The move ends by realtime, but each step uses Time.deltaTime; the snap to m_To at
            // the end removes any drift between the two clocks.
            float currentTime = Time.realtimeSinceStartup;
            
            if (currentTime < m_End) {
                transform.localPosition += (m_Speed * Time.deltaTime);
            }
            else
            {
                transform.localPosition = m_To;
                m_Moving = false;

                //如果引导窗口打开着，并且近期会有移动引导
                if (TutorialWnd.g_Instance != null && TutorialWnd.g_Instance.gameObject.activeSelf && TutorialWnd.g_Instance.TutorialXML.pSendMessage == "Send_SetFingerForTeachMove")
                {
                    // During the move tutorial step the unit goes idle as soon as it arrives, and
                    // the tutorial is told to continue.
                    SetStay();
                    //请求成功后服务器应该给予回应并执行下一条引导指令
                    TutorialWnd.g_Instance.ServerResponse();
                }
            }

            if (m_HeroRoute != null)
            {
                // The route marker is placed at the unit's foot height, using the Y offset of
                // m_HeroObjPos.
                m_HeroRoute.SetMovePic(new Vector3(this.transform.position.x, this.transform.position.y + m_HeroObjPos.y, this.transform.position.z));
            }

            if (m_MoveToTargetHeroObj != null)
            {
                // Keeps the move-to-target arrow pointed at the target while both units move.
                SetTargetMoveHero(m_MoveToTargetHeroObj.transform.position);
            }
        }

        // Element effects exist only for non-NORMAL equipment, so the same condition guards their
        // per-frame placement.
        if (m_DBEquipData != null && m_DBEquipData.cElement != (byte)DB_EQUIP_DATA.ELEMENT_TYPE.NORMAL)
        {
            if (m_WeaponBone01 != null)
            {
                UpdateEffectObjectTransform(this.m_WeaponBone01, this.m_WeaponForeEffect01Object);
                UpdateEffectObjectTransform(this.m_WeaponBone01, this.m_WeaponBackEffect01Object);
            }

            if (m_WeaponBone02 != null)
            {
                UpdateEffectObjectTransform(this.m_WeaponBone02, this.m_WeaponForeEffect02Object);
                UpdateEffectObjectTransform(this.m_WeaponBone02, this.m_WeaponBackEffect02Object);
            }
        }
    }

    void LateUpdate()
    {
        // Covers HP falling to zero before SetDead runs: the move and the drag stop at once
        // without the death sequence.
        if ( 0 >= m_iHP && false == isDead )
        {
            m_Moving = false;
            m_bPressState = false;
        }
    }

    /// <summary>
    /// 创建这个英雄的动画对象
    /// </summary>
    public void InitSet(uint id, int picHight, float fScale)
    {
        // A fresh DB_HERO_DATA is made here, so any earlier m_Hero is replaced.
        m_Hero = new DB_HERO_DATA();
        m_Hero.heroID = id;

        // SetHeroAni runs before m_HeroObjPos is set below, so the animation is repositioned again
        // afterwards.
        SetHeroAni();
        m_HeroObj.transform.localScale = new Vector3(fScale, fScale, 1f);
        // Half the scaled picture height puts markers at the unit's feet; for picHight 200 and
        // fScale 0.5 every marker below sits at Y -50.
        m_HeroObjPos = new Vector3(0f, -(picHight * fScale / 2f), 0f);
        m_ShadowPicObj.transform.localPosition = new Vector3(0f, -(picHight * fScale / 2f), 1f);
        m_SkillRangeObj.transform.localPosition = new Vector3(0f, -(picHight * fScale / 2f), 1f);
        m_HeroObj.transform.localPosition = m_HeroObjPos;
        m_BeSelectEffect.transform.localPosition = new Vector3(0f, -(picHight * fScale / 2f), 0f);
        m_BePointObj.transform.localPosition = new Vector3(0f, -(picHight * fScale / 2f), 0f);
        m_MovePicObj.transform.localPosition = new Vector3(0f, -(picHight * fScale / 2f), 0f);
        m_MoveToTarPicObj.transform.localPosition = new Vector3(0f, -(picHight * fScale / 2f), 0f);
        // The drag skill aims at one member, which BattleWnd uses when drawing the hit area.
        m_BattleSkill.eWho = TELRELIN.GameData._SKILLDATA_.Who.MEMBER;
        m_BattleSkill.eTarget = TELRELIN.GameData._SKILLDATA_.EffectRange.SINGLE;
    }

    public void SetHeroObj(bool isMonster, string pName, uint heroXID, long lHeroID, int iMaxHP, float fAtkSpeed, int iHP, bool bCanCtrl, int iSize, bool bLeft, DB_EQUIP_DATA.ELEMENT_TYPE eElementType, HeroObj.HeroObjDelegate dHeroObjDelegate)
    {
        // If the table has no row for heroXID the method returns here, leaving name, HP, delegate
        // and the other fields unchanged.
        m_bIsMonster = isMonster;
        if (m_bIsMonster)
        {
            _MONSTERDATA_ tMonsterData = TELRELIN.GameData._GAMEDATA_<uint, _MONSTERDATA_>.GetData(heroXID);
            if (tMonsterData == null)
            {
                return;
            }
            else {
                // Monsters show their element type name as a sprite from the battle atlas; heroes
                // show their profession name in the atlas already set.
                m_Profession.atlas = GData.dataLoadManager.LoadAtlas("Atlas/Atlas_Battle", false);
                m_Profession.spriteName = eElementType.ToString();
                m_Profession.MakePixelPerfect();
                // Animation is built only on first use, so a reused HeroObj keeps its existing
                // skeleton.
                if(m_HeroObj == null)
                {
                    InitSet(System.Convert.ToUInt32(tMonsterData.pSprite), tMonsterData.iPicHight, tMonsterData.fScale);
                }

                // The table row id becomes the sound ID.
                m_SoundID = tMonsterData.id;
            }
        }
        else
        {
            _HERODATA_ tHeroData = TELRELIN.GameData._GAMEDATA_<uint, _HERODATA_>.GetData(heroXID);
            if (tHeroData == null)
            {
                return;
            }
            else {
                //creat Pic
                m_Profession.spriteName = tHeroData.eProfessionType.ToString();
                m_Profession.MakePixelPerfect();
                if (m_HeroObj == null)
                {
                    InitSet(System.Convert.ToUInt32(tHeroData.pSprite), tHeroData.iPicHight, tHeroData.fScale);
                }

                m_SoundID = tHeroData.id;
            }
        }

        m_HeroObjDelegate = dHeroObjDelegate;
        m_nameLabel.text = pName;
        this.m_iMaxHP = iMaxHP;
        this.m_lHeroID = lHeroID;
        this.m_bCanCtrl = bCanCtrl;
        this.m_iSize = iSize;
        this.m_fAtkSpeed = fAtkSpeed;
        // Side picks the HP bar sprite, and SetHeroHP shows the HP number only for the left side.
        this.m_Hp.spriteName = bLeft ? "LeftHpBar" : "RightHpBar";
        this.m_bLeft = bLeft;
        this.m_DragObj.SetActive(this.m_bCanCtrl);
        if (isMonster)
        {
            m_BeSelectSide.spriteName = "target_enemy";
        }
        else {
            m_BeSelectSide.spriteName = "target_our";
        }
        // Selection and skill hint markers start hidden for every unit.
        m_BeSelectObj.SetActive(false);
        m_SkillHintObj.SetActive(false);
        
        // Must follow the m_iMaxHP assignment because the bar fill divides by it.
        this.SetHeroHP(iHP);

        if (m_bCanCtrl)
        {
            // Press handling is attached only for controllable units; others never start MoveAni.
            UIEventListener.Get(this.m_DragObj).onPress = DragOnPress;
        }
    }

    protected void SetHeroAni()
    {
        // Animation prefab path is built from the numeric heroID, which comes from the table's
        // pSprite value.
        string pAniJson = "Data/MERC/ani/" + m_Hero.heroID + "/ani";
        if (m_HeroObj == null)
        {
            m_HeroObj = (GameObject)GameObject.Instantiate(GData.dataLoadManager.LoadObject(pAniJson));
        }
        GameMainObject.InitTransform(this.transform, this.m_HeroObj.transform, new Vector3?(this.m_HeroObjPos));
        // Matching layers keeps the animation drawn and hit-tested with this object.
        m_HeroObj.layer = this.gameObject.layer;
        m_HeroAni = m_HeroObj.GetComponent<SkeletonAnimation>();

        RenderQueueController.AddRenderQueueController(this.m_HeroObj);
        // OnHoverHero is empty, so hovering currently has no effect.
        UIEventListener.Get(this.m_HeroObj).onHoverEx += OnHoverHero;

        // Every new animation starts in the looping idle state, which also attaches any equipped
        // sprites.
        SetStay();
    }

    void DragOnPress(GameObject obj, bool state)
    {
        // A dead unit takes no drag; the hit area is given the fixed point (2000, 2000).
        if (m_iHP <= 0)
        {
            //停止显示所有的箭头
            BattleWnd.g_Instance.SetSkillHitArea(m_bLeft, m_BattleSkill, this, new Vector3(2000f, 2000f, 0f));
        }
        else
        {
            // Stored first so the MoveAni loop sees the new state.
            m_bPressState = state;

            if (state)
            {
                BattleWnd.g_Instance.SetMainCtrlHero(m_lHeroID);
                StartCoroutine(MoveAni());
            }
            else
            {
                // The drop point is read before the drag object is reset to its rest position
                // under the unit.
                Vector3 tOldPos = this.m_DragObj.transform.position;
                this.m_DragObj.transform.localPosition = Vector3.zero; 
                SetMovePic(false, m_DragObj.transform.position);
                BattleWnd.g_Instance.BattleHeroTipCallBack(1, 0L, false, Vector3.zero);

                if(m_HeroObjDelegate != null)
                {
                    // A drop at least 120 units from rest counts as a move order, for example one
                    // 150 units away; a shorter drag only makes this the main controlled unit.
                    if (Vector3.Distance(tOldPos, m_DragObj.transform.position) >= 120)
                    {
                        m_HeroObjDelegate(m_lHeroID, tOldPos);
                    }
                    else {
                        BattleWnd.g_Instance.SetMainCtrlHero(m_lHeroID);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 改变攻击动作中英雄手中武器
    /// </summary>
    public void SetHeroEquip(DB_EQUIP_DATA dbEquipData)
    {
        // Stores the equipment, clears the old sprites, then picks a sprite by profession folder
        // and a slot by grow-up formula and exclusive hero.
        m_DBEquipData = dbEquipData;
        m_ChangeSprite = null;
        m_ChangeSprite2 = null;
        TELRELIN.GameData._EQUIPDATA_ tEquipsData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._EQUIPDATA_>.GetData(m_DBEquipData.uEquipID);
        string tPic = tEquipsData.pPics;

        // The hero table is read by m_Hero.heroID, the value set in InitSet.
        TELRELIN.GameData._HERODATA_ tHeroData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(m_Hero.heroID);

        string pEquipPath = string.Empty;
        // Every weapon slot is blanked first so only the slots chosen below show a weapon.
        CloseAllEquipAttach();
        switch (tHeroData.eProfessionType)
        {
            case TELRELIN.GameData._HERODATA_.ProfessionType.SABER:
                pEquipPath = "Data/Equip/1_Saber/" + tPic;
                break;
            case TELRELIN.GameData._HERODATA_.ProfessionType.RIDER:
                pEquipPath = "Data/Equip/2_Rider/" + tPic;
                break;
            case TELRELIN.GameData._HERODATA_.ProfessionType.CASTER:
                pEquipPath = "Data/Equip/3_Caster/" + tPic;
                break;
            case TELRELIN.GameData._HERODATA_.ProfessionType.PRIEST:
                pEquipPath = "Data/Equip/4_Priest/" + tPic;
                break;
            case TELRELIN.GameData._HERODATA_.ProfessionType.POPE:
                pEquipPath = "Data/Equip/5_Pope/" + tPic;
                break;
            case TELRELIN.GameData._HERODATA_.ProfessionType.ARCHER:
                pEquipPath = "Data/Equip/6_Archer/" + tPic;
                break;
        }
        // If the profession sprite cannot be loaded, the fixed Rider sprite is used instead.
        Sprite tWP = GData.dataLoadManager.SpecialLoadObject<Sprite>(pEquipPath);
        if (tWP == null) {
            pEquipPath = "Data/Equip/2_Rider/3";
            tWP = GData.dataLoadManager.SpecialLoadObject<Sprite>(pEquipPath);
        }

        string pEquipPath2 = string.Empty;
        // Only formulas 3, 4 and 7 build a "_2" sprite path; whenever loading the second sprite
        // yields null, the same fixed Rider sprite is used.
        switch(tEquipsData.cGrowUpFormula)
        {
            case 3:
            case 4:
            case 7:
                pEquipPath2 = pEquipPath + "_2";
                break;
        }
        m_ChangeSprite2 = GData.dataLoadManager.SpecialLoadObject<Sprite>(pEquipPath2);
        if (m_ChangeSprite2 == null)
        {
            pEquipPath2 = "Data/Equip/2_Rider/3";
            m_ChangeSprite2 = GData.dataLoadManager.SpecialLoadObject<Sprite>(pEquipPath2);
        }

        SkeletonRenderer mSkeletonRenderer = m_HeroObj.GetComponent<SkeletonRenderer>();
        string mSlotName = string.Empty;

        // An exclusive weapon of this hero goes in wp_01, bow formulas (2, 4, 6, 8, 10, 12) in
        // wp_03, everything else in wp_02.
        if (tEquipsData.uExclusiveHero == m_Hero.heroID)
        {
            //如果是英雄专武  
            mSlotName = "wp_01";
        } else if ( tEquipsData.cGrowUpFormula == 2 || tEquipsData.cGrowUpFormula == 4 || tEquipsData.cGrowUpFormula == 12 || tEquipsData.cGrowUpFormula == 10 || tEquipsData.cGrowUpFormula == 6 || tEquipsData.cGrowUpFormula == 8)
        {
            //弓箭
            mSlotName = "wp_03";
        }
        else
        {
            //单手
            mSlotName = "wp_02";
        }
        // Kept so SetAttach can re-apply the same slots on every later state change, and SetAtk
        // can force "at1" for wp_01.
        m_pChangeSlotName = mSlotName;

        m_ChangeSprite = tWP;

        bool useSecondEquipChange = false;

        SkeletonExtensions.AttachUnitySprite(mSkeletonRenderer.skeleton, m_pChangeSlotName, m_ChangeSprite, "Spine/SkeletonGhost");

        // The second sprite is attached only when the skeleton has a matching "_2" slot; the flag
        // also decides whether second-bone effects are made.
        if (mSkeletonRenderer.skeleton.FindSlot(m_pChangeSlotName + "_2") != null)
        {
            useSecondEquipChange = true;
            SkeletonExtensions.AttachUnitySprite(mSkeletonRenderer.skeleton, m_pChangeSlotName + "_2", m_ChangeSprite2, "Spine/SkeletonGhost");
        }

        //装备富文本子 开始
        if (m_DBEquipData != null && m_DBEquipData.cElement != (byte)DB_EQUIP_DATA.ELEMENT_TYPE.NORMAL)
        {
            // Element folder is appended to this base path; effect names from the equipment row
            // are then added.
            string tPath = "Data/par/Sys_effect/Equip/";

            switch ((TELRELIN.Network.Protocols.GameClient.GameServer.DB_EQUIP_DATA.ELEMENT_TYPE)m_DBEquipData.cElement)
            {
                
                case DB_EQUIP_DATA.ELEMENT_TYPE.FIRE:
                    tPath += "Fire/";
                    break;
                
                case DB_EQUIP_DATA.ELEMENT_TYPE.WATER:
                    tPath += "Water/";
                    break;
                
                case DB_EQUIP_DATA.ELEMENT_TYPE.THUNDER:
                    tPath += "Electrical/";
                    break;
                
                case DB_EQUIP_DATA.ELEMENT_TYPE.LIGHT:
                    tPath += "Light/";
                    break;
                
                case DB_EQUIP_DATA.ELEMENT_TYPE.DARK:
                    tPath += "Dark/";
                    break;
            }

            // Effect index comes from equipment rank: rank 4 uses index 1, rank 5 index 2, any
            // other rank index 0 of stMainEffects and stViceEffects.
            int nEquipEffect = 0;

            if (m_DBEquipData != null)
            {
                switch (m_DBEquipData.cRank)
                {
                    case 4:     
                        nEquipEffect = 1;                  
                        break;
                    case 5:
                        nEquipEffect = 2;
                        break;
                    default:
                        break;
                }
            }
            // Each effect has a "f" part at Z -1 and a "b" part at Z 1, so one draws in front of
            // the weapon and one behind it.
            m_WeaponForeEffect01Object = GData.CreateEffectObject(tPath + tEquipsData.stMainEffects[nEquipEffect] + "f", transform, 0f, new Vector3(0f, 0f, -1f), null, null);
            m_WeaponBackEffect01Object = GData.CreateEffectObject(tPath + tEquipsData.stMainEffects[nEquipEffect] + "b", transform, 0f, new Vector3(0f, 0f, 1f), null, null);
            // The bone shares the slot's name; Update places the effects on it each frame.
            m_WeaponBone01 = m_HeroAni.skeleton.FindBone(m_pChangeSlotName);

            if (useSecondEquipChange)
            {
                m_WeaponForeEffect02Object = GData.CreateEffectObject(tPath + tEquipsData.stViceEffects[nEquipEffect] + "f", transform, 0f, new Vector3(0f, 0f, -1f), null, null);
                m_WeaponBackEffect02Object = GData.CreateEffectObject(tPath + tEquipsData.stViceEffects[nEquipEffect] + "b", transform, 0f, new Vector3(0f, 0f, 1f), null, null);
                m_WeaponBone02 = m_HeroAni.skeleton.FindBone(m_pChangeSlotName + "_2");
            }
        }
        //装备富文本子 结束
    }

    /// <summary>
    /// Blanks wp_01 to wp_03 and their "_2" slots, skipping slots the skeleton lacks; if the sprite
    /// fails to load nothing is changed.
    /// </summary>
    protected void CloseAllEquipAttach()
    {
        SkeletonRenderer mSkeletonRenderer = m_HeroObj.GetComponent<SkeletonRenderer>();
        Sprite tGayPic = GData.dataLoadManager.SpecialLoadObject<Sprite>("Data/Equip/00");
        if (tGayPic == null)
        {
            return;
        }
        for (int i = 1; i <= 3; i++)
        {
            string mSlotName = "wp_0"+i.ToString();
            Spine.Slot mSlot = mSkeletonRenderer.skeleton.FindSlot(mSlotName);
            if (mSlot != null)
            {
                SkeletonExtensions.AttachUnitySprite(mSkeletonRenderer.skeleton, mSlotName, tGayPic, "Spine/SkeletonGhost");
            }
            mSlot = mSkeletonRenderer.skeleton.FindSlot(mSlotName + "_2");
            if (mSlot != null)
            {
                SkeletonExtensions.AttachUnitySprite(mSkeletonRenderer.skeleton, mSlotName + "_2", tGayPic, "Spine/SkeletonGhost");
            }
        }
    }

    /// <summary>
    /// Blanks only the wp_01 pair; the main slot gets the freshly loaded sprite, the "_2" slot
    /// m_nullPic.
    /// </summary>
    protected void CloseOtherEquipAttach()
    {
        SkeletonRenderer mSkeletonRenderer = m_HeroObj.GetComponent<SkeletonRenderer>();
        Sprite tGayPic = GData.dataLoadManager.SpecialLoadObject<Sprite>("Data/Equip/00");
        Spine.Slot mSlot = mSkeletonRenderer.skeleton.FindSlot("wp_01");
        if (mSlot != null)
        {
            SkeletonExtensions.AttachUnitySprite(mSkeletonRenderer.skeleton, "wp_01", tGayPic, "Spine/SkeletonGhost");
        }
        mSlot = mSkeletonRenderer.skeleton.FindSlot("wp_01_2");
        if (mSlot != null)
        {
            SkeletonExtensions.AttachUnitySprite(mSkeletonRenderer.skeleton, "wp_01_2", m_nullPic, "Spine/SkeletonGhost");
        }
    }

    /// <summary>
    /// Every state setter calls this after changing AnimationName, so the equipped sprites are
    /// attached again and the bone references refreshed on each state change.
    /// </summary>
    public void SetAttach(float timeScale = 1f)
    {
        if (this.m_HeroObj != null)
        {
            m_HeroAni.timeScale = timeScale;
            if(m_ChangeSprite != null)
            {
                SkeletonRenderer mSkeletonRenderer = m_HeroObj.GetComponent<SkeletonRenderer>();
                // When the weapon lives in another slot, wp_01 is blanked so only one weapon
                // shows.
                if (m_pChangeSlotName != "wp_01")
                {
                    SkeletonExtensions.AttachUnitySprite(mSkeletonRenderer.skeleton, "wp_01", m_nullPic, "Spine/SkeletonGhost");
                }
                
                SkeletonExtensions.AttachUnitySprite(mSkeletonRenderer.skeleton, m_pChangeSlotName, m_ChangeSprite, "Spine/SkeletonGhost");
                m_WeaponBone01 = m_HeroAni.skeleton.FindBone(m_pChangeSlotName);

                if (mSkeletonRenderer.skeleton.FindSlot(m_pChangeSlotName + "_2") != null)
                {
                    SkeletonExtensions.AttachUnitySprite(mSkeletonRenderer.skeleton, m_pChangeSlotName + "_2", m_ChangeSprite2, "Spine/SkeletonGhost");
                    m_WeaponBone02 = m_HeroAni.skeleton.FindBone(m_pChangeSlotName + "_2");
                }
            }
        }
    }

    private IEnumerator MoveAni()
    {
        // Maps screen pixels to a 1280 by 720 space centred on zero; on a 1920-wide screen,
        // pointer x 960 gives 960 × 1280/1920 − 640 = 0. The ratios are read once, when the drag
        // starts.
        float Xrate = 1280f / Screen.width;
        float Yrate = 720f / Screen.height;
        while (m_bPressState)
        {
            Vector3 pressPos = Input.mousePosition;
            float fNewPosX = pressPos.x * Xrate - 640;
            float fNewPosY = pressPos.y * Yrate - 360;
            this.m_DragObj.transform.position = new Vector3(fNewPosX, fNewPosY, this.m_DragObj.transform.position.z);
            // The move arrow and the skill hit area are redrawn every frame toward the pointer.
            SetMovePic(true, m_DragObj.transform.position);
            BattleWnd.g_Instance.SetSkillHitArea(m_bLeft, m_BattleSkill, this, m_DragObj.transform.position);
            // Yields one frame per pass; the loop ends when a release, SetDead or LateUpdate
            // clears m_bPressState.
            yield return null;
        }
        // If the unit died during the drag, the hit area is given the same fixed point DragOnPress
        // uses.
        if (isDead)
        {
            BattleWnd.g_Instance.SetSkillHitArea(m_bLeft, m_BattleSkill, this, new Vector3(2000f, 2000f, 0f));
        }
    }
    
    public void SetHeroHP(int nHP)
    {
        // Negative damage totals clamp to zero; with max 1000 and 150 HP the fill is 0.15, the
        // label colour is red 1.0625 and green 0.1875, and the band-aid shows because 0.15 is
        // below 0.2.
        nHP = Math.Max(0, nHP);
        this.m_iHP = nHP;
        this.m_Hp.fillAmount = (float)this.m_iHP / (float)this.m_iMaxHP;
        if (m_bLeft)
        {
            m_HPValue.text = this.m_iHP.ToString();
            m_HPValue.color = new Color((1 - this.m_Hp.fillAmount) * 1.25f, (this.m_Hp.fillAmount * 1.25f), 0);
            UnityEngineExtension.SetActive(m_BandAidSprite, m_Hp.fillAmount < 0.2f);
        }
    }

    public void Revive(int iHP, Vector3 vPos)
    {
        // isDead is cleared first, so a pending DestoryMySelf that wakes later leaves the object
        // active.
        isDead = false;
        gameObject.SetActive(true);
        transform.localPosition = vPos;
        SetHeroHP(iHP);
        // Drag object returns to rest, at Z -10.
        m_DragObj.transform.localPosition = new Vector3(0, 0, -10);
    }
    
    public bool IsBePoint(Vector3 pointPos)
    {
        if (!this.gameObject.activeSelf)
            return false;
        // Plain 2D distance against localPosition, so pointPos must be in the parent's local
        // space; a point 30 and 40 away gives 50 and hits when m_iSize is 50, since the test is
        // inclusive.
        double Distance = Math.Sqrt((Math.Pow((pointPos.x - this.gameObject.transform.localPosition.x), 2)) + (Math.Pow((pointPos.y - this.gameObject.transform.localPosition.y), 2)));
        if (Distance <= m_iSize)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Registered in SetHeroAni but does nothing.
    /// </summary>
    public void OnHoverHero(GameObject go, bool bState)
    {
        
    }

    public void SetStay()
    {
        // Each state setter is a no-op until SetHeroAni has found the SkeletonAnimation.
        if (this.m_HeroAni == null)
        {
            return;
        }
        m_NowState = HeroState.Stay;
        m_HeroAni.loop = true;
        m_HeroAni.AnimationName = "fp";
        SetAttach();
    }

    public void SetAtk(string atkType, float timeScale)
    {
        if (this.m_HeroAni == null)
        {
            return;
        }
        m_NowState = HeroState.Atk;
        m_HeroAni.loop = false;
        // Exclusive weapons and monsters always play "at1", whatever attack name the caller
        // passes.
        if (m_pChangeSlotName == "wp_01" || m_bIsMonster)
        {
            m_HeroAni.AnimationName = "at1";
        }
        else {
            m_HeroAni.AnimationName = atkType;
        }
        SetAttach(timeScale);
    }

    public void SetHurt()
    {
        if (this.m_HeroAni == null)
        {
            return;
        }
        m_NowState = HeroState.Hurt;
        m_HeroAni.loop = false;
        m_HeroAni.AnimationName = "dg";
        SetAttach();
    }

    public void SetMove()
    {
        // Returns early if already moving so repeated SetMoving calls do not restart the walk
        // loop.
        if (this.m_HeroAni == null || m_NowState == HeroState.Move)
        {
            return;
        }
        m_NowState = HeroState.Move;
        m_HeroAni.loop = true;
        m_HeroAni.AnimationName = "wk";
        SetAttach();
    }

    public void SetCast()
    {
        if (this.m_HeroAni == null)
        {
            return;
        }
        m_NowState = HeroState.Cast;
        m_HeroAni.loop = false;
        m_HeroAni.AnimationName = "mu";
        SetAttach();
    }

    protected void ChangeState(HeroState aHeroState)
    {
        // Atk reached by a delayed change always uses "at1" at normal speed.
        switch (aHeroState)
        {
            case HeroState.Atk:
                this.SetAtk("at1", 1f);
                break;
            case HeroState.Hurt:
                this.SetHurt();
                break;
            case HeroState.Move:
                this.SetMove();
                break;
            case HeroState.Cast:
                this.SetCast();
                break;
            case HeroState.Stay:
                this.SetStay();
                break;
        }
    }

    public void SetDead()
    {
        // Second and later calls are ignored, so the death sequence runs once until Revive.
        if (isDead == true)
        {
            return;
        }
        m_MovePicObj.SetActive(false);
        m_SkillRangeObj.SetActive(false);
        // Drag, move arrow and range markers are shut off before the hurt animation starts.
        SetMainCtrlHero(false);
        m_Moving = false;
        isDead = true;
        m_bPressState = false;
        // m_NextState is Hurt as well, so Update makes no further state change while dying.
        m_fStateTime = Time.time + 0.5f;
        m_NextState = HeroState.Hurt;
        SetHurt();

        // StartCoroutine cannot run on an inactive object, so the hide step is skipped when the
        // unit is already hidden.
        if(gameObject.activeSelf)
        {
            StartCoroutine(DestoryMySelf());
        }
    }

    private IEnumerator DestoryMySelf()
    {

        // A destroy effect is built in code: a component with a new time-based ID and effect data
        // set field by field.
        EffectDefenderParticle tEffect = gameObject.AddComponent<EffectDefenderParticle>();
        tEffect.m_EffectID = TELRELIN.Utility.BigTime();
        _EFFECTDATA_ aFakeData = new _EFFECTDATA_();
        aFakeData.nStartTime = 0;
        aFakeData.cType = _EFFECTDATA_.Type.DESTROED;
        aFakeData.pParam = "Data/par/Sys_effect/sys_ds";
        aFakeData.nParam = new int[]{0,0,0,0,500,0};
        tEffect.m_EffectData = aFakeData;

        // After half a second the unit is hidden, unless Revive ran in the meantime.
        yield return new WaitForSeconds(0.5f);
        if (isDead == true)
        {
            gameObject.SetActive(false);
        }
    }

    public void SetAlive()
    {
        // Both states are set so Update does not switch the unit back to an older pending state.
        m_NextState = HeroState.Stay;
        SetStay();
    }

    public IEnumerator UnitDead()
    {
        m_NextState = HeroState.Hurt;
        this.SetHurt();

        yield return new WaitForSeconds(0.5f);

        // DeadEffect ends at once, so this only adds the half-second delay.
        StartCoroutine(DeadEffect());
    }

    private IEnumerator DeadEffect()
    {
        yield break;
    }

    public IEnumerator UnitAlive()
    {
        this.m_NextState = HeroState.Stay;
        this.SetStay();
        yield break;
    }

    /// <summary>
    /// 自身被buff
    /// </summary>
    /// <param name="buffType">类型</param>
    /// <param name="deleteTime">持续时长</param>      
    public void SetBuff(_SKILLDATA_.Effect buffType , float deleteTime)
    {
        // Looks up an existing icon of the same type so the same buff never shows twice.
        BuffObj tOldBuff = m_BuffObjs.Find(
                (BuffObj r) =>
                {
                    return r.m_SkillType == buffType;
                });

        if (tOldBuff == null)
        {
            // A new icon is loaded into the buff grid with its expiry time set to the current time
            // plus the duration.
            BuffObj tBuffObj = GData.dataLoadManager.LoadUI<BuffObj>("THSGUIEx/BattleWnd/BuffObj");
            tBuffObj.transform.parent = this.m_BuffObjGrid.transform;
            tBuffObj.transform.localPosition = m_BuffObjGrid.transform.localPosition;
            tBuffObj.SetBuffObj(buffType, Time.time + deleteTime);
            m_BuffObjs.Add(tBuffObj);
        }
        else
        {
            // Reapplying a buff only extends its expiry; a 5-second buff at Time.time 10 now ends
            // at 15.
            tOldBuff.m_DeleteTime = Time.time + deleteTime;
        }

        // The grid lays its icons out again on its next update.
        this.m_BuffObjGrid.repositionNow = true;
    }


    public void ShowTextEffect(string effText)
    {
        // Non-empty text runs a 1.3-second tween to (0, 70, -10) and hides at the end through
        // OnTextEffectTweenFinish; empty or null text hides the label.
        if (!string.IsNullOrEmpty(effText))
        {
            this.m_TextEffect.text = effText;
            UnityEngineExtension.SetActive(m_TextEffect, true);
            if (TextEffectTween == null)
            {
                TextEffectTween = TweenPosition.Begin(m_TextEffect.gameObject, 1.3f, new Vector3(0, 70, -10));
                EventDelegate tDelegateEvent = new EventDelegate(OnTextEffectTweenFinish);

                TextEffectTween.AddOnFinished(tDelegateEvent);
            }
            else
            {
                TextEffectTween.ResetToPlay(true);
            }
        }
        else
        {
            UnityEngineExtension.SetActive(m_TextEffect, false);
        }
    }

    public void OnTextEffectTweenFinish()
    {
        UnityEngineExtension.SetActive(m_TextEffect, false);
    }

    public void ReSetBuff()
    {
        // All icons are destroyed and the list emptied, so Update has nothing left to expire.
        foreach (BuffObj tObj in this.m_BuffObjs)
        {
            GameObject.DestroyImmediate(tObj.gameObject);
        }
        this.m_BuffObjs.Clear();

        this.m_BuffObjGrid.repositionNow = true;
    }

    public void CreateHitObj(bool isCrit,int hurt)
    {
        // Zero damage shows no number; every other value, negative included, spawns a new HitObj.
        if(hurt == 0)
        {
            return;
        }
        HitObj tHitObj = GData.dataLoadManager.LoadUI<HitObj>("THSGUIEx/BattleWnd/HitObj");
        tHitObj.transform.parent = this.m_HitObjArea.transform;
        tHitObj.transform.localPosition = m_HitObjArea.transform.localPosition;
        tHitObj.SetHitObj(isCrit, hurt);

    }

    public void ShowExpression(byte type)
    {
        // The byte is cast to an expression enum, and the enum name is used as the sprite name.
        C2M_PlayerAct.ExpressionType tType = (C2M_PlayerAct.ExpressionType)type;
        this.m_ExpressionObj.SetActive(true);
        this.m_ExpressionIcon.spriteName = tType.ToString();
        // 30,000,000 ticks of 100 ns each is 3 seconds before Update hides it.
        this.m_ShowExpressionTime = System.DateTime.Now.Ticks + 30000000;
    }

    public void SetBeUseSkill(bool status)
    {
        this.m_BeSelectObj.SetActive(status);
    }

    public void SetSkillHintPic(bool status,int height)
    {
        // The sprite name set here picks the branch in SetSkillHintObj, so this is called first.
        this.m_SkillHintPic.spriteName = status ? "range_our":"arrow_our";
        this.m_SkillHintPic.height = height;
    }

    public void SetSkillHintObj(bool status, Vector3 pos)
    {
        Vector3 tScale = new Vector3(1, 1, 1);
        Vector3 tRotation = new Vector3(0, 0, 0);
        // Range mode mirrors toward the target and stretches to the screen edge at ±640; a unit at
        // x −200 gets width 440 when flipped left and 840 otherwise.
        if (m_SkillHintPic.spriteName == "range_our")
        {
            if (this.gameObject.transform.localPosition.x > pos.x)
            {
                tScale = new Vector3(-1, 1, 1);
                m_SkillHintPic.width = (int)this.gameObject.transform.position.x + 640;
            }
            else
            {
                tScale = new Vector3(1, 1, 1);
                m_SkillHintPic.width = 640 - (int)this.gameObject.transform.position.x;
            }

        }
        else
        {
            // Arrow mode has length equal to the distance, at least 180, and angle from atan2 in
            // degrees; an offset of (300, 300) gives about 424 at 45°.
            double Radine = Math.Sqrt((Math.Pow((pos.x - this.gameObject.transform.position.x), 2)) + (Math.Pow((pos.y -this.gameObject.transform.position.y ), 2)));

            if (Radine < 180)
            {
                Radine = 180;
            }
            m_SkillHintPic.width = (int)Radine;
            float tDeltaX = pos.x - this.gameObject.transform.position.x;
            float tDleatY = pos.y - this.gameObject.transform.position.y;
            double mDre = Math.Atan2(tDleatY, tDeltaX);

            double mAngle = mDre / Math.PI * 180; //角度

            tRotation = new Vector3(0, 0, (float)mAngle);
        }
        
        this.m_SkillHintObj.transform.localScale = tScale;
        this.m_SkillHintObj.transform.localEulerAngles = tRotation;
        m_SkillHintObj.SetActive(status);
    }

    public void SetMovePic(bool status , Vector3 pos)
    {
        // A dead unit always hides its move arrow, whatever status asks.
        if(isDead)
        {
            m_MovePicObj.SetActive(false);
            return;
        }
        m_MovePicObj.SetActive(status);

        if(status)
        {
            Vector3 tRotation = new Vector3(0, 0, 0);
            
            // Distance is measured from the arrow's own world position and kept at 64 or more, so
            // a very short drag still shows a 64-wide arrow.
            double Radine = Math.Sqrt((Math.Pow((pos.x - m_MovePicObj.transform.position.x), 2)) + (Math.Pow((pos.y - m_MovePicObj.transform.position.y), 2)));

            if (Radine < 64)
            {
                Radine = 64;
            }
            m_MovePic.width = (int)Radine;
            float tDeltaX = pos.x - m_MovePicObj.transform.position.x;
            float tDleatY = pos.y - m_MovePicObj.transform.position.y;
            double mDre = Math.Atan2(tDleatY, tDeltaX);

            double mAngle = mDre / Math.PI * 180; //角度

            tRotation = new Vector3(0, 0, (float)mAngle);           

            m_MovePicObj.transform.localEulerAngles = tRotation;
        }else
        {
            // Hiding returns the arrow to its 64 width and zero rotation.
            m_MovePic.width = 64;
            m_MovePicObj.transform.localEulerAngles = Vector3.zero;
        }
        
    }

    public void SetColor(Color setColor)
    {
        if (!gameObject.activeSelf)
            return;

        // Tints the whole skeleton; calls on inactive units are ignored.
        m_HeroAni.skeleton.SetColor(setColor);
    }   

    /// <summary>
    /// 在指定时间内，瞬移到目标地点并有渐变
    /// </summary>
    public IEnumerator ChangeWaveMove(Vector3 vPos, float time)
    {
        // Lerps from the current position to vPos with t = elapsed / time, capped at 1, each frame
        // until time seconds pass; a time of zero or less does nothing.
        float startTime = Time.time;
        float nowTime = Time.time;
        Vector3 startPos = transform.localPosition;

        while (startTime + time > nowTime)
        {
            float tTime = nowTime - startTime > time ? time : nowTime - startTime;
            transform.localPosition = Vector3.Lerp(startPos, vPos, tTime / time);

            nowTime = Time.time;
            yield return null;
        }
    }

    public void SetHeroRoute(Vector3 vFromPos)
    {
        // No route is made without a battle window, before InitSet, or for units that cannot be
        // controlled.
        if (BattleWnd.g_Instance == null)
        {
            return;
        }

        if (m_Hero == null)
        {
            return;
        }

        if (false == m_bCanCtrl)
        {
            //不可控 不需要显示路径设定
            return;
        }

        // Any earlier route is destroyed first, so a unit has at most one.
        DestoryHeroRoute();
        m_HeroRoute = GData.dataLoadManager.LoadUI<HeroRoute>("THSGUIEx/BattleWnd/HeroRoute");
        this.m_HeroRoute.transform.parent = BattleWnd.g_Instance.transform;
        this.m_HeroRoute.transform.position = vFromPos;
        // The route end sits at the unit's foot height, like the per-frame update in Update.
        m_HeroRoute.SetMovePic(new Vector3(this.transform.position.x, this.transform.position.y + m_HeroObjPos.y, this.transform.position.z));
    }

    public void DestoryHeroRoute()
    {
         if (m_HeroRoute != null)
         {
             GameObject.Destroy(this.m_HeroRoute.gameObject);
             m_HeroRoute = null;
         }
    }

    public void SetTargetMoveHero(bool isShow, HeroObj tarParent = null)
    {
        // Always clears first; isShow false only hides and forgets the current target.
        ClearTargetMoveHero(); 
        
        if(isShow)
        {
            m_MoveToTarPicObj.SetActive(true);
            m_MoveToTargetHeroObj = tarParent;

            // The selection marker is cloned and placed under the target at the target's own
            // marker position; tarParent must be set when isShow is true.
            m_MoveToTargetObj = (GameObject)GameObject.Instantiate(m_BeSelectObj);
            m_MoveToTargetObj.transform.parent = m_MoveToTargetHeroObj.transform;
            m_MoveToTargetObj.transform.localPosition = m_MoveToTargetHeroObj.m_BeSelectObj.transform.localPosition;
            m_MoveToTargetObj.SetActive(true);
        }
    }

    private void ClearTargetMoveHero()
    {
        m_MoveToTarPicObj.SetActive(false);
        // Resets the target ID too, so callers set m_TarMoveHero again after this.
        m_TarMoveHero = 0L;
        m_MoveToTargetHeroObj = null;
        if (m_MoveToTargetObj != null)
        {
            GameObject.DestroyImmediate(m_MoveToTargetObj);
        }
    }

    private void SetTargetMoveHero(Vector3 pos)
    {
        Vector3 tRotation = new Vector3(0, 0, 0);

        // Same arrow geometry as SetMovePic: distance at least 64, angle in degrees from atan2.
        double Radine = Math.Sqrt((Math.Pow((pos.x - m_MoveToTarPicObj.transform.position.x), 2)) + (Math.Pow((pos.y - m_MoveToTarPicObj.transform.position.y), 2)));

        if (Radine < 64)
        {
            Radine = 64;
        }
        m_MoveToTarPic.width = (int)Radine;
        float tDeltaX = pos.x - m_MoveToTarPicObj.transform.position.x;
        float tDleatY = pos.y - m_MoveToTarPicObj.transform.position.y;
        double mDre = Math.Atan2(tDleatY, tDeltaX);

        double mAngle = mDre / Math.PI * 180; //角度

        tRotation = new Vector3(0, 0, (float)mAngle);

        m_MoveToTarPicObj.transform.localEulerAngles = tRotation;
    }

    public void SetMainCtrlHero(bool isMainCtrlHero)
    {
        m_BePointObj.SetActive(isMainCtrlHero);
    }

    public void SetMoving(Vector3 to, float moveTime)
    {
        // Example: moving from x 0 to x 300 with moveTime 2 gives m_Speed 150 per second and an
        // end time 2 seconds of realtime ahead.
        m_Start = Time.realtimeSinceStartup;
        m_End = Time.realtimeSinceStartup + moveTime;
        m_MoveTime = moveTime;
        m_To = to;
        m_Speed = (to - transform.localPosition) / moveTime;
        m_Moving = true;
        // With m_NextState still Stay, Update returns the unit to idle once the move time is over;
        // moveTime of zero divides by zero in m_Speed.
        m_fStateTime = Time.time + moveTime;
        SetMove();
    }

    public void StopMoving()
    {
        m_Moving = false;
    }

    public void SkillDisplay(float time)
    {
        // Each call starts its own coroutine on the same sprite.
        StartCoroutine(ShowSkillDisplay(time));
    }

    private IEnumerator ShowSkillDisplay(float time)
    {
        // The fill drops by 0.1 per step with time/10 seconds between steps; time 5 gives a step
        // every 0.5 seconds over about ten steps.
        float amountF = time/10;
        m_SkillDisplay.fillAmount = 1;
        m_SkillDisplay.gameObject.SetActive(true);

        while (m_SkillDisplay.fillAmount > 0)
        {
            m_SkillDisplay.fillAmount = m_SkillDisplay.fillAmount - 0.1f;
            yield return new WaitForSeconds(amountF);
        }
        m_SkillDisplay.gameObject.SetActive(false);
    }

    void UpdateEffectObjectTransform(Spine.Bone bone, GameObject effectObject)
    {
        if(effectObject != null)
        {
            // Bone world coordinates are mirrored by nDirectionX and offset down by 60, and the
            // existing Z is kept so front and back effects keep their order.
            effectObject.transform.localPosition = new Vector3(nDirectionX * bone.worldX, bone.worldY - 60f, effectObject.transform.localPosition.z);
            effectObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, bone.WorldRotation * nDirectionX));
        }
    }

    public void ChangeDirection(bool isLeft)
    {
        // Facing matters only for element effects, so it is stored only when they exist.
        if (m_DBEquipData != null && m_DBEquipData.cElement != (byte)DB_EQUIP_DATA.ELEMENT_TYPE.NORMAL)
        {
            if (isLeft)
            {
                nDirectionX = 1;
            }
            else
            {
                nDirectionX = -1;
            }
        }
    }

    public void SetSkillRangeObj(bool isShow, int iSize)
    {
        // Scale is the size divided by 250: size 500 doubles the range marker, size 125 halves it.
        m_SkillRangeObj.transform.localScale = new Vector3(iSize/250f, iSize / 250f, 1f);
        m_SkillRangeObj.SetActive(isShow);
    }
}
