/*
 * Shows a card with another player's name and hero portrait. The card slides in from the left,
 * fades out and destroys itself. Create loads and places it, and SetCutIn fills it and starts
 * CountTime.
 */
using System.Collections;
using TELRELIN.Battle;
using TELRELIN.GameData;
using UnityEngine;

/// <summary>
/// 其它玩家资质卡片
/// </summary>
public class BattleOtherPlayerAddCutIn : MonoBehaviour
{
    public UILabel m_OwnerName;
    public UISprite m_HeroPic;

    public static BattleOtherPlayerAddCutIn Create(Transform tParent)
    {
        BattleOtherPlayerAddCutIn cutin = GData.dataLoadManager.LoadUI<BattleOtherPlayerAddCutIn>("THSGUIEx/BattleWnd/BattleOtherPlayerAddCutIn", true);
        cutin.transform.parent = tParent;
        // CountTime slides the card right from this x of -820.
        cutin.transform.localPosition = new Vector3(-820.0f, 240.0f, -500.0f);
        return cutin;
    }

    public void SetCutIn(BattleHero bHero)
    {
        m_OwnerName.text = bHero.m_PlayerName;

        m_HeroPic.atlas = GData.dataLoadManager.LoadHeroAtlas("Data/ICON/merc1/merc1", gameObject);
        m_HeroPic.spriteName = bHero.m_XmlHeroData.id.ToString();

        StartCoroutine(CountTime());
    }

    private IEnumerator CountTime()
    {
        // Moves 35 units every 0.05 s. From -820 it reaches -435 after 11 steps, about 0.55 s,
        // then steps back to -470.
        while (gameObject.transform.localPosition.x < -435.0f)
        {
            gameObject.transform.localPosition += new Vector3(35.0f, 0.0f, 0.0f);
            yield return new WaitForSeconds(0.05f);
        }

        gameObject.transform.localPosition -= new Vector3(35.0f, 0.0f, 0.0f);
        yield return new WaitForSeconds(0.05f);

        UIPanel panel = gameObject.GetComponent<UIPanel>();
        // Lowers alpha by 0.1 every 0.05 s, about ten steps, then waits 1.5 s before destroying
        // the card.
        while (panel.alpha > 0.0f)
        {
            panel.alpha -= 0.1f;
            yield return new WaitForSeconds(0.05f);
        }

        yield return new WaitForSeconds(1.5f);

        Destroy(gameObject);
    }
}
