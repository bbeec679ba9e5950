/*
 * Summon-result card that shows a hero's model with rank-coloured effects, and can turn into an
 * item card. SetData must run first, because it stores m_DBHero and picks the effect names that
 * ShowCard and ChangeHeroToItem use. ShowCard is a timed reveal: light effect, card fade-in, fire
 * effect, and on a repeat the get-stone animation with a stone card cloned from MakeHeroWnd's
 * template. ShowCardResult, ShowNewIcon, ShowGetStoneText and ShowHeroIcon each force a final
 * state, clearing the reveal effects through CleanAllEffectsAndShowRanks.
 */
using System;
using System.Collections;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Network.Protocols.GameClient.GameServer.Common;
using System.Timers;
using TELRELIN.GameData;
using UnityEngine;
using System.Collections.Generic;
public class HeroCard : BaseWnd
{
    public UISprite[] m_RankStar;
    public GameObject m_SpriteObject;
    public UISprite m_CardSprite;
    public UISprite m_ItemIcon;
    public UISprite m_ItemFrame;
    public UILabel m_ItemName;
    [HideInInspector]
    public DB_HERO_DATA m_DBHero;
    [NonSerialized]
    GameObject m_EffectRank;
    public int m_Index;
    public UILabel m_GetLabel;
    public UILabel m_StoneLabel;

    public UISprite m_NewSprite;
    public UILabel m_GetStoneLabel;
    public GameObject m_HeroIconObject;
    public UISprite m_HeroIconSprite;
    [HideInInspector]
    public HeroEquipAttach m_HeroSD;
    private GameObject LightEffectObject;
    private GameObject FireEffectObject;
    [HideInInspector]
    public event Action<HeroCard> OnClick;
    string stLightEffectName = String.Empty;
    string stFireEffectName = String.Empty;
    string stFrameEffectName = String.Empty;

    /// <summary>
    /// Makes sure the get-stone animation starts only once per ShowCard, even though the wait
    /// predicate runs every frame.
    /// </summary>
    private bool isShowGetStoneDone = false;
    private HeroCard stoneCard = null;

    /// <summary>
    /// Picks which equipment the model wears. The hero's set equipment is used if it and its table
    /// entry exist. Otherwise the hero's initial equipment is used, and 3 if the hero has no table
    /// entry. Element and unique ID are copied only from real set equipment and stay 0 on the
    /// fallback paths.
    /// </summary>
    public void SetData(DB_HERO_DATA dbHero, int index)
    {
        uint xidEquip = 0;
        m_Index = index;
        byte uElement = 0;
        long uniqueID = 0;
        DB_EQUIP_DATA xdbEquip = GData.PlayerParams.GetHeroSetEquip(dbHero);
        if (xdbEquip == null)
        {
            _HERODATA_ heroData = _HERODATA_.GetData(dbHero.heroID);
            if (heroData == null)
            {
                xidEquip = 3;
            }
            else
            {
                xidEquip = heroData.uInitEquip;
            }
        }
        else
        {
            _EQUIPDATA_ equipData = _EQUIPDATA_.GetData(xdbEquip.uEquipID);
            if (equipData == null)
            {
                _HERODATA_ heroData = _HERODATA_.GetData(dbHero.heroID);
                if (heroData == null)
                {
                    xidEquip = 3;
                }
                else
                {
                    xidEquip = heroData.uInitEquip;
                }
            }
            else
            {
                xidEquip = equipData.id;
                uElement = xdbEquip.cElement;
                uniqueID = xdbEquip.lUniqueID;
            }
        }
        m_DBHero = dbHero;
        // A new model is created on every call and placed under m_SpriteObject in the Main layer,
        // so SetData is meant to run once per card.
        m_HeroSD = HeroEquipAttach.CreateSD();
        m_HeroSD.AddHeroSDObj(dbHero.heroID, xidEquip, uElement, uniqueID);
        m_HeroSD.SetStay();
        NGUITools.SetLayer(m_HeroSD.gameObject, LayerMask.NameToLayer("Main"));
        GameMainObject.InitTransform(m_SpriteObject.transform, m_HeroSD.transform, UnityEngine.Vector3.zero);

        // Ranks 1 and 2 share effects and set no frame effect name. A rank outside 1 to 6 leaves
        // all three names unchanged.
        switch (m_DBHero.rank)
        {
            case 1:
            case 2:
                stLightEffectName = "sys_swirl";
                stFireEffectName = "sys_card1";
                break;
            case 3:
                stLightEffectName = "sys_swirl_b";
                stFireEffectName = "sys_card1";
                stFrameEffectName = "sys_light3b";
                break;
            case 4:
                stLightEffectName = "sys_swirl_g";
                stFireEffectName = "sys_card1a-1";
                stFrameEffectName = "sys_light3g";
                break;
            case 5:
                stLightEffectName = "sys_swirl_r";
                stFireEffectName = "sys_card1b-1";
                stFrameEffectName = "sys_light3r";
                break;
            case 6:
                stLightEffectName = "sys_swirl_y";
                stFireEffectName = "sys_card1b-1";
                stFrameEffectName = "sys_light3y";
                break;
            default:
                break;
        }

        m_EffectRank = GData.CreateEffectObject("Data/par/Sys_effect/" + stFrameEffectName, this.transform, 0.0f, new Vector3(0, 0, -5));

        UIEventListener.Get(this.gameObject).onClick = (o) =>
            {
                if (OnClick != null)
                {
                    OnClick(this);
                }
            };
    }

