/*
 * Shows another player's hero portrait card at y 80, sliding in from the left, fading out and then
 * destroying itself. After Create, SetCutIn fills the portrait and starts the animation.
 */
using System.Collections;
using TELRELIN.Battle;
using TELRELIN.GameData;
using UnityEngine;


/// <summary>
/// 其它玩家技能卡片
/// </summary>
public class BattleOtherPlayerSkillCutIn : MonoBehaviour
{
    public UISprite m_HeroPic;

    public static BattleOtherPlayerSkillCutIn Create(Transform tParent)
    {
        BattleOtherPlayerSkillCutIn cutin = GData.dataLoadManager.LoadUI<BattleOtherPlayerSkillCutIn>("THSGUIEx/BattleWnd/BattleOtherPlayerSkillCutIn", true);
        cutin.transform.parent = tParent;
        cutin.transform.localPosition = new Vector3(-820.0f, 80.0f, -500.0f);
        return cutin;
    }

    public void SetCutIn(BattleHero bHero)
    {
        m_HeroPic.atlas = GData.dataLoadManager.LoadHeroAtlas("Data/ICON/merc1/merc1", gameObject);
        m_HeroPic.spriteName = bHero.m_XmlHeroData.id.ToString();

        StartCoroutine(CountTime());
    }

    private IEnumerator CountTime()
    {
        // Same timing as the name card: 11 steps of 35 units from -820 to -435, one step back to
        // -470, then alpha falls by 0.1 every 0.05 s.
        while (gameObject.transform.localPosition.x < -435.0f)
        {
            gameObject.transform.localPosition += new Vector3(35.0f, 0.0f, 0.0f);
            yield return new WaitForSeconds(0.05f);
        }

        gameObject.transform.localPosition -= new Vector3(35.0f, 0.0f, 0.0f);
        yield return new WaitForSeconds(0.05f);

        UIPanel panel = gameObject.GetComponent<UIPanel>();
        while (panel.alpha > 0.0f)
        {
            panel.alpha -= 0.1f;
            yield return new WaitForSeconds(0.05f);
        }

        // Waits only one physics step after fading before the card is destroyed.
        yield return new WaitForFixedUpdate();

        Destroy(gameObject);
    }
}
