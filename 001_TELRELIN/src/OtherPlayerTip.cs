/*
 * Fills a tip for another player's hero: an icon and a profession sprite found by hero id, plus an
 * HP bar.
 */
using UnityEngine;

public class OtherPlayerTip : MonoBehaviour
{
	public UISprite m_HeroIcon;

	public UISprite m_Profession;

	public UISprite m_Hp;

	public GameObject m_Mask;

	public void SetOtherPlayerTip(uint uHeroXID, float fHP)
	{
		TELRELIN.GameData._HERODATA_ data = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(uHeroXID);
		// An unknown hero id leaves the whole tip unchanged, HP included.
		if (data == null)
		{
			return;
		}
		m_HeroIcon.atlas = GData.dataLoadManager.LoadHeroAtlas("Data/ICON/merc1/merc1", base.gameObject);
		m_HeroIcon.spriteName = data.id.ToString();
		m_Profession.spriteName = data.eProfessionType.ToString();
		// fillAmount works on 0 to 1, so fHP is a fraction and not raw HP.
		m_Hp.fillAmount = fHP;
	}

	public void SetHp(float fHP)
	{
		m_Hp.fillAmount = fHP;
	}
}
