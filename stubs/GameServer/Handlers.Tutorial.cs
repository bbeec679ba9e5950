// Stand-in for the game's account and map servers: the tutorial's requests (its flags, the town's
// and the GYM's level-ups it teaches).
using System;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServer
{
	public static partial class Handlers
	{
		static void RegisterTutorial()
		{
			On<C2M_SendTutorFlag>(SendTutorFlag);
			On<C2M_TutorialSaveBuildData>(TutorialSaveBuildData);
			On<C2M_TutorialLvUpHero>(TutorialLvUpHero);
		}

		/// <summary>The flags of the finished (or skipped) tutorial steps join the player's.</summary>
		static void SendTutorFlag(Session s, C2M_SendTutorFlag p)
		{
			s.Player.TutorFlag |= p.uAddTutorFlag;
			s.Send(new M2C_SendTutorFlag { uTutorFlag = s.Player.TutorFlag });
		}

		/// <summary>The town level-up the tutorial teaches: the castle (build 0, made at level 1 if the player
		/// has none) goes up a level, done at once, and the step's flag is saved.</summary>
		static void TutorialSaveBuildData(Session s, C2M_TutorialSaveBuildData p)
		{
			Player pl = s.Player;
			DB_BUILD_DATA castle = pl.Builds.Find(x => x.uBuildID == (uint)_BUILD_DATA_.BuildType.CASTLE);
			if (castle == null)
				pl.Builds.Add(castle = new DB_BUILD_DATA { lBID = Store.NewUid(), lAID = pl.Id });
			castle.cLevel++;
			castle.lGetTime = DateTime.Now.Ticks;
			pl.TutorFlag |= (long)C2M_SendTutorFlag.TUTOR_FLAG.TEACH_TOWN_LVUP;
			s.Send(new M2C_TutorialSaveBuildData { dbBuildData = castle, lTFlag = pl.TutorFlag });
		}

		/// <summary>The hero level-up the tutorial teaches in the GYM: the first hero not training gets the exp
		/// of its next level (up to its level cap), and the step's flag is saved.</summary>
		static void TutorialLvUpHero(Session s, C2M_TutorialLvUpHero p)
		{
			Player pl = s.Player;
			DB_HERO_DATA h = pl.Heros.Find(x => (x.flag & GymFlag) == 0);
			if (h == null)
			{
				Note(s, NoteGone);
				return;
			}
			Need("exp");
			long old = Math.Max(h.exp, _EXPDATA_.g_HeroExp.GetExp(h.level));
			h.exp = Math.Max(old, _EXPDATA_.g_HeroExp.GetExp(Math.Min(h.level + 1, h.GetLevelLimit())));
			h.level = Math.Min(_EXPDATA_.g_HeroExp.FindLevel(h.exp), (byte)h.GetLevelLimit());
			pl.TutorFlag |= (long)C2M_SendTutorFlag.TUTOR_FLAG.TEACH_HERO_LVUP;
			s.Send(new M2C_TutorialLvUpHero { lTFlag = pl.TutorFlag, lOldExp = old, HeroData = h });
		}
	}
}
