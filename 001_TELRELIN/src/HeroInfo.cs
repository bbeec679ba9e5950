/*
 * Fills one hero card from a DB_HERO_DATA record. It looks up the hero's static table entry, then
 * sets the rank stars, profession and face sprites, the name, the experience text and bar, a
 * feeling percentage capped at 100, and a current/maximum level label. SetData stores the record,
 * and ShowLeaderIcon compares its heroID with the player's chat picture id. ShowLeaderIcon can
 * also be called alone later to refresh that icon.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Network.Protocols.GameClient.GameServer;


public class HeroInfo : MonoBehaviour
{
    public GameObject[] m_RankStars = null;
    public UISprite m_HeroPic = null;
    public UISprite m_HeroJob = null;
    public UILabel m_Exp = null;
    public UILabel m_Level = null;
    public UILabel m_Feeling = null;
    public UILabel m_HeroName = null;
    public UISprite m_FeelBarL;
    public UISprite m_FeelBarLF;
    public UISprite m_Leader = null;

    private DB_HERO_DATA m_DBHero = new DB_HERO_DATA();

    public void SetData(DB_HERO_DATA hero)
    {
        // If the hero has no static entry, nothing on the card changes and m_DBHero keeps the
        // previous record.
        _HERODATA_ data = _GAMEDATA_<uint, _HERODATA_>.GetData(hero.heroID);

        if (data == null)
            return;

        // This must be stored before ShowLeaderIcon runs below, because that method reads m_DBHero
        // rather than its argument.
        m_DBHero = hero;
        //武将星级
        for (int i =0; i < m_RankStars.Length; i++)
        {
            m_RankStars[i].SetActive(false);
            // Star i is shown when rank > i, so rank 3 lights stars 0, 1 and 2.
            if (hero.rank > i)
                m_RankStars[i].SetActive(true);
        }
        //武将职业
        m_HeroJob.atlas = GData.dataLoadManager.LoadAtlas("Atlas/TmpAtlas", false);
        m_HeroJob.spriteName = ChangeProfessionTypeToSprite(data.eProfessionType);
        m_HeroJob.MakePixelPerfect();

        ShowLeaderIcon();

        m_HeroPic.atlas = GData.dataLoadManager.LoadHeroAtlas("Data/MERC/face/" + hero.heroID + "/face", gameObject);
        m_HeroPic.spriteName = "small-1";
        m_HeroName.text = data.pName;
        float ExpNum = 0f;
        // At level 80 the ratio and text use GetExp(80); every other level uses GetExp(level + 1).
        if (hero.level == 80)
        {
            ExpNum = (float)hero.exp / (float)_EXPDATA_.g_HeroExp.GetExp(80);
            m_Exp.text = (int)hero.exp + "/" + (int)_EXPDATA_.g_HeroExp.GetExp(80);
        }
        else
        {
            ExpNum = (float)hero.exp / (float)_EXPDATA_.g_HeroExp.GetExp(hero.level + 1);
            m_Exp.text = (int)hero.exp + "/" + (int)_EXPDATA_.g_HeroExp.GetExp(hero.level + 1);
        }

        // The ratio is scaled to 193 pixels with truncation, so a ratio of 0.5 gives 96.
        m_FeelBarLF.width = (int)(ExpNum * 193);
        // The inner bar tracks the outer width minus 18 until the outer width passes 69, then
        // stays at 51. For example, 60 gives 42 and 96 gives 51.
        m_FeelBarL.width = m_FeelBarLF.width > 69 ? 51 : m_FeelBarLF.width - 18;

        // The feeling is divided by Val1 of game value 51 and clamped to 1, so 30 of 60 shows
        // "50%" and anything at or above the value shows "100%".
        float FeelingValue = (float)hero.nFeeling / (float)_GAMEDATA_<uint, _GAMEVAL_>.GetData(51).Val1;
        if (FeelingValue > 1f)
            FeelingValue = 1f;
        m_Feeling.text = (int)(FeelingValue * 100) + "%";

        // Ranks 1 to 6 map to 10 times the rank, and any other rank leaves 0.
        int rankHeroLeave = 0;
        switch (hero.rank)
        {
            case 1:
                rankHeroLeave = 10;
                break;
            case 2:
                rankHeroLeave = 20;
                break;
            case 3:
                rankHeroLeave = 30;
                break;
            case 4:
                rankHeroLeave = 40;
                break;
            case 5:
                rankHeroLeave = 50;
                break;
            case 6:
                rankHeroLeave = 60;
                break;
        }
        // Each nExceed adds 5 to the cap, so rank 3 with nExceed 2 shows "level/40".
        m_Level.text = hero.level + "/" + (rankHeroLeave + 5 * hero.nExceed);
    }

    /// <summary>
    /// Maps each of the six profession types to a sprite in Atlas/TmpAtlas; any unlisted type
    /// returns an empty sprite name.
    /// </summary>
    string ChangeProfessionTypeToSprite(_HERODATA_.ProfessionType type)
    {
        switch (type)
        {
            case _HERODATA_.ProfessionType.SHOOTER:
                return "tmp3";
            case _HERODATA_.ProfessionType.SPELL:
                return "tmp2";
            case _HERODATA_.ProfessionType.WARADC:
                return "tmp6";
            case _HERODATA_.ProfessionType.WARATK:
                return "tmp5";
            case _HERODATA_.ProfessionType.WARDEF:
                return "tmp4";
            case _HERODATA_.ProfessionType.WARMAIN:
                return "tmp1";
        }

        return string.Empty;
    }

    public void ShowLeaderIcon()
    {
        // Cards whose prefab has no leader sprite skip the check entirely.
        if (null == m_Leader)
            return;

        if (GData.PlayerParams.m_ChatPicXid == m_DBHero.heroID)
        {
            m_Leader.gameObject.SetActive(true);
        }
        else
        {
            m_Leader.gameObject.SetActive(false);
        }
    }
}
