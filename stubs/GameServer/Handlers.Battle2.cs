// Stand-in for the game's map server: the activity stages (ActivityMapWnd, HeroActivity). The
// activities that run are the client's own activity areas (maparea.xml rows of the activity line
// that are open): each is opened by an OPEN_MAPAREA activity for this week, and a solo area also has
// its LIMITED_POINT activity, which the solo list asks for. They go out with the login pushes.
using System;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServer
{
	public static partial class Handlers
	{
		static void RegisterBattle2()
		{
			Action<Session, ProtocolBase> selfData = Table[new C2M_RequestSelfData().ID];
			Table[new C2M_RequestSelfData().ID] = (s, p) => { selfData(s, p); s.Send(new M2C_GetActivity { now = DateTime.Now.Ticks, activityData = Activities() }); };
		}

		/// <summary>The activities running now: one a week long from the start of today, for each open activity area.</summary>
		public static DB_ACTIVITY_DATA[] Activities()
		{
			BattleTables.Load();
			var list = new List<DB_ACTIVITY_DATA>();
			foreach (_MAPAREADATA_ a in _GAMEDATA_<uint, _MAPAREADATA_>.GetDataList().Where(x => x.type == _MAPAREADATA_.Type.Activity && x.cOpen > 0))
			{
				list.Add(Activity((int)_ACTIVITYDATA_.Type.OPEN_MAPAREA, a.id));
				if (a.number == _MAPAREADATA_.Number.BATTLE)
					list.Add(Activity(DB_ACTIVITY_DATA.LIMITED_POINT, a.id));
			}
			return list.ToArray();
		}

		static DB_ACTIVITY_DATA Activity(int type, uint area)
		{
			// time_start..time_end in day*100+hour: the whole week
			return new DB_ACTIVITY_DATA { id = (uint)(type * 100000 + area), type = (byte)type, target = area,
				date_start = DateTime.Today, date_end = DateTime.Today.AddDays(7), time_start = 0, time_end = 700 };
		}
	}
}