    /// <summary>
    /// Turns the card into the item matching the hero's rank: ranks 1 to 5 map to items 101 to 105,
    /// and rank 6 also uses 105. For example, rank 4 shows item 104. The hero model holder is
    /// destroyed, the stars are hidden, and the icon, frame and name are shown.
    /// </summary>
    public void ChangeHeroToItem()
    {
        if (m_DBHero == null)
        {
            return;
        }

        // The rank effect is hidden first and shown again only if the item path completes. An
        // unknown rank or a missing item entry returns with it hidden.
        if (m_EffectRank != null)
        {
            m_EffectRank.SetActive(false);
        }
        int itemID = 0;
        switch (m_DBHero.rank)
        {
            case 1:
                itemID = 101;
                break;
            case 2:
                itemID = 102;
                break;
            case 3:
                itemID = 103;
                break;
            case 4:
                itemID = 104;
                break;
            case 5:
                itemID = 105;
                break;
            case 6:
                itemID = 105;
                break;
            default:
                return;
        }
        _ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData((uint)itemID);

        if (itemData == null)
        {
            return;
        }

        GData.CreateEffectObject("Data/par/Sys_effect/sys_item", m_ItemFrame.transform, 0.8f, new Vector3(0, 0, -10));
        m_ItemIcon.atlas = GData.dataLoadManager.LoadAtlas(itemData.pAtlas);
        m_ItemIcon.spriteName = itemData.pSprite;
        m_ItemName.text = itemData.pName;

        Destroy(m_SpriteObject);
        m_ItemIcon.gameObject.SetActive(true);
        m_ItemFrame.gameObject.SetActive(true);
        m_ItemName.gameObject.SetActive(true);

        foreach (UISprite star in m_RankStar)
        {
            star.gameObject.SetActive(false);
        }


        // The icon was just activated, so this re-shows the rank effect whenever it exists.
        if (m_ItemIcon.gameObject.activeSelf == true && m_EffectRank != null)
        {
            m_EffectRank.SetActive(true);
        }
    }

    /// <summary>
    /// The wait predicate runs once per frame and adds the frame time. Under 1s it spawns the light
    /// effect once, under MakeHeroWnd. From 1s it shows the card and starts its alpha tween. From
    /// 2s it spawns the fire effect. From 3s, on a repeat, it starts the stone animation once. The
    /// wait ends on a left click or at fShowTime, so a click at 0.5s skips straight to the result.
    /// </summary>
    public IEnumerator ShowCard(bool isRepeat = false)
    {
        // A repeat gets one extra second, so the stone animation at 3s has time to play before the
        // wait ends at 4s.
        float fShowTime = isRepeat ? 4f : 3f;
        float fTime = 0;
        yield return new WaitUntil(() =>
        {
            fTime += Time.deltaTime;

            if (fTime < 1f)
            {
                if (LightEffectObject == null)
                {
                        LightEffectObject = GData.CreateEffectObject("Data/par/Sys_effect/" + stLightEffectName,
                                MakeHeroWnd.g_Instance.transform, 3.0f, new Vector3(0, 0, -200));
                }
            }

            if(fTime >= 1f && !this.gameObject.activeSelf)
            {
                m_CardSprite.GetComponent<TweenAlpha>().enabled = true;
                this.gameObject.SetActive(true);
            }

            if (fTime >= 2)
            {
                if (FireEffectObject == null)
                {
                    FireEffectObject = GData.CreateEffectObject(
                        "Data/par/Sys_effect/" + stFireEffectName,
                                this.transform, 0.0f, new Vector3(0, 0, -5));
                }
            }

            if (fTime >= 3)
            {
                if (isRepeat == true)
                {
                    if (!isShowGetStoneDone)
                    {
                        if (this.gameObject.activeSelf)
                        {
                            StartCoroutine(GetStoneAnimation());
                            isShowGetStoneDone = true;
                        }
                    }
                }
            }
            
            if(Input.GetMouseButtonDown(0) || fTime >= fShowTime)
            {
                return true;
            }
            
            return false;
        });

        // A click before 3s skips the stone animation, so the stone card is created here instead,
        // and the get and stone labels are hidden.
        if (isRepeat == true)
        {
            if (stoneCard == null)
            {
                CreateStoneCard();
            }
            
            UnityEngineExtension.SetActive(m_GetLabel, false);
            UnityEngineExtension.SetActive(m_StoneLabel, false);
        }

        ShowCardResult();

        // The result stays up for one second; then the card hides and any stone card left over is
        // removed.
        yield return new WaitForSeconds(1.0f);
        this.gameObject.SetActive(false);
        if (stoneCard != null)
        {
            DestroyImmediate(stoneCard.gameObject);
        }
    }

