/*
 * Fills one hero slot in a team row. With a hero and its equipped item, the slot shows the level,
 * rank stars, name and a hero model; otherwise it resets to an empty slot. The slot owns the model
 * object and destroys it on every refresh, so at most one model stays attached.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN;
using TELRELIN.GameData;

public class MapTeamListHero : MonoBehaviour {
    public UISprite m_BGSprite;
    public UILabel m_LVLabel;
    public UISprite[] m_StarSprites;
    public UILabel nameLabel;

    [HideInInspector]
    public HeroEquipAttach m_HeroEquipAttachObj;

    /// <summary>
    /// Resets the slot to its empty look and removes any model left over from an earlier hero.
    /// </summary>
    void Init() {
        m_BGSprite.spriteName = "035";
        m_LVLabel.text = string.Empty;
        foreach (UISprite tmpSprite in m_StarSprites) {
            tmpSprite.gameObject.SetActive(false);
        }
        nameLabel.text = string.Empty;
        if (m_HeroEquipAttachObj != null) {
            DestroyImmediate(m_HeroEquipAttachObj.gameObject);
        }
    }

    public void SetData(DB_HERO_DATA aData) {
        // A hero with no equipped item is also shown as an empty slot.
        if (aData != null) {
            DB_EQUIP_DATA aDBEquipData = GData.PlayerParams.GetHeroSetEquip(aData);
            if (aDBEquipData != null) {
                m_BGSprite.spriteName = "034";
                m_LVLabel.text ="LV." +	aData.level;
                // Lights the first rank stars: rank 3 with five sprites turns on sprites 0 to 2.
                for (int i = 0; i < m_StarSprites.Length; i++) {
                    m_StarSprites[i].gameObject.SetActive(i < aData.rank);
                }
                nameLabel.text = aData.HeroData.pName;

                if (m_HeroEquipAttachObj != null) {
                    DestroyImmediate(m_HeroEquipAttachObj.gameObject);
                }
                m_HeroEquipAttachObj = HeroEquipAttach.CreateSD();
                m_HeroEquipAttachObj.AddHeroSDObj(aData.HeroData.id, aDBEquipData.EquipData.id, aDBEquipData.cElement, (int)aDBEquipData.lUniqueID);
                m_HeroEquipAttachObj.SetStay();
                // Copies the slot's layer and makes the slot the parent, so the model renders on
                // the same layer and moves with the slot.
                m_HeroEquipAttachObj.gameObject.layer = gameObject.layer;
                m_HeroEquipAttachObj.transform.parent = transform;
                m_HeroEquipAttachObj.transform.localPosition = new Vector3(0, -56, -6);
                // Scales the model to 90 percent of the hero's own scale, so a scale of 1.2
                // becomes 1.08.
                m_HeroEquipAttachObj.transform.localScale = new Vector3(aData.HeroData.fScale * .9f, aData.HeroData.fScale * .9f, 0f);
            } else {
                Init();
            }

        } else {
            Init();
        }
    }
}
