// Stand-in for the game's map server: the battle room. A battle runs on the server with the project's
// own battle rules (TELRELIN.Battle: BattleHero stats, BattleSkill hits and cooldowns, BattleAI,
// passives, BattleCalcBase ranges, MapWaveData waves) and is stepped by time and by the player's
// C2M_PlayerAct; the client is told what happens with M2C_BattleAction (BAction records, as BattleWnd
// reads them) and M2C_BattleEnd when a side falls.
//
// Entry for every battle type: BattleRoom.Start(session, battleType, map, difficulty, heroes, waves).
// waves defaults to the map's own waves (MapWaves); OnEnd (default: MapRewards) builds the
// M2C_BattleEnd and gives the rewards. The client's C2M_BattleStart / C2M_PlayerAct reach the room
// through Handlers.Battle.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using TELRELIN;
using TELRELIN.Battle;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServer
{
	/// <summary>One enemy of a wave: it appears Time seconds after its wave starts.</summary>
	public class Spawn
	{
		public BattleHero Hero;
		public float Time;
		public bool Shown;
	}

	public class BattleRoom
	{
		/// <summary>Seconds a step of the battle lasts; the room steps on a timer.</summary>
		public const float Step = 0.1f;
		const byte Normal = (byte)BAction.AttackType.NormalAttack, HeroSkill = (byte)BAction.AttackType.HeroSkill,
			EquipSkill = (byte)BAction.AttackType.EquipSkill, MonsterSkill = (byte)BAction.AttackType.MonsterSkill;

		static readonly Dictionary<Player, BattleRoom> rooms = new Dictionary<Player, BattleRoom>();

		public readonly string Uid;
		public readonly byte BattleType;
		public readonly _MAPDATA_ Map;
		public readonly byte Difficulty;
		public readonly Player Player;
		public Session Session;
		public readonly Dictionary<long, BattleHero> Left = new Dictionary<long, BattleHero>();
		public readonly Dictionary<long, BattleHero> Right = new Dictionary<long, BattleHero>();
		public readonly List<List<Spawn>> Waves;
		public readonly List<BattleHero> Killed = new List<BattleHero>();
		public int Wave;
		public bool Ended;
		/// <summary>Builds the M2C_BattleEnd and gives the rewards (under Store.Lock); default MapRewards.</summary>
		public Func<BattleRoom, bool, M2C_BattleEnd> OnEnd = MapRewards;
		/// <summary>Other players who watch the battle with a hero of theirs on the left: they get its actions too.</summary>
		public readonly List<Session> Guests = new List<Session>();

		float time, waveStart, pauseUntil;
		Timer timer;
		readonly Dictionary<long, Act> acts = new Dictionary<long, Act>();
		readonly Dictionary<long, Order> orders = new Dictionary<long, Order>();
		readonly List<BAction> actions = new List<BAction>();

		/// <summary>A skill being used: its hit lands at the skill's hit time, the act ends at its display time.</summary>
		class Act
		{
			public BattleSkill Skill;
			public BattleSkillHit Hit;
			public byte Type;
			public long Target;
			public fVector2 Pos;
			public float T;
			public bool Done;
		}

		/// <summary>What the player told a hero: go to a point, go for a unit, use a skill.</summary>
		class Order
		{
			public fVector2 Pos;
			public long Target;
			public byte SkillType;
		}

		BattleRoom(Session s, byte battleType, _MAPDATA_ map, byte difficulty, string uid)
		{
			Uid = uid ?? "B" + Utility.BigTime();
			Session = s;
			Player = s.Player;
			BattleType = battleType;
			Map = map;
			Difficulty = difficulty;
			Waves = new List<List<Spawn>>();
		}

		public static BattleRoom Of(Player p)
		{
			BattleRoom r;
			return p != null && rooms.TryGetValue(p, out r) ? r : null;
		}

		/// <summary>PlayerParams.m_sBattleUID: the battle the player is still in, or empty.</summary>
		public static string UidOf(Player p)
		{
			BattleRoom r = Of(p);
			return r != null ? r.Uid : string.Empty;
		}

		/// <summary>
		/// Starts a battle for the session's player: the heroes (with what they wear) on the left, the
		/// enemy waves (default: the map's waves at this difficulty) on the right. Sends M2C_CreateBattle;
		/// the battle runs once the client answers C2M_BattleStart. uid: the battle's id (default a new one).
		/// </summary>
		public static BattleRoom Start(Session s, byte battleType, _MAPDATA_ map, byte difficulty,
			IEnumerable<DB_HERO_DATA> heroes, List<List<Spawn>> waves = null, string uid = null)
		{
			BattleTables.Load();
			var room = new BattleRoom(s, battleType, map, difficulty, uid);
			room.Waves.AddRange(waves ?? MapWaves(map, difficulty));
			int i = 0;
			foreach (DB_HERO_DATA h in heroes)
			{
				BattleHero b = MakeHero(s.Player, h, true);
				if (b == null) continue;
				b.m_vPos = new fVector2(MapWaveData.m_AreaX[1], MapWaveData.m_AreaY[1 + i++ % 3]);
				room.Left[b.m_lHeroID] = b;
			}
			foreach (Spawn sp in room.Waves.FirstOrDefault() ?? new List<Spawn>())
				if (sp.Time <= 0)
					room.Show(sp);
			rooms[s.Player] = room;
			Console.Error.WriteLine("GameServer: battle " + room.Uid + " on map " + map.id + " created, " + room.Left.Count + " heroes, " + room.Waves.Count + " waves");
			s.Send(room.Create(20));
			return room;
		}

		/// <summary>A hero of the player as a fighter, with the equipment it wears.</summary>
		public static BattleHero MakeHero(Player p, DB_HERO_DATA h, bool left)
		{
			DB_EQUIP_DATA e = p.Equips.FirstOrDefault(x => x.lUniqueID == h.lEquipUID);
			var b = new BattleHero(h, e ?? new DB_EQUIP_DATA(), p.Name, left);
			if (!b.SetBattleHero()) return null;
			b.m_lHeroID = Utility.BigTime();
			return b;
		}

		/// <summary>A monster of the table as a fighter at pos.</summary>
		public static BattleHero MakeMonster(uint id, byte difficulty, bool boss, fVector2 pos)
		{
			BattleTables.Load();
			var b = new BattleHero(_GAMEDATA_<uint, _MONSTERDATA_>.GetData(id), difficulty, false, boss);
			if (!b.SetBattleMonster()) return null;
			b.m_vPos = pos;
			return b;
		}

		/// <summary>
		/// The map's waves at a difficulty (MapWaveData): each value of a wave is an index into the map's
		/// monsters, with its appear time and area beside it; the boss joins the last wave.
		/// </summary>
		public static List<List<Spawn>> MapWaves(_MAPDATA_ map, byte difficulty)
		{
			var waves = new List<List<Spawn>>();
			MapWaveData wd = map.aMapWaveData[difficulty];
			for (int w = 0; w < wd.m_MonsterCreate.Count; w++)
			{
				var list = new List<Spawn>();
				List<int> idx = wd.m_MonsterCreate[w];
				List<int> times = wd.m_MonsterCreateTime.ContainsKey(w) ? wd.m_MonsterCreateTime[w] : new List<int>();
				List<int> areas = wd.m_MonsterCreateArea.ContainsKey(w) ? wd.m_MonsterCreateArea[w] : new List<int>();
				var ids = idx.Select(k => wd.m_Monsters.ElementAtOrDefault(k)).ToList();
				if (w == wd.m_MonsterCreate.Count - 1 && wd.m_Boss != 0)
					ids.Add(wd.m_Boss);
				foreach (var byArea in Enumerable.Range(0, ids.Count).GroupBy(k => areas.ElementAtOrDefault(k) > 0 ? areas[k] : 3))
				{
					List<fVector2> places = MapWaveData.GetFirstPlace(byArea.Key, Math.Min(byArea.Count(), 6));
					int n = 0;
					foreach (int k in byArea)
					{
						BattleHero m = MakeMonster(ids[k], difficulty, ids[k] == wd.m_Boss, places[n++ % places.Count]);
						if (m != null)
							list.Add(new Spawn { Hero = m, Time = times.ElementAtOrDefault(k) });
					}
				}
				waves.Add(list);
			}
			return waves;
		}

		IEnumerable<BattleHero> All() { return Left.Values.Concat(Right.Values); }

		void Show(Spawn sp)
		{
			sp.Shown = true;
			Right[sp.Hero.m_lHeroID] = sp.Hero;
		}

		BattleSendHero[] SendHeros(IEnumerable<BattleHero> heros, bool hide)
		{
			return heros.Select(h => { BattleSendHero b = h.CreateSendHero(); b.lPlayerID = h.m_bIsMonster ? 0 : Player.Id; b.bHide = hide; return b; }).ToArray();
		}

		/// <summary>M2C_CreateBattle with everything on the field (result 20 new, 19 reload).</summary>
		public M2C_CreateBattle Create(byte result)
		{
			return new M2C_CreateBattle { cResult = result, sBattleUID = Uid, cBattleType = BattleType, uMapID = Map.id,
				cMapDifficulty = Difficulty, iNowWave = Wave, aBSHero = SendHeros(All(), false) };
		}

		/// <summary>C2M_BattleStart: the battle runs after the start show.</summary>
		public void Begin(Session s, byte startType)
		{
			Session = s;
			s.Send(new M2C_BattleStart { cResult = 3, sBattleUID = Uid, cStartType = startType,
				cBattleStatus = (byte)BattleCalcBase.BattleState.RUN, lWaitTime = (long)(BattleCalcBase.BATTLE_START_SHOW * 10000000) });
			pauseUntil = time + BattleCalcBase.BATTLE_START_SHOW;
			if (timer == null)
				timer = new Timer(_ => { lock (Store.Lock) Tick(); }, null, 100, (int)(Step * 1000));
		}

		/// <summary>C2M_PlayerAct for one of the player's heroes.</summary>
		public void PlayerAct(C2M_PlayerAct p)
		{
			BattleHero h;
			switch ((C2M_PlayerAct.Type)p.cType)
			{
				case C2M_PlayerAct.Type.Exit:
					End(false);
					return;
				case C2M_PlayerAct.Type.Show_Expression:
					Send(new BAction { cType = (byte)BAction.Type.Show_Expression, lHeroID = Left.Keys.FirstOrDefault(), cExpressionType = p.cExpressionType });
					break;
				case C2M_PlayerAct.Type.Hero_Move:
					if (Left.TryGetValue(p.lHeroID, out h) && h.m_iHP > 0)
					{
						orders[h.m_lHeroID] = new Order { Pos = BattleCalcBase.CorrectionPos(p.vPos), Target = p.lTarHeroID };
						Cancel(h);
					}
					break;
				case C2M_PlayerAct.Type.Use_Hero_Skill:
					if (Left.TryGetValue(p.lHeroID, out h) && h.m_iHP > 0)
					{
						BattleSkill sk = p.cSkillType == (byte)C2M_PlayerAct.SkillType.HeroSkill ? h.m_HeroSkill : h.m_EquipSkill;
						if (sk.uSkillXID == 0 || sk.fCDTimeLeft > 0) break;
						orders[h.m_lHeroID] = new Order { Pos = p.lTarHeroID == 0 ? p.vPos : null, Target = p.lTarHeroID,
							SkillType = p.cSkillType == (byte)C2M_PlayerAct.SkillType.HeroSkill ? HeroSkill : EquipSkill };
						Cancel(h);
					}
					break;
			}
			Flush();
		}

		void Cancel(BattleHero h)
		{
			Act a;
			if (acts.TryGetValue(h.m_lHeroID, out a) && !a.Done) acts.Remove(h.m_lHeroID);
			if (h.eHeroActType != BattleHero.ActType.Move) h.eHeroActType = BattleHero.ActType.None;
			h.m_TargetPos = null;
		}

		void Tick()
		{
			if (Session != null && !Session.Stream.Socket.Connected) Session = null;
			if (Ended || Session == null) return;
			time += Step;
			if (time < pauseUntil) return;
			foreach (Spawn sp in Waves[Wave].Where(x => !x.Shown && time - waveStart >= x.Time).ToList())
			{
				Show(sp);
				Send(new BAction { cType = (byte)BAction.Type.Load_Hero_Data, aBSHero = SendHeros(new[] { sp.Hero }, true) });
				Send(new BAction { cType = (byte)BAction.Type.Show_Hero_Data, aHeroIDs = new[] { sp.Hero.m_lHeroID } });
			}
			foreach (BattleHero h in All().Where(x => x.m_iHP > 0).ToList())
				Cool(h);
			foreach (BattleHero h in All().ToList())
				if (h.m_iHP > 0 && h.CanAction())
					Think(h);
			if (!Left.Values.Any(x => x.m_iHP > 0))
				End(false);
			else if (!Right.Values.Any(x => x.m_iHP > 0) && Waves[Wave].All(x => x.Shown))
			{
				if (Wave + 1 < Waves.Count) NextWave();
				else End(true);
			}
			Flush();
		}

		/// <summary>Cooldowns, AI timers and buffs run down as BattleWnd runs them on its side.</summary>
		void Cool(BattleHero h)
		{
			h.m_HeroSkill.fCDTimeLeft -= Step;
			h.m_EquipSkill.fCDTimeLeft -= Step;
			foreach (BattleSkill s in h.m_MonsterSkills.Values) s.fCDTimeLeft -= Step;
			foreach (BattleAI ai in h.m_MonsterAIs) ai.fAICD -= Step;
			foreach (var kv in h.m_BattleBuffs.ToList())
			{
				BattleBuff b = kv.Value;
				if (b.eBuffType != BattleBuff.ClearBuffType.Buff_Not_Clear)
				{
					b.fTimeLeft -= Step;
					if (b.fTimeLeft <= 0f)
					{
						if (b.eEffect == _SKILLDATA_.Effect.Death) h.m_iHP = 0;
						h.m_BattleBuffs.Remove(kv.Key);
					}
				}
				if (b.fTimeLeft < b.fTriggerTime)
				{
					if (b.eEffect == _SKILLDATA_.Effect.Poison) h.m_iHP -= b.iEffectTotal;
					if (b.eEffect == _SKILLDATA_.Effect.HPConversion) h.m_iHP = Math.Min(h.m_iMaxHP, h.m_iHP + b.iEffectTotal);
					b.fTriggerTime -= 1f;
				}
			}
			if (h.m_iHP <= 0) Died(h);
		}

		void Think(BattleHero h)
		{
			Act act;
			if (acts.TryGetValue(h.m_lHeroID, out act))
			{
				act.T += Step;
				if (!act.Done && act.T >= act.Skill.fAttackHitTime)
				{
					act.Done = true;
					Resolve(h, act);
				}
				if (act.T >= Math.Max(act.Skill.fAttackDisplayTime, act.Skill.fAttackHitTime))
				{
					acts.Remove(h.m_lHeroID);
					h.eHeroActType = BattleHero.ActType.None;
				}
				return;
			}
			if (h.eHeroActType == BattleHero.ActType.Move && h.m_TargetPos != null)
			{
				h.m_TotalMoveTime += Step;
				float f = h.m_ShouldMoveTime > 0 ? Math.Min(1f, h.m_TotalMoveTime / h.m_ShouldMoveTime) : 1f;
				h.m_vPos = fVector2.Lerp(h.m_StartPos, h.m_TargetPos, f);
				if (f >= 1f) h.eHeroActType = BattleHero.ActType.None;
			}
			Order o;
			orders.TryGetValue(h.m_lHeroID, out o);
			byte type = Normal;
			BattleSkill skill = h.m_NormalAttack;
			if (o != null && o.SkillType != 0)
			{
				type = o.SkillType;
				skill = type == HeroSkill ? h.m_HeroSkill : h.m_EquipSkill;
			}
			else if (h.m_bIsMonster && h.m_uMonsterSkillType == 0)
			{
				BattleAI ai = h.m_MonsterAIs.FirstOrDefault(x => x.fAICD <= 0);
				if (ai != null)
				{
					ai.fAICD = ai.m_AIData.fInterval;
					uint id = ai.m_AIData.uActSkills[Utility.GetRandomInt(0, ai.m_AIData.uActSkills.Length - 1)];
					BattleSkill ms;
					if (Utility.GetRandomInt(1, 100) <= ai.m_AIData.iProb && h.m_MonsterSkills.TryGetValue(id, out ms) && ms.fCDTimeLeft <= 0)
						h.m_uMonsterSkillType = id;
				}
			}
			if (h.m_uMonsterSkillType != 0)
			{
				type = MonsterSkill;
				skill = h.GetSkill(BattleHero.SkillType.MonsterSkill);
			}
			if (o != null && o.SkillType == 0 && o.Target == 0)
			{
				// a plain move: go there, then fight from there
				if (h.eHeroActType != BattleHero.ActType.Move)
				{
					if (h.m_vPos.IsEqual(o.Pos) || !MoveTo(h, o.Pos, 0, Normal, 0, true))
						orders.Remove(h.m_lHeroID);
				}
				return;
			}
			BattleHero tar = null;
			fVector2 pos = null;
			if (skill.eWho == _SKILLDATA_.Who.MySelf)
				tar = h;
			else if (o != null && o.Target != 0)
				tar = Find(o.Target);
			if (tar != null && tar.m_iHP <= 0) tar = null;
			if (tar == null && o != null && o.Pos != null && o.SkillType != 0)
				pos = o.Pos;
			if (tar == null && pos == null)
				tar = Nearest(h, skill.eWho == _SKILLDATA_.Who.Our ? h.m_bLeft : !h.m_bLeft);
			if (tar == null && pos == null) return;
			if (pos == null) pos = tar.m_vPos;
			double dist = fVector2.Distance(h.m_vPos, pos);
			int reach = skill.iAttackDistance + (tar != null ? tar.m_iSize / 2 : 0);
			if (dist <= reach || tar == h)
				Use(h, skill, type, tar, pos, dist);
			else if (h.eHeroActType != BattleHero.ActType.Move || h.m_TargetPos == null || h.m_TargetHeroID != (tar != null ? tar.m_lHeroID : 0)
				|| fVector2.Distance(h.m_TargetPos, pos) > reach + 40)
			{
				// go for it and stop within reach, on the side the mover comes from
				double k = Math.Max(0, dist - reach * 0.8) / dist;
				fVector2 to = BattleCalcBase.CorrectionPos(new fVector2(h.m_vPos.fX + (float)((pos.fX - h.m_vPos.fX) * k), h.m_vPos.fY + (float)((pos.fY - h.m_vPos.fY) * k)));
				MoveTo(h, to, tar != null ? tar.m_lHeroID : 0, type, skill.iSkillIndex, o != null);
			}
		}

		bool MoveTo(BattleHero h, fVector2 to, long target, byte type, int skillIndex, bool shown)
		{
			h.m_TargetPos = to.Clone();
			h.m_TargetHeroID = target;
			if (!h.GetMoveTime())
				return false;
			h.eHeroActType = BattleHero.ActType.Move;
			Send(new BAction { cType = (byte)BAction.Type.Hero_Move, lHeroID = h.m_lHeroID, vPos = h.m_vPos.Clone(), vTarPos = to.Clone(),
				lTarHeroID = target, fMoveTime = h.m_ShouldMoveTime, bDirectLeft = h.m_bDirectLeft, isShowMove = shown,
				cAttackType = type == Normal ? (byte)0 : type, iSkillIndex = skillIndex });
			return true;
		}

		BattleHero Find(long id)
		{
			BattleHero h;
			return Left.TryGetValue(id, out h) || Right.TryGetValue(id, out h) ? h : null;
		}

		BattleHero Nearest(BattleHero h, bool left)
		{
			return (left ? Left : Right).Values.Where(x => x.m_iHP > 0)
				.OrderBy(x => fVector2.Distance(h.m_vPos, x.m_vPos)).FirstOrDefault();
		}

		/// <summary>Starts a skill (BattleSkill.CreateBattleHit, which also starts its cooldown).</summary>
		void Use(BattleHero h, BattleSkill skill, byte type, BattleHero tar, fVector2 pos, double dist)
		{
			orders.Remove(h.m_lHeroID);
			h.m_uMonsterSkillType = 0;
			if (type == MonsterSkill) h.m_uMonsterSkillType = (uint)skill.iSkillIndex;
			h.m_TargetHeroID = tar != null ? tar.m_lHeroID : 0;
			h.m_TargetPos = pos.Clone();
			if (tar != h && pos.fX != h.m_vPos.fX) h.m_bDirectLeft = pos.fX < h.m_vPos.fX;
			h.eHeroActType = BattleHero.ActType.UseSkillToHero;
			h.m_eSkillType = type == Normal ? BattleHero.SkillType.NormalAttack : type == HeroSkill ? BattleHero.SkillType.HeroSkill
				: type == EquipSkill ? BattleHero.SkillType.EquipSkill : BattleHero.SkillType.MonsterSkill;
			BattleSkillHit hit = skill.CreateBattleHit(dist, h.m_ElementType, h.m_bIsMonster ? 0 : h.m_DBEquipData.nElementAtk,
				h.m_bIsMonster ? _HERODATA_.ProfessionType.None : h.m_XmlHeroData.eProfessionType);
			acts[h.m_lHeroID] = new Act { Skill = skill, Hit = hit, Type = type, Target = h.m_TargetHeroID, Pos = pos.Clone() };
			if (type == MonsterSkill) h.m_uMonsterSkillType = 0;
			Send(new BAction { cType = (byte)BAction.Type.Hero_Attack, lHeroID = h.m_lHeroID, cAttackType = type, iSkillIndex = skill.iSkillIndex,
				vPos = h.m_vPos.Clone(), vTarPos = pos.Clone(), lTarHeroID = h.m_TargetHeroID, bDirectLeft = h.m_bDirectLeft });
		}

		/// <summary>The hit lands: who it reaches (BattleCalcBase ranges), damage or healing, buffs.</summary>
		void Resolve(BattleHero h, Act act)
		{
			BattleSkillHit hit = act.Hit;
			IEnumerable<BattleHero> side = hit.eWho == _SKILLDATA_.Who.MySelf ? new[] { h }
				: (hit.eWho == _SKILLDATA_.Who.Our) == h.m_bLeft ? Left.Values : Right.Values;
			List<BattleHero> targets = side.Where(t => t.m_iHP > 0).Where(t =>
				hit.eTarget == _SKILLDATA_.EffectRange.All
				|| hit.eTarget == _SKILLDATA_.EffectRange.Circle && BattleCalcBase.CheckOvalRange(t.m_vPos.fX, t.m_vPos.fY, t.m_iSize, act.Pos.fX, act.Pos.fY, hit.iAttackRange)
				|| hit.eTarget == _SKILLDATA_.EffectRange.Line && BattleCalcBase.CheckLineRange(!h.m_bDirectLeft, h.m_vPos.fX, h.m_vPos.fY, t.m_vPos.fX, t.m_vPos.fY, t.m_iSize, hit.iAttackRange)
				|| t.m_lHeroID == act.Target || hit.eWho == _SKILLDATA_.Who.MySelf).ToList();
			bool heal = hit.eSkillType == _SKILLDATA_.SkillType.AddHP_Near || hit.eSkillType == _SKILLDATA_.SkillType.AddHP_LessHP;
			foreach (BattleHero t in targets)
			{
				var a = new BAction { cType = (byte)BAction.Type.Hero_TriggerHit, lHeroID = h.m_lHeroID, lTarHeroID = t.m_lHeroID,
					iSkillIndex = act.Skill.iSkillIndex, cAttackType = act.Type, vPos = hit.cVector2.Clone() };
				if (hit.eWho == _SKILLDATA_.Who.Enemy && t.m_BattleBuffs.ContainsKey((byte)_SKILLDATA_.Effect.Invincible))
				{
					a.cExpressionType = 1;
					Send(a);
					continue;
				}
				int before = t.m_iHP;
				if (hit.eWho == _SKILLDATA_.Who.Enemy)
					t.m_iHP -= t.GetLessenHurt(hit.iHurt, hit.eElementType, hit.eProfessionType, hit.iElementAtk);
				else if (heal)
					t.m_iHP = Math.Min(t.m_iMaxHP, t.m_iHP + hit.iHurt);
				AddBuff(hit.cBuff_1, t);
				AddBuff(hit.cBuff_2, t);
				a.iEffect = t.m_iHP - before;
				a.iTarHeroHP = t.m_iHP;
				Send(a);
				if (t.m_iHP <= 0) Died(t);
			}
		}

		/// <summary>A hit's buff on a living target, as BattleWnd.AddBuff does it.</summary>
		void AddBuff(BattleBuff buff, BattleHero t)
		{
			if (buff == null || t.m_iHP <= 0) return;
			if (buff.fContinueTime != 0)
			{
				if (t.AddBuff(buff.Clone()) == 2) Cancel(t);
			}
			else if (buff.eEffect == _SKILLDATA_.Effect.HPAdd)
				t.m_iHP = Math.Min(t.m_iMaxHP, t.m_iHP + buff.iEffectTotal);
			else if (buff.eEffect == _SKILLDATA_.Effect.Clear)
				t.ClearBuff(buff.eClearBuffType);
		}

		void Died(BattleHero t)
		{
			acts.Remove(t.m_lHeroID);
			orders.Remove(t.m_lHeroID);
			t.eHeroActType = BattleHero.ActType.None;
			if (t.m_bIsMonster && !Killed.Contains(t)) Killed.Add(t);
		}

		/// <summary>The next wave: its monsters are loaded hidden and shown after the wave change.</summary>
		void NextWave()
		{
			foreach (BattleHero d in Right.Values.Where(x => x.m_iHP <= 0).ToList()) Right.Remove(d.m_lHeroID);
			Wave++;
			waveStart = time;
			pauseUntil = time + BattleCalcBase.BATTLE_CHANGE_WAVE_SHOW + 1.5f + 0.5f;
			acts.Clear();
			orders.Clear();
			foreach (BattleHero h in Left.Values)
			{
				h.ResetAction();
				h.m_bDirectLeft = false;
				h.m_vPos = new fVector2(0, h.m_vPos.fY);
			}
			List<Spawn> now = Waves[Wave].Where(x => x.Time <= 0).ToList();
			now.ForEach(Show);
			Send(new BAction { cType = (byte)BAction.Type.Load_Hero_Data, aBSHero = SendHeros(now.Select(x => x.Hero), true) });
			Send(new BAction { cType = (byte)BAction.Type.Show_Hero_Data, bShouldChangeMap = true, aHeroIDs = now.Select(x => x.Hero.m_lHeroID).ToArray() });
		}

		public void End(bool leftWin)
		{
			if (Ended) return;
			Ended = true;
			if (timer != null) timer.Dispose();
			rooms.Remove(Player);
			Flush();
			Console.Error.WriteLine("GameServer: battle " + Uid + " on map " + Map.id + " ended, " + (leftWin ? "won" : "lost") + " in wave " + (Wave + 1));
			M2C_BattleEnd e = OnEnd(this, leftWin);
			if (e != null) Reply(e);
		}

		void Send(BAction a) { actions.Add(a); }

		void Flush()
		{
			if (actions.Count == 0) return;
			var p = new M2C_BattleAction { sUID = Uid, BActionS = actions.ToArray() };
			actions.Clear();
			Reply(p);
			ToGuests(p);
		}

		/// <summary>Sends to the battle's session; a lost connection leaves the battle waiting for a reload.</summary>
		public void Reply(ProtocolBase p)
		{
			try
			{
				if (Session != null) Session.Send(p);
			}
			catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
			{
				Session = null;
			}
		}

		/// <summary>Sends to each guest; a lost guest is dropped.</summary>
		public void ToGuests(ProtocolBase p)
		{
			foreach (Session g in Guests.ToList())
				try { g.Send(p); } catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException) { Guests.Remove(g); }
		}

		/// <summary>
		/// The end of a map battle: on a win the map's money and exp (MapWaveData), exp for each hero,
		/// the monsters' drops, the cleared map (M2C_UpdateMap) and the player's resources.
		/// </summary>
		public static M2C_BattleEnd MapRewards(BattleRoom r, bool leftWin)
		{
			Player p = r.Player;
			var e = new M2C_BattleEnd { isLeftWin = leftWin, BattleHeroUIDS = r.Left.Values.Select(h => h.m_DBHeroData.lUniqueID).ToArray() };
			if (!leftWin) return e;
			MapWaveData wd = r.Map.aMapWaveData[r.Difficulty];
			e.iMoney = wd.m_Money;
			e.iExp = wd.m_Exp;
			e.cRank = (byte)Math.Max(1, 3 - r.Left.Values.Count(h => h.m_iHP <= 0));
			p.Money += e.iMoney;
			p.Exp += e.iExp;
			if (_EXPDATA_.g_PlayerExp != null) p.Level = Math.Max(p.Level, _EXPDATA_.g_PlayerExp.FindLevel(p.Exp));
			foreach (BattleHero h in r.Left.Values)
			{
				DB_HERO_DATA hero = p.Heros.FirstOrDefault(x => x.lUniqueID == h.m_DBHeroData.lUniqueID);
				if (hero == null) continue;
				hero.exp += e.iExp;
				if (_EXPDATA_.g_HeroExp != null) hero.level = Math.Max(hero.level, _EXPDATA_.g_HeroExp.FindLevel(hero.exp));
			}
			e.updateHeros = p.Heros.Where(x => e.BattleHeroUIDS.Contains(x.lUniqueID)).ToArray();
			var items = new List<DB_ITEM_DATA>();
			foreach (BattleHero m in r.Killed)
			{
				MonsterData md = m.m_XmlMonsterData.aMonsterData[r.Difficulty];
				for (int i = 0; i < md.m_DropItems.Length; i++)
					if (Utility.GetRandomInt(1, 100) <= md.m_DropProbs.ElementAtOrDefault(i))
						items.Add(p.AddItem(md.m_DropItems[i], 1));
			}
			e.saveItems = items.Distinct().ToArray();
			e.GetAward = new BattleResultGet { nAddExp = e.iExp, nAddMoney = e.iMoney, ItemDatas = e.saveItems };
			DB_MAP_DATA map = p.Maps.FirstOrDefault(x => x.uMapXID == r.Map.id && x.cMapDifficulty == r.Difficulty);
			if (map == null)
				p.Maps.Add(map = new DB_MAP_DATA { lUID = Store.NewUid(), lPlayerID = p.Id, uMapXID = r.Map.id, cMapDifficulty = r.Difficulty });
			map.lClearTime = DateTime.Now;
			map.cRank = Math.Max(map.cRank, e.cRank);
			r.Reply(p.Resources());
			r.Reply(new M2C_UpdateMap { map = map });
			return e;
		}
	}

	/// <summary>The game tables the battle reads, loaded once from the client's Resources/setting.</summary>
	public static class BattleTables
	{
		static bool loaded;

		public static void Load()
		{
			if (loaded) return;
			loaded = true;
			string dir = Path.GetDirectoryName(Server.SettingFile("connection.xml"));
			_GAMEDATA_.LoadDataFromXML1(name => name != "connection" && File.Exists(Path.Combine(dir, name + ".xml"))
				? new XmlTextReader(Path.Combine(dir, name + ".xml")) : null);
		}
	}
}
