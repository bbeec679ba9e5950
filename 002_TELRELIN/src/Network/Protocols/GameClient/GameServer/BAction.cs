/*
 * Defines one battle step sent from the server, with an action kind plus every field any kind
 * might use, such as hero IDs, positions, timings, damage, crit flag and passive-skill logs. The
 * object converts both ways between two forms: a binary buffer, written by DefaultPack and
 * PackMembers and read by DefaultUnpack and UnpackMembers, and a comma-separated text form,
 * written by DefaultToString and read by DefaultParse. All four walk the fields in one fixed
 * order, so a field added, removed or moved in one of them must change the same way in the other
 * three. Kinds that do not need a field leave it at its default, and it is still sent.
 */
using System;
using LitJson;
using TELRELIN.LitJson;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{	
	public class BAction : ProtocolBase
	{
        /// <summary>
        /// Holds a Type value as a raw byte, which is what goes on the wire. Cast it to Type or
        /// BActionType to branch. For example, cType 4 is Shot_Arrow.
        /// </summary>
        public byte cType ;
        /// <summary>
        /// The members are numbered implicitly from 0, so None is 0 and Explode is 11. Inserting a
        /// member anywhere but the end shifts every later number and changes what existing cType
        /// bytes mean.
        /// </summary>
        public enum Type : byte
        {
            None,

            // 显示英雄数据
            Load_Hero_Data,

            // 英雄移动    ex: "3,1231231321,[A],【fVector3】"  A是数组长度,2，3，n
            // 英雄ID + fVector3行走目的地坐标
            Hero_Move,

            // 英雄攻击    ex: "5,1231231321,[B],4,3,2,5,【fVector3】,382,true"  B是数组长度,2，3，n
            // bType:攻击类型（1，2，3，4，5）,lHeroID:HeroID],[HeroIDs:被攻击者ID数组,finalDamage最终伤害[damageTpye伤害类型]],castPosition:施法坐标],actionHeroID]
            Hero_Attack,

            // 射箭            ex: "1,5,32344,4,12323,{头盔4,2,4,3,3,0},{T1,5,1,3,0,0,0,0,0,0},{T2,4,2,0,3,0,0,0,0,0},{T3,3,3,0,0,3,0,0,0,0},2,7,1,6,2,8,110,140,3,true
            // bType,lHeroID,lTarHeroID],攻击动作时间],clopseTime精灵图片闭合持续时间],模型动作数组],精灵图数组],shotTime射箭动作时间],shotDuration弓箭运动持续时间],specialAniTime受击特效持续时间],strokeDuration受击动作持续时间],repelTime击飞时间],repelSpeed击飞速度],repelScale击飞目标],repelSpecialTime击飞动作持续时间],fFlySpeed精灵图的飞行时间]
            Shot_Arrow,

            // 英雄被触发技能击中    触发英雄ID + 被击中的英雄ID+被击中后的效果值
            // vAttackHeroToTarPosOffset：持续特效
            Hero_TriggerHit,

            // 技能表情            ex: "1,5,5",
            Show_Expression,

            // 得到物品            ex: "1,5,1,1231231,5"
            Get_Gift,

            // 显示英雄数据(这个宏会在战斗一开始的时候，将每个英雄暂存的原始数据，以hero自身为单位，进行赋值)
            // ex: "8,1231231321,"
            // GlobalLogic.HeroData Data,
            Show_Hero_Data,

            // 清除Buff
            Clear_Buff,

            // 英雄复活          复活英雄ID
            Revive_Hero,

            Explode
        }

        /// <summary>Type under the names that BattleWnd uses.</summary>
        public enum BActionType : byte
        {
            /// <summary>
            /// Each member is set equal to its Type counterpart, so a byte cast to either enum
            /// names the same action. For example, 3 is both Hero_Attack and HERO_ATTACK. A new
            /// Type member needs a matching entry here to keep the two enums in step.
            /// </summary>
            BATTLE_LOAD_HERODATA = Type.Load_Hero_Data, MOVE_HERO_POS = Type.Hero_Move, HERO_ATTACK = Type.Hero_Attack,
            SHOT_ARROW = Type.Shot_Arrow, HERO_HIT = Type.Hero_TriggerHit, HERO_SHOW_EXPRESSION = Type.Show_Expression,
            PLAYER_GET_CHEST = Type.Get_Gift, SHOW_HERO_DATA = Type.Show_Hero_Data, CLEAR_BUFF = Type.Clear_Buff,
            REVIVE_HERO = Type.Revive_Hero, BOOM = Type.Explode
        }

        /// <summary>
        /// A raw byte holding an AttackType value, from 0 for None through 4 for MonsterSkill. It
        /// is packed after isShowMove, not where it is declared.
        /// </summary>
        public byte cAttackType;
        public enum AttackType : byte
        {
            None,

            //普通攻击
            NormalAttack,

            //英雄技能
            HeroSkill,

            //装备技能
            EquipSkill,

            //怪物技能
            MonsterSkill,
        }


        // 英雄ID
        public long lHeroID;

        /// <summary>
        /// Array fields start as empty arrays rather than null. An action built in code and packed
        /// without filling them therefore writes zero-length arrays.
        /// </summary>
        public BattleSendHero[] aBSHero = new BattleSendHero[0];

        public long[] aHeroIDs = new long[0];

        /// <summary>
        /// Both positions default to the origin. They travel as nested protocol objects, with the
        /// same false flag on the pack and unpack side.
        /// </summary>
        public fVector2 vPos = new fVector2(0, 0);

        public fVector2 vTarPos = new fVector2(0, 0);

        // 另一英雄ID
        public long lTarHeroID = 0;

        // 英雄移动时间
        public float fMoveTime = 0;

        //显示秒伤特效
        public bool isShowMove=false;

        //弓箭运动速度
        public int iFlySpeed = 0;

        //位移X
        public float fMoveX = 0;

        //位移Y
        public float fMoveY = 0;

        //是否升天
        public bool isDistory =false;

        //效果
        public int iEffect = 0;

        //对方血量
        public int iTarHeroHP = 0;

        //hodler的血量改变
        public int iHolderHpAdd = 0;

        //是否暴击
        public bool bIsCrit;

        //是否是左（朝左）
        public bool bDirectLeft;

        //技能条件和效果
        public BattleSendPassive[] aBattleSendPassives = new BattleSendPassive[0];

        //技能ID
        public int iSkillIndex = 0;

        //技能动画类型
        public byte cExpressionType;

        //是否要改变地图
        public bool bShouldChangeMap;

        //爆炸时间
        public float fExplodeTime = 0;

        //爆炸范围
        public int iExplodeRange = 0;

        /// <summary>
        /// Setting ID here lets DefaultPack write the correct 32-bit tag when packID is true, and
        /// lets readers compare it with the tag read by DefaultUnpack.
        /// </summary>
        public BAction()
        {
            ID = ProtocolID.BAction;
        }

        /// <summary>
        /// Builds an empty action and hands the bytes to the inherited Unpack. Fields the buffer
        /// does not reach keep the defaults from the field initialisers.
        /// </summary>
        public static BAction Load(byte[] UnpackData)
        {
            BAction p = new BAction();
            p.Unpack(UnpackData);
            return p;
        }

        /// <summary>
        /// Text counterpart of the byte Load. The result of Parse is not checked, so a bad string
        /// still returns an object, partly filled up to the failing field.
        /// </summary>
        public static BAction Load(string p)
        {
            BAction protocol = new BAction();
            protocol.Parse(p);
            return protocol;
        }

        /// <summary>
        /// The ID is prefixed only when packID is true. Whoever unpacks must pass the same choice
        /// as unpackID, or every following field is read 4 bytes off.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if (packID)
            {
                Packer.PackU32((uint)ID);
            }
            PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }

        /// <summary>
        /// Base members go first, then this class's fields in wire order. Declaration order does
        /// not count: aBattleSendPassives, for example, is declared before iSkillIndex but packed
        /// after bShouldChangeMap.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_byte(cType);
            packer.Pack_int64(lHeroID);
            packer.PackArray(aBSHero);
            packer.PackArray(aHeroIDs);
            packer.PackProtocolBase(vPos, false);
            packer.PackProtocolBase(vTarPos, false);
            packer.Pack_int64(lTarHeroID);
            packer.Pack_single(fMoveTime);
            packer.Pack_boolean(isShowMove);
            packer.Pack_byte(cAttackType);
            packer.Pack_int32(iFlySpeed);
            packer.Pack_single(fMoveX);
            packer.Pack_single(fMoveY);
            packer.Pack_boolean(isDistory);
            packer.Pack_int32(iEffect);
            packer.Pack_int32(iTarHeroHP);
            packer.Pack_int32(iHolderHpAdd);
            packer.Pack_boolean(bIsCrit);
            packer.Pack_boolean(bDirectLeft);
            packer.Pack_int32(iSkillIndex);
            packer.Pack_byte(cExpressionType);
            packer.Pack_boolean(bShouldChangeMap);
            packer.PackArray(aBattleSendPassives);
            packer.Pack_single(fExplodeTime);
            packer.Pack_int32(iExplodeRange);
        }

        /// <summary>
        /// After reading, UnpackedIndex records where the unpacker stopped, so a caller can see how
        /// much of UnpackData this action consumed.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        /// <summary>
        /// Must read exactly the types PackMembers wrote, in the same order. A single mismatched
        /// width, such as int32 against int64, misaligns every later field.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            cType = Unpacker.Get_byte();
            lHeroID = Unpacker.Get_int64();
            aBSHero = Unpacker.GetArray_ProtocolBase<BattleSendHero>();
            aHeroIDs = Unpacker.GetArray_int64();
            vPos = Unpacker.GetProtocolBase<fVector2>(false);
            vTarPos = Unpacker.GetProtocolBase<fVector2>(false);
            lTarHeroID = Unpacker.Get_int64();
            fMoveTime = Unpacker.Get_single();
            isShowMove = Unpacker.Get_boolean();
            cAttackType = Unpacker.Get_byte();
            iFlySpeed = Unpacker.Get_int32();
            fMoveX = Unpacker.Get_single();
            fMoveY = Unpacker.Get_single();
            isDistory = Unpacker.Get_boolean();
            iEffect = Unpacker.Get_int32();
            iTarHeroHP = Unpacker.Get_int32();
            iHolderHpAdd = Unpacker.Get_int32();
            bIsCrit = Unpacker.Get_boolean();
            bDirectLeft = Unpacker.Get_boolean();
            iSkillIndex = Unpacker.Get_int32();
            cExpressionType = Unpacker.Get_byte();
            bShouldChangeMap = Unpacker.Get_boolean();
            aBattleSendPassives = Unpacker.GetArray_ProtocolBase<BattleSendPassive>();
            fExplodeTime = Unpacker.Get_single();
            iExplodeRange = Unpacker.Get_int32();
        }

        /// <summary>
        /// Integers and bytes are written in lowercase hex without a prefix, so an iTarHeroHP of
        /// 255 becomes "ff" and a cType of 10 becomes "a". Floats use the invariant culture, so 1.5
        /// is always "1.5" and never "1,5", which would clash with the comma separator. Bools are
        /// written as "1" or "0". A non-empty base string is wrapped as "{...}," ahead of the
        /// fields, and every field, including the last, ends with a comma.
        /// </summary>
        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty)
                s = '{' + s + "},";
            s += this.cType.ToString("x") + ",";
            s += this.lHeroID.ToString("x") + ",";
            s += ArrayToString(aBSHero) + ",";
            s += ArrayToString(aHeroIDs) + ",";
            s += "{" + this.vPos.ToString() + "},";
            s += "{" + this.vTarPos.ToString() + "},";
            s += this.lTarHeroID.ToString("x") + ",";
            s += this.fMoveTime.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
            s += (this.isShowMove ? "1" : "0") + ",";
            s += this.cAttackType.ToString("x") + ",";
            s += this.iFlySpeed.ToString("x") + ",";
            s += this.fMoveX.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
            s += this.fMoveY.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
            s += (this.isDistory ? "1" : "0") + ",";
            s += this.iEffect.ToString("x") + ",";
            s += this.iTarHeroHP.ToString("x") + ",";
            s += this.iHolderHpAdd.ToString("x") + ",";
            s += (this.bIsCrit ? "1" : "0") + ",";
            s += (this.bDirectLeft ? "1" : "0") + ",";
            s += this.iSkillIndex.ToString("x") + ",";
            s += this.cExpressionType.ToString("x") + ",";
            s += (this.bShouldChangeMap ? "1" : "0") + ",";
            s += ArrayToString(aBattleSendPassives) + ",";
            s += this.fExplodeTime.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
            s += this.iExplodeRange.ToString("x") + ",";
            return s;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string counts as success and leaves every field at its current value.
            if (p == string.Empty)
                return true;
            // A leading brace marks a base section. Base parsing runs on a copy without the brace,
            // and p moves past the first "}," only if base parsing succeeds and that marker is
            // found. Otherwise p is left as it was, brace included, when field parsing starts.
            if (p[0] == '{')
            {
                string sTemp1 = p.Substring(1);
                if (base.DefaultParse(ref sTemp1))
                {
                    int index = sTemp1.IndexOf("},");
                    if (index >= 0)
                    {
                        p = sTemp1.Substring(index + 2);
                    }
                }
            }
            #region 字段解析
            // Each helper reads the next field from p by reference, in the DefaultToString order.
            // The first failure returns false, and fields assigned before it keep their new
            // values.
            if (!ParseByte(ref p, ref this.cType))
                return false;
            if (!ParseLong(ref p, ref this.lHeroID))
                return false;
            if (!ParseArray<BattleSendHero>(ref p, out this.aBSHero))
                return false;
            if (!ParseArray(ref p, out aHeroIDs))
                return false;
            if (!ParseProtocol<fVector2>(ref p, out this.vPos))
                return false;
            if (!ParseProtocol<fVector2>(ref p, out this.vTarPos))
                return false;
            if (!ParseLong(ref p, ref this.lTarHeroID))
                return false;
            if (!ParseFloat(ref p, ref this.fMoveTime))
                return false;
            if (!ParseBool(ref p, ref this.isShowMove))
                return false;
            if (!ParseByte(ref p, ref this.cAttackType))
                return false;
            if (!ParseInt(ref p, ref this.iFlySpeed))
                return false;
            if (!ParseFloat(ref p, ref this.fMoveX))
                return false;
            if (!ParseFloat(ref p, ref this.fMoveY))
                return false;
            if (!ParseBool(ref p, ref this.isDistory))
                return false;
            if (!ParseInt(ref p, ref this.iEffect))
                return false;
            if (!ParseInt(ref p, ref this.iTarHeroHP))
                return false;
            if (!ParseInt(ref p, ref this.iHolderHpAdd))
                return false;
            if (!ParseBool(ref p, ref this.bIsCrit))
                return false;
            if (!ParseBool(ref p, ref this.bDirectLeft))
                return false;
            if (!ParseInt(ref p, ref this.iSkillIndex))
                return false;
            if (!ParseByte(ref p, ref this.cExpressionType))
                return false;
            if (!ParseBool(ref p, ref this.bShouldChangeMap))
                return false;
            if (!ParseArray<BattleSendPassive>(ref p, out this.aBattleSendPassives))
                return false;
            if (!ParseFloat(ref p, ref fExplodeTime))
                return false;
            if (!ParseInt(ref p, ref iExplodeRange))
                return false;
            return true;
            #endregion
        }
    }
}
