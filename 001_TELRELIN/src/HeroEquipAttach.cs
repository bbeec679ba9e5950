using UnityEngine;
using System.Linq;
using Spine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN;

public class HeroEquipAttach : MonoBehaviour
{
    public uint NowHeroId 
    {
        get
        {
            if (this.m_NowHeroData == null)
                return 0;
            return this.m_NowHeroData.id;
        }
    }

    /// <summary>
    /// 英雄对象
    /// </summary>
    protected GameObject  m_HeroObj;

    protected SkeletonAnimation m_HeroAni;

    /// <summary>
    /// 当前英雄配置
    /// </summary>
    private _HERODATA_ m_NowHeroData;

    /// <summary>
    /// 当前装备配置
    /// </summary>
    private _EQUIPDATA_ m_NowEquipData;

    /// <summary>
    /// 当前装备DB数据
    /// </summary>
    private DB_EQUIP_DATA m_NowDBEquipData;

    /// <summary>
    /// 装备元素
    /// </summary>
    private DB_EQUIP_DATA.ELEMENT_TYPE m_EquipElement = 0;

    /// <summary>
    /// 正常装备槽位名称
    /// </summary>
    private string m_pSlotName;

    /// <summary>
    /// 装备图片
    /// </summary>
    private Sprite m_ChangeSprite;

    /// <summary>
    /// 职业附加的第二把装备
    /// </summary>
    private Sprite m_ChangeSprite2;

    /// <summary>
    /// 空装备
    /// </summary>
    private Sprite m_nullPic;

    public enum  HeroState : byte
    {
	    Stay = 0,
        Move = 1,
        Atk =2,
        Hurt = 3,
        Cast = 4,
    }

	[HideInInspector]
	public float m_fStateTime;
	
	[HideInInspector]
	public HeroState m_NowState = HeroState.Atk;
	
	[HideInInspector]
	public HeroState m_NextState = HeroState.Atk;

    #region Effect Attach Variables
    // 武器骨骼
    private Bone m_WeaponBone01;

    // 武器特效 背后部分
    private GameObject m_WeaponBackEffect01Object;

    // 武器特效 前面部分
    private GameObject m_WeaponForeEffect01Object;

    // 附属武器骨骼
    private Bone m_WeaponBone02;

    // 附属武器特效 背后部分
    private GameObject m_WeaponBackEffect02Object;

    // 附属武器特效 前面部分
    private GameObject m_WeaponForeEffect02Object;
    #endregion

	protected void Awake()
	{
        this.m_nullPic = GData.dataLoadManager.SpecialLoadObject<Sprite>("Data/Equip/00");
	}

    protected void Update()
    {
#if !PATCH
        if (Input.GetKeyDown(KeyCode.A))
            this.SetAtk(1f);
        else if (Input.GetKeyDown(KeyCode.S))
            this.SetStay();
        else if (Input.GetKeyDown(KeyCode.H))
            this.SetHurt();
        else if (Input.GetKeyDown(KeyCode.M))
            this.SetMove();
        else if (Input.GetKeyDown(KeyCode.C))
            this.SetCast();
#endif

        if (this.m_EquipElement == 0)
            return;

        if (this.m_WeaponBone01 != null)
        {
            this.UpdateEffectObjectTransform(this.m_WeaponBone01, this.m_WeaponForeEffect01Object);
            this.UpdateEffectObjectTransform(this.m_WeaponBone01, this.m_WeaponBackEffect01Object);
        }

        if (this.m_WeaponBone02 != null)
        {
            this.UpdateEffectObjectTransform(this.m_WeaponBone02, this.m_WeaponForeEffect02Object);
            this.UpdateEffectObjectTransform(this.m_WeaponBone02, this.m_WeaponBackEffect02Object);
        }
    }


    #region 状态控制

