/*
 * Fills one leaderboard row from a world boss record: the rank with a trailing dot (3 becomes
 * "3."), the leader hero's icon, the player name and the score.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

public class WorldBossRank : MonoBehaviour 
{
    public UILabel m_RankLabel;
    public MapShowObj m_HeroObj;
    public UILabel m_PlayerName;
    public UILabel m_AtkNum;

    public void SetData(DB_WORLDBOSS_DATA worldData, int rank)
    {
        // A null record or an unknown leader hero leaves the row unfilled.
        if (worldData == null)
            return;
        _HERODATA_ heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(worldData.Leader);
        if (heroData == null)
            return;

        m_RankLabel.text = rank.ToString() + ".";
        m_HeroObj.SetMapShowObj(heroData);
        m_PlayerName.text = worldData.Name;
        m_AtkNum.text = worldData.Score.ToString();
    }
}
