using System.Collections;
using TELRELIN.Battle;
using TELRELIN.GameData;
using UnityEngine;

/// <summary>
/// 主角技能特寫: the card of the player's own hero using its hero skill. It slides in from the left
/// like BattleOtherPlayerSkillCutIn, with the hero's name and the skill's name, then fades out.
/// </summary>
public class BattleHeroCutIn : MonoBehaviour
{
    public UISprite m_HeroPic;
    public UILabel m_HeroName;
    public UILabel m_SkillName;

    public static BattleHeroCutIn Create(Transform tParent)
    {
        BattleHeroCutIn cutin = GData.dataLoadManager.LoadUI<BattleHeroCutIn>("THSGUIEx/BattleWnd/BattleHeroCutIn", true);
        cutin.transform.parent = tParent;
        // Starts off the left edge, above the other players' cards.
        cutin.transform.localPosition = new Vector3(-820.0f, 160.0f, -500.0f);
        return cutin;
    }

    public void SetCutIn(BattleHero bHero)
    {
        m_HeroPic.atlas = GData.dataLoadManager.LoadHeroAtlas("Data/ICON/merc1/merc1", gameObject);
        m_HeroPic.spriteName = bHero.m_XmlHeroData.id.ToString();
        m_HeroName.text = bHero.m_XmlHeroData.pName;
        _SKILLDATA_ skill = _GAMEDATA_<uint, _SKILLDATA_>.GetData(bHero.m_HeroSkill.uSkillXID);
        m_SkillName.text = skill != null ? skill.pName : string.Empty;

        StartCoroutine(CountTime());
    }

    private IEnumerator CountTime()
    {
        while (gameObject.transform.localPosition.x < -435.0f)
        {
            gameObject.transform.localPosition += new Vector3(35.0f, 0.0f, 0.0f);
            yield return new WaitForSeconds(0.05f);
        }

        gameObject.transform.localPosition -= new Vector3(35.0f, 0.0f, 0.0f);
        // The own hero's card stays a little longer than the other players' cards.
        yield return new WaitForSeconds(0.5f);

        UIPanel panel = gameObject.GetComponent<UIPanel>();
        while (panel.alpha > 0.0f)
        {
            panel.alpha -= 0.1f;
            yield return new WaitForSeconds(0.05f);
        }

        Destroy(gameObject);
    }
}