    protected void ChangeState(HeroState aHeroState)
    {

        switch (aHeroState)
        {
            case HeroState.Atk:
                this.SetAtk(1f);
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

    /// <summary>
    /// 站立
    /// </summary>
	public void SetStay()
    {
        if (this.m_HeroAni == null)
            return;

        this.m_NowState = HeroState.Stay;

        this.m_HeroAni.loop = true;

        SetColor();

        this.m_HeroAni.AnimationName = "fp";

        this.SetAttach();
    }

    /// <summary>
    /// 攻击
    /// </summary>
    /// <param name="timeScale">播放时间频率</param>
    public void SetAtk(float timeScale, bool bLoop = true)
    {
        if (this.m_HeroAni == null)
            return;

        this.m_NowState = HeroState.Atk;

        this.m_HeroAni.loop = bLoop;


        SetColor();


        if (m_pSlotName == "wp_02")
        {
            this.m_HeroAni.AnimationName = "at2";
        }
        else if (m_pSlotName == "wp_03")
        {
            this.m_HeroAni.AnimationName = "at3";
        }
        else 
        {
            this.m_HeroAni.AnimationName = "at1";
        }       

        this.m_HeroAni.timeScale = timeScale;

        this.SetAttach();
    }

    /// <summary>
    /// 受击
    /// </summary>
	public void SetHurt(bool bLoop = true)
    {
        if (this.m_HeroAni == null)
            return;

        this.m_NowState = HeroState.Hurt;

        this.m_HeroAni.loop = bLoop;

        SetColor();

        this.m_HeroAni.AnimationName = "dg";

        this.SetAttach();
    }

    /// <summary>
    /// 移动
    /// </summary>
	public void SetMove()
    {
        if (this.m_HeroAni == null || this.m_NowState == HeroState.Move)
            return;

        this.m_NowState = HeroState.Move;

        this.m_HeroAni.loop = true;

        SetColor();

        this.m_HeroAni.AnimationName = "wk";

        this.SetAttach();
    }

    /// <summary>
    /// 咏唱
    /// </summary>
    public void SetCast()
    {
        if (this.m_HeroAni == null)
            return;

        this.m_NowState = HeroState.Cast;

        this.m_HeroAni.loop = false;

        SetColor();
        
        this.m_HeroAni.AnimationName = "mu";

        this.SetAttach();
    }

    public void SetColor()
    {
    }

    #endregion

    /// <summary>
    /// 挂载装备
    /// </summary>
    public void SetAttach()
    {
        if (this.m_NowEquipData == null)
        {
            this.CloseAllEquipAttach();
            return;
        }

        SkeletonRenderer ren = this.m_HeroObj.GetComponent<SkeletonRenderer>();

        if (this.m_NowEquipData.uExclusiveHero != this.m_NowHeroData.id)
        {
            this.CloseOtherEquipAttach();
        }

        if (this.m_HeroObj != null && this.m_ChangeSprite != null)
        {
            ren.skeleton.AttachUnitySprite(m_pSlotName, m_ChangeSprite, "Spine/SkeletonGhost");
            // 装备附加装备槽位
            if (ren.skeleton.FindSlot(m_pSlotName + "_2") != null)
            {
                ren.skeleton.AttachUnitySprite(m_pSlotName + "_2", m_ChangeSprite2, "Spine/SkeletonGhost");
            }
        }
    }

    /// <summary>
    /// 创建一个带装备的SD英雄
    /// </summary>
    /// <param name="uHeroXID">英雄XID</param>
    /// <param name="uEquipXID">装备XID</param>
    /// <param name="bElement">装备元素</param>
    /// <param name="lEquipUID">装备UID 为0表示不是玩家拥有的</param>
    public void AddHeroSDObj(uint uHeroXID, uint uEquipXID, byte bElement = 0, long lEquipUID = 0)
    {
        _HERODATA_ heroData = _HERODATA_.GetData(uHeroXID);
        if (heroData == null)
            return;

        _EQUIPDATA_ equipData = _EQUIPDATA_.GetData(uEquipXID);

        this.m_NowHeroData = heroData;
        this.m_NowEquipData = equipData;

        if (lEquipUID != 0)
            this.m_NowDBEquipData = GData.PlayerParams.m_Equips.Values.FirstOrDefault( r => r.lUniqueID == lEquipUID);

        this.m_EquipElement = (DB_EQUIP_DATA.ELEMENT_TYPE)bElement;

        string path = @"Data/MERC/ani/" + heroData.id + "/ani";

       
            if (this.m_HeroObj != null)
                Destroy(this.m_HeroObj);
            this.m_HeroObj = (GameObject)Instantiate(GData.dataLoadManager.LoadObject(path));
            this.m_HeroObj.layer = gameObject.layer;
            GameMainObject.InitTransform(gameObject.transform, m_HeroObj.transform, Vector3.zero);
            this.m_HeroAni = this.m_HeroObj.GetComponent<SkeletonAnimation>();

            RenderQueueController.AddRenderQueueController(m_HeroObj);
            this.SetStay();
            this.ChangeEquip();

    }

    /// <summary>
    /// 补丁创建到选角界面的动画
    /// </summary>
    /// <param name="uHeroXID">英雄ID</param>
    public void AddHeroSDObjForPatch(int uHeroXID)
    {
        string path = "Data/aloaduse/ani/" + uHeroXID + "/ani";

        this.m_HeroObj = (GameObject)Instantiate(GData.dataLoadManager.LoadObject(path));
        this.m_HeroObj.layer = gameObject.layer;
        GameMainObject.InitTransform(gameObject.transform, m_HeroObj.transform, Vector3.zero);
        this.m_HeroAni = this.m_HeroObj.GetComponent<SkeletonAnimation>();
    }

    /// <summary>
    /// 补丁界面角色播放动作
    /// </summary>
    /// <param name="type"></param>
    public void SetHeroSDObjForPatch(int type)
    {
        switch (type)
        {
            case 0:
                this.SetStay();
                this.m_HeroAni.timeScale = 0.0f;
                break;
            case 1:
                this.SetAtk(1f);
                this.m_HeroAni.timeScale = 0.0f;
                break;
            case 2:
                this.SetHurt();
                this.m_HeroAni.timeScale = 0.0f;
                break;
            case 3:
                this.SetCast();
                break;
            case 4:
                this.SetMove();
                break;
        }
    }

    /// <summary>
    /// 创建一个不带装备的SD英雄
    /// </summary>
    /// <param name="uXID">英雄XID</param>
    public void AddOnlySDObj(uint uXID)
    {
        string path = "Data/MERC/ani/" + uXID + "/ani";

        if (this.m_HeroObj != null)
            Destroy(this.m_HeroObj);
        this.m_HeroObj = (GameObject)Instantiate(GData.dataLoadManager.LoadObject(path));
        this.m_HeroObj.layer = gameObject.layer;

        GameMainObject.InitTransform(gameObject.transform, m_HeroObj.gameObject.transform, Vector3.zero);

        
        this.m_HeroAni = this.m_HeroObj.GetComponent<SkeletonAnimation>();

        RenderQueueController.AddRenderQueueController(m_HeroObj);
        this.SetStay();
    }

    /// <summary>
    /// 更换英雄装备 
    /// </summary>
    protected void ChangeEquip()
    {
        string path = string.Empty;
        this.m_ChangeSprite = null;
        this.m_ChangeSprite2 = null;

        this.CloseAllEquipAttach();

        if (this.m_NowEquipData == null)
            return;

        switch (this.m_NowHeroData.eProfessionType)
        {
            case _HERODATA_.ProfessionType.M_Saber:
                path = "Data/Equip/1_Saber/" + this.m_NowEquipData.pPics;
                break;
            case _HERODATA_.ProfessionType.M_Rider:
                path = "Data/Equip/2_Rider/" + this.m_NowEquipData.pPics;
                break;
            case _HERODATA_.ProfessionType.M_Caster:
                path = "Data/Equip/3_Caster/" + this.m_NowEquipData.pPics;
                break;
            case _HERODATA_.ProfessionType.M_Priest:
                path = "Data/Equip/4_Priest/" + this.m_NowEquipData.pPics;
                break;
            case _HERODATA_.ProfessionType.M_Pope:
                path = "Data/Equip/5_Pope/" + this.m_NowEquipData.pPics;
                break;
            case _HERODATA_.ProfessionType.M_Archer:
                path = "Data/Equip/6_Archer/" + this.m_NowEquipData.pPics;
                break;
        }

        string finalPath = path;
        // 根据装备等级调整路径
        // 修改紫色品质与橙色品质的装备路径
        if (GData.IsEquipRankEffect && this.m_NowDBEquipData != null)
        {
            byte cRank = this.m_NowDBEquipData.cRank;
            if (cRank == 4) finalPath += "_B";
            else if (cRank == 5) finalPath += "_C";
        }
        Sprite sprite = GData.dataLoadManager.SpecialLoadObject<Sprite>(finalPath);
        if (sprite == null)
        {
            finalPath = path;
            sprite = GData.dataLoadManager.SpecialLoadObject<Sprite>(finalPath);
        }

        // 加载
        sprite = GData.dataLoadManager.SpecialLoadObject<Sprite>(finalPath);
        // 如果找不到动态目录, 找静态c.u
        if (sprite == null)
        {
            finalPath = "Data/Equip/2_Rider/3";
            sprite = GData.dataLoadManager.SpecialLoadObject<Sprite>(finalPath);
        }

        string finalPath2 = string.Empty;
        switch (this.m_NowEquipData.cGrowUpFormula)
        {
            // 加载2号圆刀
            case 3:
            case 4:
            case 7:
                finalPath2 = path + "_2";
                break;
        }

        // 根据装备等级调整路径
        // 修改单手杖物品以及盾牌物品
        if (GData.IsEquipRankEffect && this.m_NowDBEquipData != null)
        {
            if (this.m_NowEquipData.cGrowUpFormula == 3
                || this.m_NowEquipData.cGrowUpFormula == 4
                || this.m_NowEquipData.cGrowUpFormula == 7)
            {
                byte cRank = this.m_NowDBEquipData.cRank;
                if (cRank == 4) finalPath2 += "_B";
                else if (cRank == 5) finalPath2 += "_C";
            }
        }       
        
        // 加载2号圆刀     
        // 如果找不到动态目录, 找静态c.u
        m_ChangeSprite2 = GData.dataLoadManager.SpecialLoadObject<Sprite>(finalPath2);

        if (m_ChangeSprite2 == null)
        {
            finalPath2 = path + "_2";
            m_ChangeSprite2 = GData.dataLoadManager.SpecialLoadObject<Sprite>(finalPath2);
        }

        m_ChangeSprite2 = GData.dataLoadManager.SpecialLoadObject<Sprite>(finalPath2);
        // 如果找不到动态目录, 找静态c.u
        if (m_ChangeSprite2 == null)
        {
            finalPath2 = "Data/Equip/2_Rider/3_2";
            m_ChangeSprite2 = GData.dataLoadManager.SpecialLoadObject<Sprite>(finalPath2);
        }


        // 决定装备显示在第几个槽位
        string slotName = string.Empty;

        // 用此方式判断
        if (this.m_NowEquipData.uExclusiveHero == this.m_NowHeroData.id)
        {
            slotName = "wp_01";
        }
        else if (this.m_NowEquipData.cGrowUpFormula == 2
            || this.m_NowEquipData.cGrowUpFormula == 4 
            || this.m_NowEquipData.cGrowUpFormula == 12
            || this.m_NowEquipData.cGrowUpFormula == 10
            || this.m_NowEquipData.cGrowUpFormula == 6
            || this.m_NowEquipData.cGrowUpFormula == 8)
        {
            slotName = "wp_03";
        }
        else
        {
            slotName = "wp_02";
        }

        this.m_pSlotName = slotName;
        this.m_ChangeSprite = sprite;

        bool bFind = false;
        this.m_HeroAni.skeleton.AttachUnitySprite(m_pSlotName, sprite, "Spine/SkeletonGhost");

        // 装备附加装备槽位
        if (m_HeroAni.skeleton.FindSlot(m_pSlotName + "_2") != null)
        {
            bFind = true;
            m_HeroAni.skeleton.AttachUnitySprite(m_pSlotName + "_2", m_ChangeSprite2, "Spine/SkeletonGhost");
        }

        // 进行元素效果装载
        if (this.m_EquipElement != 0)
        {
            string effectPrefix = "Data/par/Sys_effect/Equip/";
            switch (this.m_EquipElement)
            {
                case DB_EQUIP_DATA.ELEMENT_TYPE.EQUIP_ELEMENT_TYPE_FIRE:
                    effectPrefix += "Fire/";
                    break;
                case DB_EQUIP_DATA.ELEMENT_TYPE.EQUIP_ELEMENT_TYPE_FULMEN:
                    effectPrefix += "Electrical/";
                    break;
                case DB_EQUIP_DATA.ELEMENT_TYPE.EQUIP_ELEMENT_TYPE_AQUA:
                    effectPrefix += "Water/";
                    break;
                case DB_EQUIP_DATA.ELEMENT_TYPE.EQUIP_ELEMENT_TYPE_LIGHT:
                    effectPrefix += "Light/";
                    break;
                case DB_EQUIP_DATA.ELEMENT_TYPE.EQUIP_ELEMENT_TYPE_DARK:
                    effectPrefix += "Dark/";
                    break;
            }

            int cEffectIndex = 0;
            if (this.m_NowDBEquipData != null)
            {
                switch (this.m_NowDBEquipData.cRank)
                {
                    case 4:
                        cEffectIndex = 1;
                        break;

                    case 5:
                        cEffectIndex = 2;
                        break;
                }
            }

            // 加载武器特效
            this.ShowElementEffect(ref this.m_WeaponForeEffect01Object, effectPrefix + this.m_NowEquipData.stMainEffects[cEffectIndex] + "f");
            this.ShowElementEffect(ref this.m_WeaponBackEffect01Object, effectPrefix + this.m_NowEquipData.stMainEffects[cEffectIndex] + "b");

            // 获得主武器骨骼
            this.m_WeaponBone01 = this.m_HeroAni.skeleton.FindBone(this.m_pSlotName);
            if (bFind)
            {
                this.ShowElementEffect(ref this.m_WeaponForeEffect02Object, effectPrefix + this.m_NowEquipData.stViceEffects[cEffectIndex] + "f");
                this.ShowElementEffect(ref this.m_WeaponBackEffect02Object, effectPrefix + this.m_NowEquipData.stViceEffects[cEffectIndex] + "b");

                this.m_WeaponBone02 = this.m_HeroAni.skeleton.FindBone(this.m_pSlotName + "_2");
            }
        }
        else
        {
            this.HideElementEffect(ref this.m_WeaponForeEffect01Object);
            this.HideElementEffect(ref this.m_WeaponBackEffect01Object);
            this.HideElementEffect(ref this.m_WeaponForeEffect02Object);
            this.HideElementEffect(ref this.m_WeaponBackEffect02Object);
        }

        this.ChangeDirection(true);
    }

    /// <summary>
    /// 显示元素特效
    /// </summary>
    /// <param name="effectObject"></param>
    /// <param name="stPath"></param>
    private void ShowElementEffect(ref GameObject effectObject, string stPath)
    {
        if (effectObject != null)
        {
            DestroyImmediate(effectObject);
        }

        effectObject = GData.CreateEffectObject(stPath, this.transform);
    }

    private void HideElementEffect(ref GameObject effectObject)
    {
        if (effectObject != null)
        {
            DestroyImmediate(effectObject);
        }
        effectObject = null;
    }

    /// <summary>
    /// 更新特效Object的位置
    /// </summary>
    /// <param name="bone"></param>
    /// <param name="effectObject"></param>
    private void UpdateEffectObjectTransform(Bone bone, GameObject effectObject)
    {
        if (effectObject != null)
        {
            effectObject.transform.localPosition = new Vector3(bone.worldX, bone.worldY, effectObject.transform.localPosition.z);
            effectObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, bone.WorldRotation));
        }
    }

