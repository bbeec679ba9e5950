/*
 * Stores the timed steps of each effect id, such as animations, particles, sounds and shakes, with
 * one row becoming one _EFFECTDATA_. MakeKey builds a key of id*65536 plus a running number within
 * that id. Because of this, Range can collect every step of one id with a single key range.
 * Several enum names are aliases that share the value of an earlier member, so both names compare
 * equal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Effect;
using UnityEngine;

namespace TELRELIN.GameData
{
    public class _EFFECTDATA_ : _GAMEDATA_<_EFFECTDATA_>
    {
        public enum Type : int
        {
            AttackerJumpAttack = 1,
            AttackerAttack = 2,
            AttackerCast = 3, // 角色技能
            AttackerBlur = 4, // 角色残影
            AttackerColor = 5,
            DefenderScale = 6, // 受击效果
            DefenderMove = 7,
            DefenderReborn = 8, // 怪物死后重生
            Hit = 9, // 击中效果:顺序 攻击者 被击者 对被击者的攻击效果 受击[死亡?怪物重生:受击表现]
            CreateAttackerParticle = 10,
            CreateDefenderParticle = 11,
            CreateWorldParticle = 12,
            CreatePointParticle = 13,
            CreateThrowParticle = 14, // 投掷类粒子
            CreateFlyObjectParticle = 15, // 飞行类特效
            ParticleRemove = 16, // 粒子删除
            ParticleFade = 17, // 粒子褪色
            ParticleScale = 18, // 粒子伸缩
            ParticleMoveDir = 19, // 粒子移动
            ParticleTraceLinear = 20, // 粒子追踪
            ParticleParabola = 21, // 粒子抛物线
            ParticleDrag = 22, // 粒子拖拽
            ParticleRotate = 23, // 粒子自转
            ParticlePause = 24,//粒子暂存
            PlaySound = 25, // 播放音效
            EarthQuake = 26, // 地面震动
            ParticleTraceAll = 27, // 粒子追踪参数版
            HitShow = 28, // 击中显示
            // Names that BattleWnd and HeroObj use. RETURN is the row that parts the attacker's
            // effects from the defender's; DESTROED marks the made-up row of a unit's removal.
            ANIMATION_JUMP_ATTACK = AttackerJumpAttack, ANIMATION_ATTACK = AttackerAttack, ANIMATION_CAST = AttackerCast,
            ANIMATION_HIT = DefenderScale, RETURN = Hit, PARTICLE_EFFECT_ATTACK = CreateAttackerParticle,
            PARTICLE_EFFECT_HIT = CreateDefenderParticle, WORLD_POINT_EFFECT = CreateWorldParticle,
            POINT_EFFECT = CreatePointParticle, THROW_EFFECT_HERO = CreateThrowParticle, FLYOBJECT_EFFECT = CreateFlyObjectParticle,
            PARTICLE_CONTROL_SPRITE_MOVE = ParticleMoveDir, PARTICLE_CONTROL_TRACE_LINEAR = ParticleTraceLinear,
            PARTICLE_CONTROL_TRACE_PARABOLA = ParticleParabola, PARTICLE_CONTROL_ROTATE = ParticleRotate,
            PARTICLE_CONTROL_PAUSE = ParticlePause, SOUND = PlaySound, SHOCK = EarthQuake, DESTROED = 100,
        }
        /// <summary>
        /// Holds the last key handed out. It is shared by all rows and reset only by the static
        /// constructor, so it also carries over between Load calls.
        /// </summary>
        private static uint m_qLastKey = 0;
        public int nStartTime = GetInt("start_time");
        public Type cType = (Type)GetByte("type");
        /// <summary>
        /// The same param column is read twice: as raw text here, and through GetintToArray with a
        /// count of 7 into nParam.
        /// </summary>
        public string pParam = GetString("param");
        public int[] nParam = GetintToArray("param", 7);
        /// <summary>
        /// Same initializer order as above: this copies a null delegate, and the static constructor
        /// assigns m_KeyFunc again.
        /// </summary>
        protected static KeyFunc m_KeyFunc = m_DefaultKeyFunc;
        private static KeyFunc m_DefaultKeyFunc;
        static _EFFECTDATA_()
        {
            m_qLastKey = 0;
            if (m_DefaultKeyFunc == null)
            {
                m_DefaultKeyFunc = new KeyFunc(MakeKey);
            }
            m_KeyFunc = m_DefaultKeyFunc;
        }
        public static void Load(System.Collections.Generic.List<System.Collections.Hashtable> Data_list)
        {
            Load(Data_list, m_KeyFunc);
        }

        /// <summary>
        /// 将表格中相同id的的娴熟放入一个列表中
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static List<_EFFECTDATA_> Range(uint id)
        {
            // Covers keys id*65536 through id*65536+65535. For id 3, that is 196608 to 262143.
            return RangeData(id * 65536, id * 65536 + 65535);
        }

        /// <summary>
        /// 用 id*65536 加上同一id内的顺序号生成键
        /// 与上一行id相同时键在上一个键的基础上+1
        /// </summary>
        /// <param name="key"></param>
        /// <returns>返回的是effect_id+顺序</returns>
        static bool MakeKey(out uint key)
        {
            // An id of 0 gives key 0 and rejects the row. uint arithmetic is unchecked by default,
            // so ids of 65536 or more wrap around.
            key = GetUInt("id") * 65536;//get到id之后*65536
            if (key == 0)
            {
                return false;
            }
            // If this row has the same id as the previous one, it takes the next number after the
            // last key. For example, ids 3, 3, 3, 5 get keys 196608, 196609, 196610, 327680. Rows
            // of one id must be adjacent: if id 3 came back after id 5, it would restart at
            // 196608.
            if (m_qLastKey / 65536 == key / 65536)
            {
                key = ++m_qLastKey;
            }
            else
            {
                m_qLastKey = key;
            }

            return true;
        }
    };

}
