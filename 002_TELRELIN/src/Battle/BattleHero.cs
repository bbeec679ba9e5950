/*
 * Models one combatant in a battle: a player hero built from database hero and equipment records,
 * or a monster built from configuration data. It holds the combatant's battle state, including
 * position, HP, base attack and defense, skills, monster AIs, timed buffs keyed by effect byte,
 * and accumulated passive effects. After construction, a hero needs SetBattleHero and a monster
 * needs SetBattleMonster before its stats and skills hold real values. During play, callers read
 * combined values through GetTotalAtk, GetTotalDef, GetLessenHurt and GetMoveSpeed, each of which
 * layers m_PassiveEffect and m_BattleBuffs over the base numbers. CreateSendHero packs the state
 * into a network snapshot, and SetForClient writes such a snapshot back onto an instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using TELRELIN.Network;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

namespace TELRELIN.Battle
{
	public class BattleHero
	{
		/// <summary>
		/// The alias members share their values with the originals, so a byte cast back from a
		/// snapshot reads the same under either name.
		/// </summary>
		public enum ActType : byte
		{
			None = 0,
			UseSkillToHero = 1,
			UseSkillToPos = 2,
			Move = 3,
			Aria = 4, //用于通知客户端做法术技能动画
			// Names that BattleWnd uses.
			ActionNone = None, ActionAttack = UseSkillToHero, ActionMove = Move,
		}

		public enum SkillType : byte
		{
			None = 0,
			NormalAttack = 1,
			HeroSkill = 2,
			EquipSkill = 3,
			MonsterSkill = 4,
			// Names that BattleWnd uses.
			Normal = NormalAttack, Hero = HeroSkill, Equip = EquipSkill, Monster = MonsterSkill,
		}
		
		/// <summary>
		/// Each value times STEP_DEGREE is an angle in radians: 0 is N (the +Y offset in
		/// GetPosByDirection), rising clockwise to S at about pi, while W, SW and NW take the
		/// negative side. None at -5 falls outside that range, so angle matching never selects it.
		/// </summary>
		public enum Directions
		{
			N = 0,		//上
			NE = 1,		//右上
			E = 2,		//右
			SE = 3,		//右下
			S = 4,		//下
			SW = -3,	//左下
			W = -2,		//左
			NW = -1,	//左上
			None = -5
		}
		
		/// <summary>
		/// STEP_DEGREE is about pi/4. HALF_STEP is a hair over half of it, so neighbouring match
		/// windows in GetDirectionByDegree overlap slightly rather than leave a gap.
		/// </summary>
		public const float STEP_DEGREE = 0.7854f;	//每个方向偏境 45度(按弧度算)
		public const float HALF_STEP = 0.3928f;		//每个步进的一半
		
		/// <summary>
		/// SetBattleMonster overwrites this from each revive skill it finds, so with several revive
		/// skills the last one processed wins.
		/// </summary>
		public float fRevivePct = 1.0f; //以最多生命值的正比复苏
		
		//是否队长
		public bool m_IsLeader;
		
		// 玩家名字
		public string m_PlayerName = string.Empty;
		//英雄ID
		public long m_lHeroID;
		//英雄数据
		public DB_HERO_DATA m_DBHeroData = new DB_HERO_DATA();
		//英雄配置数据
		public _HERODATA_ m_XmlHeroData;
		//装备数据
		public DB_EQUIP_DATA m_DBEquipData = new DB_EQUIP_DATA();
		//装备配置数据
		public _EQUIPDATA_ m_XmlEquipData;
		//怪物配置数据
		public _MONSTERDATA_ m_XmlMonsterData;
		//地图难度(怪物专用)
		public byte m_cMapDifficulty;
		//当前位置
		public fVector2 m_vPos = new fVector2(0,0);
		//属性类型(火 水 风 电 光 暗)
		public DB_EQUIP_DATA.ELEMENT_TYPE m_ElementType;
		//初始是否朝左
		public bool m_bLeft;
		//是否红名Boss
		public bool m_bBoss;
		//身体大小
		public int m_iSize;
		//移动速度
		public int m_iMoveSpeed;
		//最大生命值
		public int m_iMaxHP;
		//当前生命值
		public int m_iHP;
		//防御
		int m_iDEF;
		//攻击
		int m_iATK;
		//普通攻击
		public BattleSkill m_NormalAttack = new BattleSkill();
		//英雄技能
		public BattleSkill m_HeroSkill = new BattleSkill();
		//装备技能
		public BattleSkill m_EquipSkill = new BattleSkill();
		//怪物Ai
		public List<BattleAI> m_MonsterAIs = new List<BattleAI>();
		//怪物当前使用的技能类型
		public uint m_uMonsterSkillType;
		//怪物技能集
		public Dictionary<uint, BattleSkill> m_MonsterSkills = new Dictionary<uint, BattleSkill>();
		
		//最近一次检测是否有攻击目标的时间
		public long m_LastCheckTargetsTime;
		//普通攻击的目标ID(怪物由AI决定,普通英雄是做选择时自动选择的)
		public long m_NormalAttackTargetID;
		//战斗英雄和普通攻击目标的距离
		public double m_AttackTargetDis;
		//八方位(东西南北,东南东北,西南西北;(无))
		public Dictionary<Directions, bool> m_DirectionStates = new Dictionary<Directions, bool>();
		
		/// <summary>
		/// Cleared to None by ResetAction, and by AddBuff when a control buff or an interrupting
		/// Silence lands; sent as a byte in snapshots.
		/// </summary>
		public ActType eHeroActType;
		
		public long m_TargetHeroID;
		public float m_fDistanceToTarget;
		/// <summary>
		/// Null means no move target. GetMoveTime returns false without it, and CreateSendHero
		/// sends (0,0) in its place.
		/// </summary>
		public fVector2 m_TargetPos;
		public bool m_CreateMoveSend = false;
		public bool m_MoveArrow = false;
		/// <summary>
		/// GetMoveTime sets this to distance divided by speed and zeroes m_TotalMoveTime;
		/// m_StartPos records where that move began.
		/// </summary>
		public float m_ShouldMoveTime = 0;
		public float m_TotalMoveTime = 0;
		public fVector2	m_StartPos = new fVector2(0,0);
		
		/// <summary>
		/// Facing flag, initialised to the opposite of m_bLeft and updated by GetMoveTime from the
		/// direction of travel.
		/// </summary>
		public bool m_bDirectLeft;
		
		//使用该属性表明是否为怪物
		public bool m_bIsMonster;
		
		// 技能相关
		public bool m_bIsRealTargetPos = true;
		public SkillType m_eSkillType;
		/// <summary>
		/// A nonzero value marks a pending hit. AddBuff checks it to decide whether Silence
		/// interrupts, and ResetAction zeroes it.
		/// </summary>
		public long m_lPreHitKey = 0;
		public int m_iHitCount = 0;
		public PreDoThing m_PreDoThing = new PreDoThing();
		public bool m_bIsSetExplode = false;
		
		// 临时buff，可能需要定时更新(BattleSkill中加，属于人物的变化)
		public Dictionary<byte,BattleBuff> m_BattleBuffs = new Dictionary<byte, BattleBuff>();
		// 被动技能，会经常改变(BattleSkill加，属于技能的变化)
		public PassiveEffect m_PassiveEffect = new PassiveEffect();
		/// <summary>
		/// Holds the ids of passives already passed to SetPassiveEffect, so AddPassiveSkill handles
		/// each id only once.
		/// </summary>
		private List<uint> m_PassiveSkills = new List<uint>();
		
		/// <summary>
		/// SetBattleMonster raises iCanUseReviveCount to the largest count among the monster's
		/// revive skills. Nothing in this class changes iUseReviveCount.
		/// </summary>
		public int iCanUseReviveCount =0; // 可复活的数量
		public int iUseReviveCount = 0; // 已经复活的次数
		
		
		public BattleHero(DB_HERO_DATA aDBHero, DB_EQUIP_DATA aDBEquip, string playerName, bool bLeft)
		{
			// Only the records are stored here. Size, speed, HP, attack, defense and skills stay
			// at defaults until SetBattleHero resolves the config data, and m_lHeroID is not
			// assigned here.
			m_DBHeroData = aDBHero;
			m_DBEquipData = aDBEquip;
			
			m_PlayerName = playerName;
			m_bLeft = bLeft;
			// Facing starts opposite to the side flag; the monster constructor does the same.
			m_bDirectLeft = !bLeft;
			m_bIsMonster = false;
			
			InitDirectionStates();
		}
		
		//怪物战斗英雄
		public BattleHero(_MONSTERDATA_ aMonsterData, byte cMapDifficulty, bool bLeft, bool bBoss)
		{
			// The id comes from Utility.BigTime, and SetBattleMonster replaces it with a fresh
			// call.
			m_lHeroID = Utility.BigTime();
			
			m_XmlMonsterData = aMonsterData;
			
			m_cMapDifficulty = cMapDifficulty;

			m_bBoss = bBoss;
			m_bLeft = bLeft;
			m_bDirectLeft = !bLeft;
			m_bIsMonster = true;
			
			InitDirectionStates();
		}
		
		public void InitDirectionStates()
		{
			// Every enum value gets a key, None included, so GetNextValidDir can index the
			// dictionary without a missing key for in-range directions.
			foreach (Directions direction in Enum.GetValues(typeof(Directions)))
			{
				m_DirectionStates[direction] = false; //初始状态为未占据
			}
		}
		
		public static Directions GetDirectionByDegree(double degree)
		{
			// Angles at or below about -2.749 (SW's lower edge) are shifted up by one full turn
			// (about 6.283) so they can match S or SE. For example, -2.9 becomes 3.383, which lies
			// within HALF_STEP of S at 3.1416.
			if (degree <= (int)Directions.SW * STEP_DEGREE - HALF_STEP) degree += 8 * STEP_DEGREE;
			foreach (Directions direction in Enum.GetValues(typeof(Directions)))
			{
				// The first enum value whose centre angle lies strictly within HALF_STEP wins. An
				// angle of 0.8 gives NE, since 0.8 - 0.7854 = 0.0146. An angle above about 3.534
				// matches nothing and yields None.
				if (Math.Abs((int)direction * STEP_DEGREE - degree) < HALF_STEP)
				{
					return direction;
				}
			}
			
			return Directions.None;
		}
		
		public Directions GetNextValidDir(Directions dir)
		{
			Directions newDir;
			// Free slots are searched outward in the order +1, -1, +2, -2, +3, -3 steps from dir,
			// so clockwise is tried before anticlockwise at each distance. Each candidate is
			// wrapped by CorrectDirection before the lookup.
			for (int i = 1; i <= 3; ++i)
			{
				//顺时针
				newDir = CorrectDirection((int)dir + i);
				if (!m_DirectionStates[newDir])
				{
					return newDir;
				}
				
				//逆时针
				newDir = CorrectDirection((int)dir - i);
				if (!m_DirectionStates[newDir])
				{
					return newDir;
				}
			}
			
			//若前后约45度都已有人占据,使用原有方向,改变其位置到前后两点间位置
			return dir;
		}
		
		public fVector2 GetPosByDirection(Directions dir, float ovalWidth)
		{
			// Convert.ToInt32 rounds half to even. A width of 100 gives 57.6, rounded to 58. The
			// diagonal cases then use integer division for the height, so NE lands at (50, 29)
			// from m_vPos.
			int ovalHeight = Convert.ToInt32(ovalWidth * 0.576f);	//左右战斗站位椭圆的长短轴之比为1.736；(0.576为横短轴与竖短轴之比)
			
			switch (dir)
			{
				case Directions.N:		return new fVector2(0 + m_vPos.fX,			  ovalHeight + m_vPos.fY		);
				case Directions.NE:		return new fVector2(ovalWidth/2 + m_vPos.fX, (ovalHeight/2) +  m_vPos.fY );
				case Directions.E:		return new fVector2(ovalWidth + m_vPos.fX,	  0 + m_vPos.fY					);
				case Directions.SE:		return new fVector2(ovalWidth/2 + m_vPos.fX, -(ovalHeight/2) + m_vPos.fY );
				case Directions.S:		return new fVector2(0 + m_vPos.fX,			  -ovalHeight + m_vPos.fY		);
				case Directions.SW:		return new fVector2(-ovalWidth/2 + m_vPos.fX, -(ovalHeight/2) + m_vPos.fY );
				case Directions.W:		return new fVector2(-ovalWidth + m_vPos.fX,   0 + m_vPos.fY					);
				case Directions.NW:		return new fVector2(-ovalWidth/2 + m_vPos.fX, (ovalHeight/2) + m_vPos.fY   );
				// None, or any value outside the eight directions, yields null, so callers must
				// check the result.
				default: 				return null;
			}
		}
		
		//修正方向(符合生效范围为:-3 到 4),一定是使用以顺时针与水平线相交的4个方向为基础修正
		Directions CorrectDirection(int dir)
		{
			// Wraps a shifted direction back into -3..4 using C#'s sign-keeping %. For example, 5
			// gives -3 (SW), 6 gives -2 (W), -4 gives 4 (S) and -6 gives 2 (E). GetNextValidDir
			// only produces inputs from -6 to 7, all of which land in range.
			if (dir > 4)
			{
				return (Directions)((dir % 8) - 8);
			}
			else if (dir < -3)
			{
				return (Directions)(8 + (dir % 8));
			}
			
			return (Directions)dir;
		}
		
		// 设置战斗英雄
		public bool SetBattleHero()
		{
			// Returns false before setting any stat if either config lookup is null, so callers
			// must check the result before using the hero.
			m_XmlHeroData = m_DBHeroData.HeroData;
			if (m_XmlHeroData == null)
				return false;
			
			m_XmlEquipData = m_DBEquipData.EquipData;
			if (m_XmlEquipData == null)
				return false;
			
			// Rank bonuses add up cumulatively. A level 10 hero at rank 4 gets 10 + 30 + 40 + 50 =
			// 130 as its effective level for the rate formulas below.
			int level = m_DBHeroData.level;
			if (m_DBHeroData.rank >= 2)
			{
				level += 30;
			}
			if (m_DBHeroData.rank >= 3)
			{
				level += 40;
			}
			if (m_DBHeroData.rank >= 4)
			{
				level += 50;
			}
			if (m_DBHeroData.rank >= 5)
			{
				level += 60;
			}
			if (m_DBHeroData.rank >= 6)
			{
				level += 70;
			}
			
			// 属性类型(火 水 风 电 光 暗)
			m_ElementType = (DB_EQUIP_DATA.ELEMENT_TYPE)m_DBEquipData.cElement;
			m_iSize = m_XmlHeroData.iSize;
			m_iMoveSpeed = m_XmlHeroData.iMoveSpeed;
			
			// Each stat is its config base plus rate times effective level, rounded to nearest
			// (ties to even). Current HP starts full.
			m_iMaxHP = m_XmlHeroData.nHP + Convert.ToInt32(Math.Round(m_XmlHeroData.fHPRate * level));
			m_iHP = m_iMaxHP;
			
			m_iDEF = m_XmlHeroData.nDEF + Convert.ToInt32(Math.Round(m_XmlHeroData.fDEFRate * level));
			m_iATK = m_XmlHeroData.nATK + Convert.ToInt32(Math.Round(m_XmlHeroData.fATKRate * level));
			
			// 装备的数据
			int equipLevel = m_DBEquipData.cLevel;
			// Equipment uses its own cumulative rank ladder (+10, +20, +30, +40, +50). The
			// equipment's defense and attack are then added on top of the hero's.
			if (m_DBEquipData.cRank >= 2)
			{
				equipLevel += 10;
			}
			if (m_DBEquipData.cRank >= 3)
			{
				equipLevel += 20;
			}
			if (m_DBEquipData.cRank >= 4)
			{
				equipLevel += 30;
			}
			if (m_DBEquipData.cRank >= 5)
			{
				equipLevel += 40;
			}
			if (m_DBEquipData.cRank >= 6)
			{
				equipLevel += 50;
			}
			
			m_iDEF += m_XmlEquipData.nDEF + Convert.ToInt32(Math.Round(m_XmlEquipData.fDEFRate * equipLevel));
			m_iATK += m_XmlEquipData.nATK + Convert.ToInt32(Math.Round(m_XmlEquipData.fATKRate * equipLevel));
			
			// The three skills are told apart by the indices -1, -2 and -3. The normal attack's
			// range is the hero's body size plus the equipment's attack range.
			m_NormalAttack.SetBattleSkill(this, m_XmlEquipData.uNormalAttack, -1, m_DBHeroData.rank, m_XmlEquipData.iMinAttackDis, m_XmlHeroData.iSize + m_XmlEquipData.iAttackRange, m_XmlEquipData.iHitTime, m_XmlEquipData.fAttackSpeed);
			m_HeroSkill.SetBattleSkill(this, m_XmlHeroData.uHeroSkill, -2, m_DBHeroData.rank, 0, 0, 0, 0);
			m_EquipSkill.SetBattleSkill(this, m_XmlEquipData.uEquipSkill, -3, m_DBHeroData.rank, 0, 0, 0, 0);
			
			return true;
		}
		
		// 设置战斗怪物(之后可能需要一个标志用来标记怪物)
		public bool SetBattleMonster()
		{
			// A new id is drawn on every call, replacing the one set by the constructor.
			m_lHeroID = Utility.BigTime();
			
			// m_cMapDifficulty indexes the per-difficulty stat array, so an out-of-range
			// difficulty fails before any state beyond the id changes.
			if (m_XmlMonsterData == null || m_XmlMonsterData.aMonsterData.Length <= m_cMapDifficulty)
				return false;
			
			MonsterData aMonsterData = m_XmlMonsterData.aMonsterData[m_cMapDifficulty];
			
			m_ElementType = (DB_EQUIP_DATA.ELEMENT_TYPE)aMonsterData.m_AttributesType;
			
			m_iSize = m_XmlMonsterData.iSize;
			m_iMoveSpeed = m_XmlMonsterData.iMoveSpeed;
			m_iMaxHP = aMonsterData.m_Hp;
			m_iHP = m_iMaxHP;
			m_iDEF = aMonsterData.m_Def;
			m_iATK = aMonsterData.m_Atk;
			// Monster stats are taken as-is with no level formula, and the normal attack is set up
			// with rank 1.
			m_NormalAttack.SetBattleSkill(this, aMonsterData.m_NormalAttack, -1, 1, aMonsterData.m_MinAttackDis, m_iSize + aMonsterData.m_AttackRange, aMonsterData.m_HitTime, aMonsterData.m_AttackSpeed);
			
			List<uint> ListActSkillType = new List<uint>();
			foreach (uint id in aMonsterData.m_AIs)
			{
				_AIDATA_ tAIData = _GAMEDATA_<uint, _AIDATA_>.GetData(id);

				if (tAIData == null)
					continue;

				// AI entries that are missing, or that are UseSkill with no skills listed, are
				// skipped and get no BattleAI.
				if (tAIData.eActType == _AIDATA_.ActType.UseSkill && tAIData.uActSkills.Length <= 0)
				{
					continue;
				}

				BattleAI battleAI = new BattleAI();
				battleAI.SetBattleAI(tAIData, this);

				m_MonsterAIs.Add(battleAI);
				
				//保存技能类型，用于最后的技能初始化
				if (tAIData.eActType == _AIDATA_.ActType.UseSkill)
				{
					foreach (uint str in tAIData.uActSkills)
					{
						// Copies the loop value into a local for the Exists lambda. The check
						// keeps each skill id once, so the later Add to m_MonsterSkills never sees
						// a duplicate key from this list.
						var tempStr = str;
						
						//去掉相同的技能
						if (ListActSkillType.Exists(r => r == tempStr))
							continue;
						
						ListActSkillType.Add(tempStr);
					}
				}
			}

			//! 怪物技能初始化
			foreach (uint actSkill in ListActSkillType)
			{
				BattleSkill tSkill = new BattleSkill();
				
				_SKILLDATA_ tSkillData = _GAMEDATA_<uint, _SKILLDATA_>.GetData(actSkill);
				
				if (tSkillData == null)
					continue;
				
				// The rank passed to SetBattleSkill is the id's remainder by its group plus one.
				// For example, id 10203 with group 100 gives 3 + 1 = 4.
				uint realSkillGroup = actSkill % tSkillData.uSkillGroup + 1;
				
				tSkill.SetBattleSkill(this, tSkillData.uSkillGroup, (int) actSkill, (byte)realSkillGroup, 0, 0, 0, 0);
				
				// A revive effect in either buff slot keeps the largest revive count seen,
				// overwrites fRevivePct, and sets cCanInterrupt on the skill.
				if (tSkill.eBuff_1 == _SKILLDATA_.Effect.Revive)
				{
					if (((int) tSkill.fValue_1) > iCanUseReviveCount)
					{
						iCanUseReviveCount = (int)tSkill.fValue_1;
					}
					
					fRevivePct = tSkill.fValue_2;
					
					tSkill.cCanInterrupt = true;
				}

				if (tSkill.eBuff_2 == _SKILLDATA_.Effect.Revive)
				{
					if (((int) tSkill.fValue_5) > iCanUseReviveCount)
					{
						iCanUseReviveCount = (int)tSkill.fValue_5;
					}
					
					fRevivePct = tSkill.fValue_6;
					
					tSkill.cCanInterrupt = true;
				}
				
				m_MonsterSkills.Add(actSkill, tSkill);
			}
			
			//!怪物的Buff
			foreach (uint str in aMonsterData.m_Buffs)
			{
				// The lookup may return null; AddPassiveSkill ignores null.
				_PASSIVESKILLDATA_ tPassiveSkillData = _GAMEDATA_<uint, _PASSIVESKILLDATA_>.GetData(str);
				AddPassiveSkill(tPassiveSkillData);
			}
			
			return true;
		}
		
		// 回合结束之后，英雄属性变化
		public void RedoubleHero(float hp, float atk, float def)
		{
			// Multipliers are fractions added on top and truncated toward zero. Max HP 1000 with
			// hp 0.2 becomes 1200, and HP is refilled to the new maximum.
			m_iMaxHP += (int)(m_iMaxHP * hp);
			m_iATK += (int)(m_iATK * atk);
			m_iDEF += (int)(m_iDEF * def);
			m_iHP = m_iMaxHP;
		}

		//连胜英雄
		public void ContinuousWinAddHero(int hp, int atk, int def)
		{
			// Same as RedoubleHero but with flat additions. HP is refilled to the new maximum.
			m_iMaxHP += hp;
			m_iATK += atk;
			m_iDEF += def;
			m_iHP = m_iMaxHP;
		}
		
		public BattleSendHero CreateSendHero()
		{
			// Any exception while packing makes the method return null instead of a partial
			// snapshot.
			try
			{
				BattleSendHero aBattleSendHero = new BattleSendHero();
				aBattleSendHero.lPlayerName = m_PlayerName;
				aBattleSendHero.lHeroID = m_lHeroID;
				// Monsters send their config id and boss flag. Heroes send 0 and false, and in the
				// reverse direction monsters send empty hero and equipment records.
				aBattleSendHero.uMonsterXID = m_bIsMonster ? m_XmlMonsterData.id : 0;
				aBattleSendHero.bIsBoss = m_bIsMonster ? m_bBoss : false;
				aBattleSendHero.vPos = m_vPos.Clone();
				aBattleSendHero.bLeft = m_bLeft;
				aBattleSendHero.cHeroActType = (byte)eHeroActType;
				aBattleSendHero.lTargetHeroID = m_TargetHeroID;
				// A missing target is sent as (0,0). SetForClient turns (0,0) back into null, so a
				// real target at the origin cannot be told apart from no target.
				aBattleSendHero.vTarPos = m_TargetPos != null ? m_TargetPos.Clone() : new fVector2(0, 0);
				aBattleSendHero.iMaxHP = m_iMaxHP;
				aBattleSendHero.iHP = m_iHP;
				aBattleSendHero.bDirectLeft = m_bDirectLeft;
				aBattleSendHero.aDBHero = m_bIsMonster ? new DB_HERO_DATA() : m_DBHeroData;
				aBattleSendHero.aDBEquip = m_bIsMonster ? new DB_EQUIP_DATA() : m_DBEquipData;

				// buf 数据需要转发
				List<BattleSendBuff> aSendBuffs = new List<BattleSendBuff>();
				foreach (KeyValuePair<byte, BattleBuff> keyvalue in this.m_BattleBuffs)
				{
					if (keyvalue.Value == null) continue;
					
					BattleSendBuff aSendBuff = new BattleSendBuff();
					aSendBuff.cKey	= keyvalue.Key;
					aSendBuff.eEffect	= (byte) keyvalue.Value.eEffect;
					aSendBuff.eBuffType = (byte) keyvalue.Value.eBuffType;
					aSendBuff.fContinueTime = keyvalue.Value.fContinueTime	;
					aSendBuff.iEffectAdd	= keyvalue.Value.iEffectAdd	 ;
					aSendBuff.fEffectScale	= keyvalue.Value.fEffectScale;
					aSendBuff.fEffectProbability = keyvalue.Value.fEffectProbability;
					aSendBuff.eClearBuffType	 = (byte) keyvalue.Value.eClearBuffType;
					aSendBuff.iEffectTotal	= keyvalue.Value.iEffectTotal	 ;
					aSendBuff.fTriggerTime	= keyvalue.Value.fTriggerTime	 ;
					aSendBuff.fTimeLeft	 = keyvalue.Value.fTimeLeft	 ;
					// Each buff field is copied one by one; positions are cloned so the snapshot
					// does not share the buff's vector.
					aSendBuff.vFirstPos 	 = keyvalue.Value.vFirstPos.Clone();
					aSendBuff.moveX 	= keyvalue.Value.moveX;
					aSendBuff.moveY 	= keyvalue.Value.moveY;
					aSendBuffs.Add(aSendBuff);
				}
				
				// The buff array is assigned only when at least one non-null buff exists;
				// otherwise the field keeps whatever default BattleSendHero gives it.
				if (aSendBuffs.Count != 0)
				{
					aBattleSendHero.aBattleSendBuffs = aSendBuffs.ToArray();
				}

				// 被动效果 数据需要转发
				aBattleSendHero.cBattleSendPassive = m_PassiveEffect.CreateBattleSendPassive();

				return aBattleSendHero;
			}
			catch
			{
				// Swallows every exception; the caller only sees null.
				return null;
			}
		}

		public void SetForClient(long lHeroID, fVector2 vPos, byte cHeroActType, long lTargetHeroID, fVector2 vTarPos, int iMaxHP, int iHP, bool bDirectLeft, BattleSendBuff[] aBattleSendBuffs, BattleSendPassive cBattleSendPassive)
		{
			// Applies a snapshot built by CreateSendHero. Position is cloned, and the action byte
			// is cast back to ActType.
			m_lHeroID = lHeroID;
			m_vPos = vPos.Clone();
			eHeroActType = (ActType)cHeroActType;
			m_TargetHeroID = lTargetHeroID;
			m_TargetPos = vTarPos.IsEqual(new fVector2(0, 0)) ? null : vTarPos.Clone();
			m_iMaxHP = iMaxHP;
			m_iHP = iHP;
			
			m_bDirectLeft = bDirectLeft;
			//赋值
			foreach (BattleSendBuff tSndBuff in aBattleSendBuffs)
			{
				if (tSndBuff == null) continue;
				
				BattleBuff tBuff = new BattleBuff();
				tBuff.eEffect = (_SKILLDATA_.Effect) tSndBuff.eEffect;
				tBuff.eBuffType = (BattleBuff.ClearBuffType) tSndBuff.eBuffType;
				tBuff.fContinueTime = tSndBuff.fContinueTime;
				tBuff.iEffectAdd = tSndBuff.iEffectAdd;
				tBuff.fEffectScale = tSndBuff.fEffectScale;
				tBuff.fEffectProbability = tSndBuff.fEffectProbability;
				tBuff.eClearBuffType = (BattleBuff.ClearBuffType) tSndBuff.eClearBuffType;
				tBuff.iEffectTotal = tSndBuff.iEffectTotal;
				tBuff.fTriggerTime = tSndBuff.fTriggerTime;
				tBuff.fTimeLeft = tSndBuff.fTimeLeft;
				tBuff.vFirstPos = tSndBuff.vFirstPos.Clone();
				tBuff.moveX = tSndBuff.moveX;
				tBuff.moveY = tSndBuff.moveY;
				
				// Buffs are written by key over the existing dictionary; entries not present in
				// the snapshot are left in place.
				m_BattleBuffs[tSndBuff.cKey] = tBuff;
			}
			
			m_PassiveEffect.SetPassiveEffect(cBattleSendPassive);
		}
		
		public bool CanAction()
		{
			// A hero cannot act when HP is zero or less, or while any of the five control effects
			// is present as a buff key.
			if (m_iHP <= 0 || m_BattleBuffs.ContainsKey((byte)_SKILLDATA_.Effect.Repel)
			    || m_BattleBuffs.ContainsKey((byte)_SKILLDATA_.Effect.Petrifaction)
			    || m_BattleBuffs.ContainsKey((byte)_SKILLDATA_.Effect.Freeze)
			    || m_BattleBuffs.ContainsKey((byte)_SKILLDATA_.Effect.Dizzy)
			    || m_BattleBuffs.ContainsKey((byte)_SKILLDATA_.Effect.Fear))
			{
				return false;
			}
			return true;
		}
		
		// 添加buff  0 --成功 1--沉默 2--不能动
		public byte AddBuff(BattleBuff buff)
		{
			byte ret = 0;
			// The key is the effect byte, so a new buff of the same effect replaces the old one.
			// The buff is stored whatever the return code.
			m_BattleBuffs[(byte)buff.eEffect] = buff;
			
			//! 不能动了
			if (buff.eEffect == _SKILLDATA_.Effect.Repel || buff.eEffect == _SKILLDATA_.Effect.Freeze
			    || buff.eEffect == _SKILLDATA_.Effect.Petrifaction || buff.eEffect == _SKILLDATA_.Effect.Dizzy
			    || buff.eEffect == _SKILLDATA_.Effect.Fear)
			{
				// Control effects cancel the current action and return 2.
				eHeroActType = ActType.None;
				ret = 2;
			}
			else if (buff.eEffect == _SKILLDATA_.Effect.Silence && m_eSkillType != SkillType.NormalAttack
			         && m_lPreHitKey != 0)
			{
				// Silence cancels the action and returns 1 only when a non-normal skill has a
				// pending hit. In every other case the result stays 0.
				eHeroActType = ActType.None;
				ret = 1;
			}
			
			return ret;
		}
		
		//清除buff
		public void ClearBuff(BattleBuff.ClearBuffType type)
		{
			// Keys are collected first and removed afterwards, because removing from a Dictionary
			// while enumerating it throws.
			List<byte> removeKeyList = new List<byte>();
			foreach (var kv in m_BattleBuffs)
			{
				// All removes only entries typed Buff or DeBuff. Any other type removes only exact
				// matches.
				if (type == BattleBuff.ClearBuffType.All)
				{
					if (kv.Value.eBuffType == BattleBuff.ClearBuffType.DeBuff || kv.Value.eBuffType == BattleBuff.ClearBuffType.Buff)
					{
						removeKeyList.Add(kv.Key);
					}
				}
				else if(kv.Value.eBuffType == type)
				{
					removeKeyList.Add(kv.Key);
				}
			}
			
			foreach (byte key in removeKeyList)
			{
				m_BattleBuffs.Remove(key);
			}
		}
		
		// 获取攻击力
		public int GetTotalAtk(double distance)
		{
			int ret = m_iATK;
			float scale = 1.0f;
			int val = 0;
			
			// HP fraction for the Hp conditions below. For example, 800 of 1000 gives 0.8, which
			// is compared with iConditionValue / 100.
			float hpScale = (float)m_iHP / m_iMaxHP;
			
			// 被动技能
			//! 状态
			foreach (var specData in m_PassiveEffect.m_PassiveSpecialEffect)
			{
				// Every met condition multiplies scale and adds its flat value, so several
				// passives compound. bIsOver selects strictly above; otherwise strictly below,
				// with equality matching neither.
				if (specData.cCondition == PassiveSpecialEffect.Type.Hp)
				{
					if (specData.bIsOver)
					{
						if (hpScale > (specData.iConditionValue / 100.0f))
						{
							scale *= specData.fEffectScale;
							val += specData.iEffectValue;
						}
					}
					else
					{
						if (hpScale < (specData.iConditionValue / 100.0f))
						{
							scale *= specData.fEffectScale;
							val += specData.iEffectValue;
						}
					}
					
				}
				else if (specData.cCondition == PassiveSpecialEffect.Type.Dis)
				{
					if (specData.bIsOver)
					{
						if (distance > specData.iConditionValue)
						{
							scale *= specData.fEffectScale;
							val += specData.iEffectValue;
						}
					}
					else if (distance < specData.iConditionValue)
					{
						scale *= specData.fEffectScale;
						val += specData.iEffectValue;
					}
				}
			}
			
			// Example: ATK 200, m_AddAtkScale 1.1, one met condition with scale 1.2 and value 10,
			// m_AddAtkValue 0 gives round(264) + 0 + 10 = 274.
			ret = (int)Math.Round((double) (ret * m_PassiveEffect.m_AddAtkScale * scale)) + m_PassiveEffect.m_AddAtkValue + val;
			
			// 临时技能
			BattleBuff battleBuff;
			// An AddAtk buff replaces the passive result entirely and is computed from base
			// m_iATK. With scale 1.5 and add 20, ATK 200 gives 320. A zero scale means add only,
			// giving 220.
			if (m_BattleBuffs.TryGetValue((byte)_SKILLDATA_.Effect.AddAtk, out battleBuff))
			{
				if (battleBuff.fEffectScale != 0)
				{
					ret = (int) (m_iATK * battleBuff.fEffectScale) + battleBuff.iEffectAdd;
				}
				else
				{
					ret = m_iATK + battleBuff.iEffectAdd;
				}
			}

			// Negative results are clamped to 0.
			if (ret < 0) ret = 0;
			return ret;
		}
		
		// 获取防御力
		public int GetTotalDef()
		{
			// Follows the same steps as GetTotalAtk but without conditional passives: passive
			// scale and flat value first, then an AddDef buff recomputed from base m_iDEF, then a
			// clamp at 0.
			int ret = m_iDEF;
			
			//被动技能
			ret = (int) Math.Round((double) (ret * m_PassiveEffect.m_AddDefScale)) + m_PassiveEffect.m_AddDefValue;
			
			// 临时技能
			BattleBuff battleBuff;
			if (m_BattleBuffs.TryGetValue((byte)_SKILLDATA_.Effect.AddDef, out battleBuff))
			{
				if (battleBuff.fEffectScale != 0)
				{
					ret = (int) (m_iDEF * battleBuff.fEffectScale) + battleBuff.iEffectAdd;
				}
				else
				{
					ret = m_iDEF + battleBuff.iEffectAdd;
				}
			}

			if (ret < 0) ret = 0;
			return ret;
		}
		
		public int GetLessenHurt(int iHurt, DB_EQUIP_DATA.ELEMENT_TYPE holderType, _HERODATA_.ProfessionType hitHolderProfessionType, int iElementAtk)
		{
			// Computes damage received by this combatant from an attacker of element holderType,
			// applying element matchups, elemental reduction passives, any LessenHurt buff and
			// defense.
			int ret = iHurt;
			int tmp = 0;
			float multiple = 1;
			int val = 0;
			
			// 技能效果--> 克制关系
			BattleBuff battleBuff;
			
			//降低伤害计算公式:伤害+克制加成
			uint value = 11001u + (byte)holderType;
			// The matchup row's key is 11001 plus the attacker's element byte. If no row is found,
			// ret stays at iHurt and iElementAtk is never added.
			_GAMEVAL_ iValue = _GAMEDATA_<uint, _GAMEVAL_>.GetData(value);
			
			if (iValue != null)
			{				
				// The column is chosen by this combatant's element. Element NONE always adds
				// iElementAtk. Each other element adds it only for the one attacker element
				// checked in its case. The sum is then scaled by the column value as a percentage.
				switch (m_ElementType)
				{
				case DB_EQUIP_DATA.ELEMENT_TYPE.NONE:
					ret += iElementAtk;
					// Example for a FIRE defender hit by WATER: 300 plus element attack 50 is 350,
					// and 350 × 120 / 100 gives 420.
					ret = Convert.ToInt32(Math.Round (ret * iValue.Val1 / 100.0f));
					break;
					
				case DB_EQUIP_DATA.ELEMENT_TYPE.FIRE:
					if (holderType == DB_EQUIP_DATA.ELEMENT_TYPE.WATER) 
					{
						ret += iElementAtk;
					}
					ret = Convert.ToInt32(Math.Round (ret * iValue.Val2/ 100.0f));
					break;
					
				case DB_EQUIP_DATA.ELEMENT_TYPE.WATER:
					if (holderType == DB_EQUIP_DATA.ELEMENT_TYPE.ELECTRICAL) 
					{
						ret += iElementAtk;
					}
					ret = Convert.ToInt32(Math.Round (ret * iValue.Val3 / 100.0f));
					break;
					
				case DB_EQUIP_DATA.ELEMENT_TYPE.ELECTRICAL:
					if (holderType == DB_EQUIP_DATA.ELEMENT_TYPE.FIRE) 
					{
						ret += iElementAtk;
					}
					ret = Convert.ToInt32(Math.Round (ret * iValue.Val4/ 100.0f));
					break;
					
				case DB_EQUIP_DATA.ELEMENT_TYPE.LIGHT:
					if (holderType == DB_EQUIP_DATA.ELEMENT_TYPE.DARK) 
					{
						ret += iElementAtk;
					}
					ret = Convert.ToInt32(Math.Round (ret * iValue.Val5 / 100.0f));
					break;
					
				case DB_EQUIP_DATA.ELEMENT_TYPE.DARK:
					if (holderType == DB_EQUIP_DATA.ELEMENT_TYPE.LIGHT) 
					{
						ret += iElementAtk;
					}
					ret = Convert.ToInt32(Math.Round (ret * iValue.Val6/ 100.0f));
					break;
					
				default:
					break;
				}
			}
			
			//这里暂时先不管职业类型的伤害修正
			switch (holderType)
			{
				// Reduction passives are chosen by the attacker's element. An attacker of NONE, or
				// any unlisted element, leaves multiple at 1 and val at 0.
				case DB_EQUIP_DATA.ELEMENT_TYPE.FIRE:
					multiple = m_PassiveEffect.m_FireLHScale;
					val = m_PassiveEffect.m_FireLHValue;
					break;
					
				case DB_EQUIP_DATA.ELEMENT_TYPE.WATER:
					multiple = m_PassiveEffect.m_WaterLHScale;
					val = m_PassiveEffect.m_WaterLHValue;
					break;
					
				case DB_EQUIP_DATA.ELEMENT_TYPE.ELECTRICAL:
					multiple = m_PassiveEffect.m_ElectricalLHScale;
					val = m_PassiveEffect.m_ElectricalLHValue;
					break;
					
				case DB_EQUIP_DATA.ELEMENT_TYPE.DARK:
					multiple = m_PassiveEffect.m_DarkLHScale;
					val = m_PassiveEffect.m_DarkLHValue;
					break;
					
				case DB_EQUIP_DATA.ELEMENT_TYPE.LIGHT:
					multiple = m_PassiveEffect.m_LightLHScale;
					val = m_PassiveEffect.m_LightLHValue;
					break;
			}
			//! 降低伤害
			if (m_BattleBuffs.TryGetValue((byte)_SKILLDATA_.Effect.LessenHurt, out battleBuff))
			{
				// A LessenHurt buff compounds with the passive scale and adds to its flat
				// reduction.
				multiple *= battleBuff.fEffectScale;
				val += battleBuff.iEffectAdd;
			}
			// Defense is subtracted before scaling. Continuing the example with defense 100,
			// multiple 0.9 and val 5: (420 - 100) × 0.9 - 5 = 283.
			tmp = (int) Math.Round((double ) ((ret - GetTotalDef()) * multiple - val));

			// Every hit deals at least 10, however high the defense or reduction.
			if (tmp < 10) tmp = 10;

			return tmp;
		}
		
		// 获取移动速度
		public int GetMoveSpeed()
		{
			int ret = m_iMoveSpeed;

			// 技能
			BattleBuff battleBuff;
			if (m_BattleBuffs.TryGetValue((byte)_SKILLDATA_.Effect.ChangeSpeed, out battleBuff))
			{
				// Only a nonzero ChangeSpeed scale changes speed; iEffectAdd is not used, and a
				// zero scale leaves base speed.
				if (battleBuff.fEffectScale != 0f)
				{
					ret = (int) (m_iMoveSpeed * battleBuff.fEffectScale);
				}
			}

			if (ret < 0) ret = 0;
			return ret;
		}
		
		/// <summary>
		/// 获取移动需要的时间
		/// </summary>
		/// <returns>是否需要移动</returns>
		public bool GetMoveTime()
		{
			// Returns false and changes nothing when either position is missing, the positions are
			// equal, or speed is 0.
			if (m_vPos == null || m_TargetPos == null)
				return false;
			
			if (m_vPos.IsEqual(m_TargetPos))
				return false;
			
			double dis = fVector2.Distance(m_vPos, m_TargetPos);
			
			int speed = GetMoveSpeed();
			
			if (speed == 0 || dis == 0)
			{
				return false;
			}
			
			// Faces left when the target lies at a smaller X.
			m_bDirectLeft = (m_vPos.fX > m_TargetPos.fX);
			// Time is distance over speed. For example, 300 units at speed 150 needs 2.0;
			// m_TotalMoveTime restarts at 0 for the caller to advance.
			m_ShouldMoveTime = Convert.ToSingle(dis / speed);
			m_TotalMoveTime = 0;
			
			m_StartPos = m_vPos.Clone();
			return true;
		}
		
		/// <summary>
		/// 重设当前回合的状态
		/// </summary>
		public void ResetAction()
		{
			//重置每回合行为
			m_lPreHitKey = 0;
			// Clears the per-round action, target and move state so the next round starts with no
			// pending hit or move.
			eHeroActType = ActType.None;
			m_eSkillType = SkillType.None;
			m_TargetHeroID = 0;
			m_TargetPos = null;
			m_MoveArrow = false;
			// The start point is re-anchored to the current position.
			m_StartPos = m_vPos.Clone();
			m_ShouldMoveTime = 0;
			m_TotalMoveTime = 0;
			m_bIsRealTargetPos = true;
			m_CreateMoveSend = false;
		}

		// 彻底挂走（领悟）临时技能
		public void AddPassiveSkill(_PASSIVESKILLDATA_ tPassiveSkill)
		{
			// A null record or an id already in m_PassiveSkills is ignored.
			if (tPassiveSkill == null) return;
			
			bool isIn = m_PassiveSkills.Any(r => r == tPassiveSkill.id);

			if (isIn) return; // 该被动技能已经领悟过了

			SetPassiveEffect(tPassiveSkill);
			// The id is recorded even if SetPassiveEffect returned early on a profession or
			// element restriction, so that passive is not retried later.
			m_PassiveSkills.Add(tPassiveSkill.id);
		}
		
		// 设置被动效果
		void SetPassiveEffect(_PASSIVESKILLDATA_ passiveSkillData)
		{
			// 职业限制
			if (passiveSkillData.iProfessions.Length > 0)
			{
				// A profession restriction needs hero config; without m_XmlHeroData, as for
				// monsters, the passive is skipped.
				if (m_XmlHeroData == null) return;
				if (!passiveSkillData.iProfessions.Any(r => (byte)r == (byte)m_XmlHeroData.eProfessionType)) return;
			}
			// 属性限制
			if (passiveSkillData.iEquipAttrs.Length > 0)
			{
				// Element restrictions compare against m_ElementType, so for a hero SetBattleHero
				// must have run first.
				if (!passiveSkillData.iEquipAttrs.Any(r => (byte)r == (byte)m_ElementType)) return;
			}
			
			// 具体效果
			switch (passiveSkillData.cCondition)
			{
				case _PASSIVESKILLDATA_.ConditionType.No:
					if (passiveSkillData.iValue1 != 0)
					{
						// Values are percentages. Max HP 1000 with HP 600 and iValue1 20 gives
						// scale 1.2, max 1200, and HP 800: current HP rises by the same amount as
						// the maximum.
						float scale = (100 + passiveSkillData.iValue1) / 100.0f;
						m_PassiveEffect.m_AddMaxHpScale *= scale;
						int iHp = m_iMaxHP;
						m_iMaxHP = (int) Math.Round((double) (m_iMaxHP * scale));
						m_iHP += (m_iMaxHP - iHp);
					}

					// Attack and defense scales multiply with earlier passives, so two +10%
					// passives give 1.21.
					m_PassiveEffect.m_AddAtkScale *= (100 + passiveSkillData.iValue2) / 100.0f;
					m_PassiveEffect.m_AddDefScale *= (100 + passiveSkillData.iValue3) / 100.0f;
					break;
				case _PASSIVESKILLDATA_.ConditionType.Hp:
					PassiveSpecialEffect specEffect =new PassiveSpecialEffect();
					specEffect.cCondition = PassiveSpecialEffect.Type.Hp;
					// An iValue1 of 0 means the effect applies above the HP percentage threshold,
					// anything else below it. GetTotalAtk evaluates the condition on each call.
					specEffect.bIsOver = passiveSkillData.iValue1 == 0 ? true : false;
					specEffect.iConditionValue = passiveSkillData.iValue2;
					specEffect.fEffectScale = (100 + passiveSkillData.iValue3) / 100.0f;
					specEffect.iEffectValue = passiveSkillData.iValue4;
					
					m_PassiveEffect.m_PassiveSpecialEffect.Add(specEffect);
					break;
				case _PASSIVESKILLDATA_.ConditionType.AttrLessenHurt:
					// The scale multiplies by (100 - iValue3) / 100, so 20 gives 0.8, and iValue4
					// adds to the flat reduction. A code of 9 in either value slot applies to all
					// five elements.
					if (passiveSkillData.iValue1 == 9 || passiveSkillData.iValue2 == 9)
					{
						m_PassiveEffect.m_FireLHScale *= ((100 - passiveSkillData.iValue3) / 100.0f);
						m_PassiveEffect.m_FireLHValue += passiveSkillData.iValue4;
						m_PassiveEffect.m_WaterLHScale *= ((100 - passiveSkillData.iValue3) / 100.0f);
						m_PassiveEffect.m_WaterLHValue += passiveSkillData.iValue4;
						m_PassiveEffect.m_ElectricalLHScale *= ((100 - passiveSkillData.iValue3) / 100.0f);
						m_PassiveEffect.m_ElectricalLHValue += passiveSkillData.iValue4;
						m_PassiveEffect.m_LightLHScale *= ((100 - passiveSkillData.iValue3) / 100.0f);
						m_PassiveEffect.m_LightLHValue += passiveSkillData.iValue4;
						m_PassiveEffect.m_DarkLHScale *= ((100 - passiveSkillData.iValue3) / 100.0f);
						m_PassiveEffect.m_DarkLHValue += passiveSkillData.iValue4;
					}
					else
					{
						// Otherwise each code from 1 to 5 in iValue1 or iValue2 selects fire,
						// water, electrical, light or dark, so a single passive can cover two
						// elements.
						if (passiveSkillData.iValue1 == 1 || passiveSkillData.iValue2 == 1)
						{
							m_PassiveEffect.m_FireLHScale *= ((100 - passiveSkillData.iValue3) / 100.0f);
							m_PassiveEffect.m_FireLHValue += passiveSkillData.iValue4;
						}
						if (passiveSkillData.iValue1 == 2 || passiveSkillData.iValue2 == 2)
						{
							m_PassiveEffect.m_WaterLHScale *= ((100 - passiveSkillData.iValue3) / 100.0f);
							m_PassiveEffect.m_WaterLHValue += passiveSkillData.iValue4;
						}
						if (passiveSkillData.iValue1 == 3 || passiveSkillData.iValue2 == 3)
						{
							m_PassiveEffect.m_ElectricalLHScale *= ((100 - passiveSkillData.iValue3) / 100.0f);
							m_PassiveEffect.m_ElectricalLHValue += passiveSkillData.iValue4;
						}
						if (passiveSkillData.iValue1 == 4 || passiveSkillData.iValue2 == 4)
						{
							m_PassiveEffect.m_LightLHScale *= ((100 - passiveSkillData.iValue3) / 100.0f);
							m_PassiveEffect.m_LightLHValue += passiveSkillData.iValue4;
						}
						if (passiveSkillData.iValue1 == 5 || passiveSkillData.iValue2 == 5)
						{
							m_PassiveEffect.m_DarkLHScale *= ((100 - passiveSkillData.iValue3) / 100.0f);
							m_PassiveEffect.m_DarkLHValue += passiveSkillData.iValue4;
						}
					}
					break;
				case _PASSIVESKILLDATA_.ConditionType.WaveAddHp:
					// iValue1 picks which scale and value pair accumulates. Values other than 0, 1
					// or 2 change nothing.
					if (passiveSkillData.iValue1 == 0)
					{
						m_PassiveEffect.m_WaveAddSelfHpScale += (passiveSkillData.iValue2 / 100.0f);
						m_PassiveEffect.m_WaveAddSelfHpValue += passiveSkillData.iValue3;
					}
					else if (passiveSkillData.iValue1 == 1)
					{
						m_PassiveEffect.m_WaveAddAllHpScale += (passiveSkillData.iValue2 / 100.0f);
						m_PassiveEffect.m_WaveAddAllHpValue += passiveSkillData.iValue3;
					}
					else if (passiveSkillData.iValue1 == 2)
					{
						m_PassiveEffect.m_WaveAddLowHpScale += (passiveSkillData.iValue2 / 100.0f);
						m_PassiveEffect.m_WaveAddLowHpValue += passiveSkillData.iValue3;
					}
					break;
				case _PASSIVESKILLDATA_.ConditionType.AttDis:
					PassiveSpecialEffect specEffect1 =new PassiveSpecialEffect();
					specEffect1.cCondition = PassiveSpecialEffect.Type.Dis;
					specEffect1.bIsOver = passiveSkillData.iValue1 == 0 ? true : false;
					specEffect1.iConditionValue = passiveSkillData.iValue2;
					specEffect1.fEffectScale = (100 + passiveSkillData.iValue3) / 100.0f;
					specEffect1.iEffectValue = passiveSkillData.iValue4;
					
					m_PassiveEffect.m_PassiveSpecialEffect.Add(specEffect1);
					break;
				case _PASSIVESKILLDATA_.ConditionType.Explode:
					// Explode settings are overwritten, not accumulated. The time is converted
					// from milliseconds to seconds, and the scale from percent to a fraction.
					m_PassiveEffect.m_ExplodeTime = passiveSkillData.iValue1 / 1000.0f;
					m_PassiveEffect.m_ExplodeScale = passiveSkillData.iValue2 / 100.0f;
					m_PassiveEffect.m_ExplodeValue = passiveSkillData.iValue3;
					m_PassiveEffect.m_ExplodeDis = passiveSkillData.iValue4;
					break;
				default:
					break;
			}
		}

		public BattleSkill GetSkill(SkillType type)
		{
			// Returns null for None, for unknown types, or when the monster skill key is not in
			// the dictionary.
			BattleSkill aSkill = null;
			switch (type)
			{
				case SkillType.NormalAttack:
					aSkill = m_NormalAttack;
					break;
				case SkillType.HeroSkill:
					aSkill = m_HeroSkill;
					break;
				case SkillType.EquipSkill:
					aSkill = m_EquipSkill;
					break;
				case SkillType.MonsterSkill:
					// Monster skills are looked up by m_uMonsterSkillType, so that field must be
					// set before asking for MonsterSkill.
					m_MonsterSkills.TryGetValue(m_uMonsterSkillType, out aSkill);
					break;
				default:
					break;
			}

			return aSkill;
		}

		public void SetRevive()
		{
			//! 复活
			this.m_iHP = this.m_iMaxHP;
			// Revival refills HP to the current maximum and drops every buff, whatever its type.
			this.m_BattleBuffs.Clear();
			// Hero and equipment cooldowns are reset; the normal attack and monster skills keep
			// theirs. Revive counters are not touched here.
			this.m_HeroSkill.fCDTimeLeft = 0;
			this.m_EquipSkill.fCDTimeLeft = 0;
			this.m_bIsSetExplode = false;
			this.ResetAction();
			m_PreDoThing = new PreDoThing();
		}
		
		// 创建爆炸造成的伤害
		public bool CreateExplodeHit(ref BattleSkillHit aBattleHit)
		{
			// An explosion is built only if the explode scale or flat value is positive. Otherwise
			// aBattleHit is left unchanged and false is returned.
			if (this.m_PassiveEffect.m_ExplodeScale > 0 || this.m_PassiveEffect.m_ExplodeValue > 0)
			{
				// Uses attack at distance 0, so only distance conditions that hold at 0 apply. The
				// product is truncated before the flat value is added.
				int hurt = (int) (this.GetTotalAtk(0) * m_PassiveEffect.m_ExplodeScale) + m_PassiveEffect.m_ExplodeValue;
				var profession = m_bIsMonster ? _HERODATA_.ProfessionType.None : m_XmlHeroData.eProfessionType;
				
				// The hit is centred on a copy of the current position and uses skill index -9.
				// Monsters pass 0 element attack and profession None.
				aBattleHit = new BattleSkillHit(this.m_lHeroID, this.m_bLeft, _SKILLDATA_.SkillType.Explode, _SKILLDATA_.EffectRange.Circle, _SKILLDATA_.Who.Enemy, hurt, this.m_ElementType, (int)(m_bIsMonster ? 0 : this.m_DBEquipData.nElementAtk), this.m_vPos.Clone(), false, 0, m_PassiveEffect.m_ExplodeTime, m_PassiveEffect.m_ExplodeTime, 0, this.m_PassiveEffect.m_ExplodeDis, this.m_bDirectLeft, -9, _SKILLDATA_.AttackType.SpecialAttack, profession);
				return true;
			}
			
			return false;
		}
	}
}