    /// <summary>
    /// 修改方向
    /// </summary>
    /// <param name="isLeft">是否朝左</param>
    public void ChangeDirection(bool isLeft)
    {
        if (isLeft)
        {
            this.transform.localRotation = Quaternion.Euler(Vector3.zero);
            // 元素View
            if (this.m_EquipElement != 0)
            {
                this.ChangeEffectObjectLocalPositionZ(this.m_WeaponForeEffect01Object, -1);
                this.ChangeEffectObjectLocalPositionZ(this.m_WeaponBackEffect01Object, 1);

                this.ChangeEffectObjectLocalPositionZ(this.m_WeaponForeEffect02Object, -1);
                this.ChangeEffectObjectLocalPositionZ(this.m_WeaponBackEffect02Object, 1);
            }
        }
        else
        {
            this.transform.localRotation = Quaternion.Euler(Vector3.up * 180);
            // 元素View
            if (this.m_EquipElement != 0)
            {
                this.ChangeEffectObjectLocalPositionZ(this.m_WeaponForeEffect01Object, 1);
                this.ChangeEffectObjectLocalPositionZ(this.m_WeaponBackEffect01Object, -1);

                this.ChangeEffectObjectLocalPositionZ(this.m_WeaponForeEffect02Object, 1);
                this.ChangeEffectObjectLocalPositionZ(this.m_WeaponBackEffect02Object, -1);
            }
        }
    }

