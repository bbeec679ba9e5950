using System;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Battle
{
    /// <summary>
    /// The client's side of one battle: both sides' heroes as the server sends them, the battle's
    /// state and type, and the clock BattleWnd steps it by (ticks).
    /// </summary>
    public class BattleCalcClient : BattleCalcBase
    {
        public string m_sUID;
        public byte m_MapDifficulty;
        public C2M_CreateBattle.BattleType m_BattleType;
        public BattleState m_BattleState;
        /// <summary>
        /// Heroes by hero id; fields, so BattleWnd can pass them by ref.
        /// </summary>
        public Dictionary<long, BattleHero> m_LeftHeros = new Dictionary<long, BattleHero>();
        public Dictionary<long, BattleHero> m_RightHeros = new Dictionary<long, BattleHero>();
        /// <summary>
        /// Nothing is stepped before m_lWaitTime; m_lLastTime is where the next step counts from.
        /// </summary>
        public long m_lWaitTime;
        public long m_lLastTime;

        public BattleCalcClient(string sBattleUID, byte cMapDifficulty, byte cBattleType)
        {
            m_sUID = sBattleUID;
            m_MapDifficulty = cMapDifficulty;
            m_BattleType = (C2M_CreateBattle.BattleType)cBattleType;
        }

        /// <summary>
        /// Holds the battle for lWaitTime ticks from lNowTime; the first step after counts from the
        /// end of the wait.
        /// </summary>
        public void SetWaitTime(long lNowTime, long lWaitTime)
        {
            m_lWaitTime = lNowTime + lWaitTime;
            m_lLastTime = m_lWaitTime;
        }

        /// <summary>
        /// Takes in the heroes the server sent: a hero already known is brought up to date, a new
        /// one is built from its hero and equipment records (or its monster row) and added to its
        /// side.
        /// </summary>
        public void SetBattleHero(BattleSendHero[] aBSHero)
        {
            foreach (BattleSendHero aSendHero in aBSHero)
            {
                Dictionary<long, BattleHero> side = aSendHero.bLeft ? m_LeftHeros : m_RightHeros;
                BattleHero aBattleHero;
                if (!side.TryGetValue(aSendHero.lHeroID, out aBattleHero))
                {
                    if (aSendHero.uMonsterXID != 0)
                    {
                        aBattleHero = new BattleHero(_GAMEDATA_<uint, _MONSTERDATA_>.GetData(aSendHero.uMonsterXID), m_MapDifficulty, aSendHero.bLeft, aSendHero.bIsBoss);
                        aBattleHero.SetBattleMonster();
                    }
                    else
                    {
                        aBattleHero = new BattleHero(aSendHero.aDBHero, aSendHero.aDBEquip, aSendHero.lPlayerName, aSendHero.bLeft);
                        aBattleHero.SetBattleHero();
                    }
                    side.Add(aSendHero.lHeroID, aBattleHero);
                }
                aBattleHero.SetForClient(aSendHero.lHeroID, aSendHero.vPos, aSendHero.cHeroActType, aSendHero.lTargetHeroID,
                    aSendHero.vTarPos, aSendHero.iMaxHP, aSendHero.iHP, aSendHero.bDirectLeft, aSendHero.aBattleSendBuffs,
                    aSendHero.cBattleSendPassive);
            }
        }
    }
}
