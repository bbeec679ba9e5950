/*
 * Shows a hero's model on a panel, with its level, gained experience and an animated experience
 * bar. The SetData overload that takes lAddExp also shows the level-cap marker. Unless the
 * experience has passed the cap threshold, it starts RunHeroExp, which fills the bar one point per
 * frame and starts ShowLVUP at each level threshold crossed. The other overload only hides the
 * extra objects and shows the model in its hurt pose. Both overloads destroy the previous
 * HeroEquipAttach before creating a new one.
 */
using UnityEngine;
using System.Collections;
using TELRELIN.GameData;

public class HeroInfoExp : MonoBehaviour {
    /// <summary>
    /// 角色图片
    /// </summary>
    public UISprite m_HeroPic;

    public UISprite m_ExpAdd;

    public UISprite m_ExpOld;

    public UILabel m_Level;

    public UILabel m_HeroName;

    public UISprite m_LevelUp;

    public UISprite m_LevelMax;

    [HideInInspector]
    public HeroEquipAttach m_HeroEquipAttachObj;

    [HideInInspector]
    public GameObject m_SmallHeroObj;

    public GameObject[] m_HideObjs = new GameObject[5];

    void Start()
    {
        // The level-up sprite stays hidden until ShowLVUP shows it.
        if (m_LevelUp != null)
        {
            m_LevelUp.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        
    }

    public void SetData(TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA hero, long lAddExp)
    {
        TELRELIN.GameData._HERODATA_ HeroConfig = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(hero.heroID);
        if (HeroConfig == null)
        {
            return;
        }

        m_HeroPic.gameObject.SetActive(false);

        if (m_HeroEquipAttachObj != null)
        {
            // DestroyImmediate removes the old model before the new one is created in the same
            // frame.
            DestroyImmediate(m_HeroEquipAttachObj.gameObject);
        }
        m_HeroEquipAttachObj = HeroEquipAttach.CreateSD();
        TELRELIN.Network.Protocols.GameClient.GameServer.DB_EQUIP_DATA pDB_EQUIP_DATA = GData.PlayerParams.GetHeroSetEquip(hero);
        m_HeroEquipAttachObj.AddHeroSDObj(hero.heroID, pDB_EQUIP_DATA.uEquipID, pDB_EQUIP_DATA.cElement, pDB_EQUIP_DATA.lUniqueID);
        m_HeroEquipAttachObj.SetAtk(1, false);
        // The new model is placed under this panel at offset (0,-75,-10).
        GameMainObject.InitTransform(this.gameObject.transform, m_HeroEquipAttachObj.transform, new Vector3(0, -75, -10));

        m_Level.text = "LV." + hero.level;

        m_HeroName.color = Color.green;
        m_HeroName.text = "+" + lAddExp;
        // Bar fills are mapped to 0.3 + 0.7 × rate; for example, a rate of 0.5 gives 0.65 and a
        // rate of 0 gives 0.3.
        m_ExpAdd.fillAmount = 0.3f + 0.7f * _EXPDATA_.g_HeroExp.GetExpRate(hero.level, hero.exp);
        int iMaxLv = 0;
        // Ranks 1 to 6 set the cap to 10 × rank; any other rank leaves it at 0.
        switch (hero.rank)
        {
            case 1:
                iMaxLv = 10;
                break;
            case 2:
                iMaxLv = 20;
                break;
            case 3:
                iMaxLv = 30;
                break;
            case 4:
                iMaxLv = 40;
                break;
            case 5:
                iMaxLv = 50;
                break;
            case 6:
                iMaxLv = 60;
                break;
        }
        // Each nExceed adds 5 levels; for example, rank 3 with nExceed 2 gives 30 + 10 = 40.
        int iENableLV = iMaxLv + 5 * hero.nExceed;
        // At the table's maximum level, the marker shows only once exp reaches GetMaxExp. At or
        // above the rank cap, it shows once exp reaches the experience for level cap+1. In both
        // cases, a failed check leaves the marker as it was; only the last branch hides it.
        if (hero.level >= _EXPDATA_.g_HeroExp.GetMaxLevel())
        {
            if (hero.exp >= _EXPDATA_.g_HeroExp.GetMaxExp())
            {
                m_LevelMax.gameObject.SetActive(true);
            }
        }
        else if (hero.level >= iENableLV)
        {
            if (hero.exp >= _EXPDATA_.g_HeroExp.GetExp(1 + iENableLV))
            {
                m_LevelMax.gameObject.SetActive(true);
            }
        }
        else
        {
            m_LevelMax.gameObject.SetActive(false);
        }

        // If exp has reached the next level past the cap, the old bar jumps to its final fill.
        // Otherwise it starts from the experience before the gain and is animated.
        if (hero.exp >= _EXPDATA_.g_HeroExp.GetExp(1 + iENableLV))
        {
            m_ExpOld.fillAmount = 0.3f + 0.7f * _EXPDATA_.g_HeroExp.GetExpRate(hero.level, hero.exp);
        }
        else
        {
            m_ExpOld.fillAmount = 0.3f + 0.7f * _EXPDATA_.g_HeroExp.GetExpRate(hero.level, hero.exp - lAddExp);
            StartCoroutine(RunHeroExp(hero, lAddExp));
        }
    }

    public void SetData(TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA hero)
    {
        TELRELIN.GameData._HERODATA_ HeroConfig = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(hero.heroID);
        if (HeroConfig == null)
        {
            return;
        }

        m_HeroPic.gameObject.SetActive(false);
        // Every entry of m_HideObjs must be assigned; a null entry throws here.
        foreach (GameObject pObj in m_HideObjs)
        {
            pObj.SetActive(false);
        }

        if (m_HeroEquipAttachObj != null)
        {
            DestroyImmediate(m_HeroEquipAttachObj.gameObject);
        }
        m_HeroEquipAttachObj = HeroEquipAttach.CreateSD();
        TELRELIN.Network.Protocols.GameClient.GameServer.DB_EQUIP_DATA pDB_EQUIP_DATA = GData.PlayerParams.GetHeroSetEquip(hero);
        m_HeroEquipAttachObj.AddHeroSDObj(hero.heroID, pDB_EQUIP_DATA.uEquipID, pDB_EQUIP_DATA.cElement, pDB_EQUIP_DATA.lUniqueID);
        m_HeroEquipAttachObj.SetHurt(false);
        GameMainObject.InitTransform(this.gameObject.transform, m_HeroEquipAttachObj.transform, new Vector3(0, -75, -10));
    }

    IEnumerator RunHeroExp(TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA hero, long iExp)
    {
        // The counter starts at the experience before the gain and rises by one per frame, so a
        // gain of 120 takes 120 frames.
        long iChangeExp = hero.exp - iExp;
        byte beforeLV = _EXPDATA_.g_HeroExp.FindLevel(iChangeExp);
        while (hero.exp > iChangeExp)
        {
            iChangeExp++;
            byte cOldLV = _EXPDATA_.g_HeroExp.FindLevel(iChangeExp);
            // The level is worked out again from the counter on each step, so the bar refills
            // correctly after each level boundary.
            m_ExpOld.fillAmount = 0.3f + 0.7f * _EXPDATA_.g_HeroExp.GetExpRate(cOldLV, iChangeExp);
            yield return new WaitForEndOfFrame();
            // The check runs after the yield. Crossing the experience for level beforeLV+1
            // advances beforeLV and starts ShowLVUP as a separate coroutine.
            if (iChangeExp >= TELRELIN.GameData._EXPDATA_.g_HeroExp.GetExp(beforeLV + 1))
            {
                beforeLV++;
                StartCoroutine(ShowLVUP());
            }
        }
    }

    /// <summary>
    /// Plays a sound, pops the sprite at 1.2 scale for 0.1 s and then 1 for 0.1 s. It then lowers
    /// alpha by 0.1 and raises the sprite 9 units every 0.03 s, about ten steps or 90 units, before
    /// hiding it.
    /// </summary>
    IEnumerator ShowLVUP()
    {
        GData.PlayAudioClip("05a", null);
        m_LevelUp.alpha = 1;
        m_LevelUp.transform.localPosition = new Vector3(35, -85, -5);
        m_LevelUp.gameObject.SetActive(true);
        m_LevelUp.transform.localScale = new Vector3(1.2f, 1.2f, 1);
        yield return new WaitForSeconds(0.1f);
        m_LevelUp.transform.localScale = new Vector3(1, 1, 1);
        yield return new WaitForSeconds(0.1f);
        while (m_LevelUp.alpha > 0)
        {
            m_LevelUp.alpha -= 0.1f;
            m_LevelUp.transform.localPosition += new Vector3(0, 9, 0);
            yield return new WaitForSeconds(0.03f);
        }
        m_LevelUp.gameObject.SetActive(false);
        yield return null;
    }
}