    private void ChangeEffectObjectLocalPositionZ(GameObject effectObject, float fNewZ)
    {
        if (effectObject != null)
        {
            effectObject.transform.localPosition = new Vector3(effectObject.transform.localPosition.x, effectObject.transform.localPosition.y, fNewZ);
        }
    }

    /// <summary>
    /// 关闭所有装备挂载
    /// </summary>
    protected void CloseAllEquipAttach()
    {
        SkeletonRenderer ren = this.m_HeroObj.GetComponent<SkeletonRenderer>();

        Sprite nullPic = GData.dataLoadManager.SpecialLoadObject<Sprite>("Data/Equip/00");
        if (nullPic == null)
            return;

        for (int i = 1; i <= 3; ++i)
        {
            string slotName = "wp_0" + i.ToString();

            // 这里竟然还能空
            Slot slot = ren.skeleton.FindSlot(slotName);
            if (slot != null)
            {
                ren.skeleton.AttachUnitySprite(slotName, nullPic, "Spine/SkeletonGhost");
            }
            Slot slot2 = ren.skeleton.FindSlot(slotName + "_2");
            if (slot2 != null)
            {
                ren.skeleton.AttachUnitySprite(slotName + "_2", nullPic, "Spine/SkeletonGhost");
            }
        }
    }