    /// <summary>
    /// Forces the final look whatever state the reveal reached. The card is shown at the origin,
    /// its fade tween stops, alpha is set to full, the effects are removed and the rank stars are
    /// shown.
    /// </summary>
    public void ShowCardResult()
    {
        UnityEngineExtension.SetActive(m_HeroSD, true);
        this.gameObject.SetActive(true);
        this.transform.localPosition = new Vector3(0, 0, 0);
        m_CardSprite.GetComponent<TweenAlpha>().enabled = false;
        m_CardSprite.alpha = 1;
        CleanAllEffectsAndShowRanks();
        UnityEngineExtension.SetActive(m_GetLabel, false);
        UnityEngineExtension.SetActive(m_StoneLabel, false);
    }

    /// <summary>
    /// Shrinks both labels by 5 points per frame until neither is above 120. For example, starting
    /// at 150 takes 6 frames. The do-while always shrinks at least once, so a label already at 120
    /// ends at 115. The labels then fade, and a stone card appears and fades in.
    /// </summary>
    IEnumerator GetStoneAnimation()
    {
        UnityEngineExtension.SetActive(m_HeroSD, true);
        UnityEngineExtension.SetActive(m_GetLabel, true);
        UnityEngineExtension.SetActive(m_StoneLabel, true);

        do
        {
            m_GetLabel.fontSize -= 5;
            m_StoneLabel.fontSize -= 5;
            yield return new WaitForEndOfFrame();
        } while (m_GetLabel.fontSize > 120 || m_StoneLabel.fontSize > 120);

        m_GetLabel.GetComponent<TweenAlpha>().enabled = true;
        m_StoneLabel.GetComponent<TweenAlpha>().enabled = true;

        CreateStoneCard();

        stoneCard.m_CardSprite.GetComponent<TweenAlpha>().enabled = true;
    }

    /// <summary>
    /// Clones MakeHeroWnd's template card 250 units to the right at 0.8 scale. It gives the clone
    /// this hero's data without calling SetData, then converts the clone to the item. The clone
    /// destroys itself after 1 second.
    /// </summary>
    private void CreateStoneCard()
    {
        stoneCard = Instantiate(MakeHeroWnd.g_Instance.m_HeroCard);
        stoneCard.transform.SetParent(MakeHeroWnd.g_Instance.m_CardsTransform);
        stoneCard.transform.localPosition = new Vector3(250, 0, 0);
        stoneCard.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        
        UnityEngineExtension.SetActive(stoneCard, true);
        stoneCard.m_DBHero = m_DBHero;
        stoneCard.ChangeHeroToItem();
        
        Destroy(stoneCard.gameObject, 1f);   
    }

    /// <summary>
    /// Stopping the coroutines ends any ShowCard or stone animation in progress before the final
    /// state and the New marker are shown.
    /// </summary>
    public void ShowNewIcon()
    {
        StopAllCoroutines();
        CleanAllEffectsAndShowRanks();
        UnityEngineExtension.SetActive(m_NewSprite, true);
    }

    /// <summary>
    /// Ends any reveal in progress, removes a stone card if one exists, and shows the get-stone
    /// text instead.
    /// </summary>
    public void ShowGetStoneText()
    {
        StopAllCoroutines();
        CleanAllEffectsAndShowRanks();
        if (stoneCard != null)
        {
            DestroyImmediate(stoneCard.gameObject);
        }
        UnityEngineExtension.SetActive(m_GetStoneLabel, true);
    }

    /// <summary>
    /// Star i is shown only when i is below the rank, so rank 3 lights the first three stars.
    /// m_DBHero must already be set by SetData.
    /// </summary>
    private void CleanAllEffectsAndShowRanks()
    {
        if (LightEffectObject != null)
        {
            DestroyImmediate(LightEffectObject);
        }
        if (FireEffectObject != null)
        {
            DestroyImmediate(FireEffectObject);
        }

        for (int i = 0; i < m_RankStar.Length; i++)
        {
            if (i < m_DBHero.rank)
            {
                m_RankStar[i].gameObject.SetActive(true);
            }
            else
            {
                m_RankStar[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows the rank item, hides the get-stone text, and overlays the hero icon, using the hero ID
    /// as text for the sprite name.
    /// </summary>
    public void ShowHeroIcon()
    {

        ChangeHeroToItem();
        UnityEngineExtension.SetActive(m_GetStoneLabel, false);
        m_HeroIconSprite.spriteName = m_DBHero.heroID.ToString();
        m_HeroIconObject.SetActive(true);
    }
}