    /// <summary>
    /// 关闭非本人装备的挂载
    /// </summary>
    protected void CloseOtherEquipAttach()
    {
        SkeletonRenderer ren = this.m_HeroObj.GetComponent<SkeletonRenderer>();

        string slotName = "wp_01";

        Slot slot = ren.skeleton.FindSlot(slotName);
        if (slot != null)
        {
            ren.skeleton.AttachUnitySprite(slotName, this.m_nullPic, "Spine/SkeletonGhost");
        }
        Slot slot2 = ren.skeleton.FindSlot(slotName + "_2");
        if (slot2 != null)
        {
            ren.skeleton.AttachUnitySprite(slotName + "_2", this.m_nullPic, "Spine/SkeletonGhost");
        }
    }

    /// <summary>
    /// 更新装备图片
    /// </summary>
    /// <param name="dbEquipData"></param>
    public void UpdateEquipPic(DB_EQUIP_DATA dbEquipData)
    {
        this.m_NowDBEquipData = dbEquipData;
        this.m_EquipElement = (DB_EQUIP_DATA.ELEMENT_TYPE)dbEquipData.cElement;
        this.m_NowEquipData = _EQUIPDATA_.GetData(this.m_NowDBEquipData.uEquipID);

        this.ChangeEquip();
    }

    /// <summary>
    /// 创建一个 HeroEquipAttach
    /// </summary>
    /// <returns></returns>
    public static HeroEquipAttach CreateSD()
    {
        // Prefab
        HeroEquipAttach refAttach = GData.dataLoadManager.LoadUI<HeroEquipAttach>("THSGUIEx/Common/HeroEquipAttachObj");

        return refAttach;
    }
}
