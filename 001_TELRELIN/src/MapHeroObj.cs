/*
 * Drives one hero icon in a map window's hero list. SetMapHeroObj fills its sprites and label from
 * a DB_HERO_DATA, stores a callback and picks the active map window as its parent. A long press
 * opens HeroDetailWnd and hides the parent until the detail window's back action shows it again. A
 * normal press starts the MoveAni coroutine, which follows the pointer each frame and, once the
 * pointer has moved far enough, spawns a HeroEquipAttach figure. On release, OnPressObj turns the
 * tap or drop position into an index and passes the hero and that index to the callback, with
 * m_bPressState, m_LastPos and m_HeroSD shared between the press handler and the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static GData;
using TELRELIN.CommonFunction;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// 各英雄展示界面
/// </summary>
public class MapHeroObj : MonoBehaviour
{
    #region MapHeroObj control

    public UISprite m_HeroPic;                          // 英雄
    public UISprite m_RankpPic;                         // 等阶
    public UISprite m_ProfessionPic;                    // 职阶
    public GameObject m_State;                          // 状态
    public UILabel m_StateLabel;                        // 状态Label
    public GameObject m_SelectFrom;                     // 英雄选择状态
    public UILabel m_LevelNum;                          // 等级

    #endregion

    #region 当前英雄数据

    /// <summary>
    /// iIndex receives 0 for a quick tap that made no drag figure, or 1 to 3 for a figure dropped
    /// in the target rectangle, chosen by the drop x in OnPressObj.
    /// </summary>
    public delegate void MapHeroObjDelegate(DB_HERO_DATA aDBHeroData, int iIndex = 0);
    public MapHeroObjDelegate m_MapHeroObjDelegate;
    public DB_HERO_DATA m_DBHeroData;

    #endregion

    private GameObject m_ParentWnd;                    // 父界面

    /// <summary>
    /// Set true on press and false on release; MoveAni loops only while it is true, so a release
    /// ends the coroutine on its next frame.
    /// </summary>
    private bool m_bPressState = false;
    private float m_StartTime = 0f;
    /// <summary>
    /// Last pointer position in the centred 1280x720 space while a drag figure exists; it is reset
    /// to zero on each press and stays zero if no figure is created.
    /// </summary>
    private Vector2 m_LastPos = Vector2.zero;
    /// <summary>
    /// Drag figure created by MoveAni and destroyed on release; it is not set to null there, but
    /// once Unity runs the deferred Destroy its overloaded == null reports null, so the next drag
    /// builds a new figure.
    /// </summary>
    private HeroEquipAttach m_HeroSD = null;

    /// <summary>
    /// 创建英雄展示界面
    /// </summary>
    /// <param name="aDBHeroData">数据</param>
    /// <param name="func">需传的method</param>
    public void SetMapHeroObj(DB_HERO_DATA aDBHeroData, OrderObject.HeroOrderType orderType, MapHeroObjDelegate func)
    {
        // Returns before anything is stored, so a null argument leaves the previous hero, callback
        // and handlers in place.
        if (aDBHeroData == null)
            return;
        m_DBHeroData = aDBHeroData;

        // m_DBHeroData is already replaced at this point, but without HeroData the sprites,
        // callback and handlers are not updated.
        if (m_DBHeroData.HeroData == null)
            return;

        m_HeroPic.atlas = dataLoadManager.LoadHeroAtlas("Data/ICON/merc1/merc1", gameObject);
        m_HeroPic.spriteName = m_DBHeroData.HeroData.id.ToString();
        m_RankpPic.spriteName = PlayerParams.GetHeroRankSprite((int)m_DBHeroData.rank);
        m_ProfessionPic.spriteName = m_DBHeroData.HeroData.eProfessionType.ToString();
        OrderLabel(orderType);
        m_MapHeroObjDelegate = func;
        m_SelectFrom.SetActive(false);
        // Both overlays are hidden first; the state badge is shown again only when IsGYM is true,
        // and a visible badge later blocks the drop callback.
        m_State.SetActive(false);
        WholeHero wholeHero = new WholeHero(m_DBHeroData);
        if (wholeHero.IsGYM())
        {
            m_State.SetActive(true);
            m_StateLabel.text = _STRINGDATA_.GetString(2120);
        }

        // onPressed opens the detail view, while onPress fires on both press down and release and
        // drives the drag logic.
        UIEventDispatcher.Get(this.gameObject).onPressed = OnPressedObj;
        UIEventListener.Get(this.gameObject).onPress = OnPressObj;

        // The first map window singleton that exists wins, checked in this order; if none exists,
        // m_ParentWnd keeps its earlier value.
        if (MainMapWnd.g_Instance != null)
        {
            m_ParentWnd = MainMapWnd.g_Instance.gameObject;
        }
        else if (SupportMapWnd.g_Instance != null)
        {
            m_ParentWnd = SupportMapWnd.g_Instance.gameObject;
        }
        else if (FightTogetherMapWnd.g_Instance != null)
        {
            m_ParentWnd = FightTogetherMapWnd.g_Instance.gameObject;
        }
        else if (ActivityMapWnd.g_Instance != null)
        {
            m_ParentWnd = ActivityMapWnd.g_Instance.gameObject;
        }
    }
    
    private void OnPressedObj(GameObject obj)
    {
        if (m_DBHeroData == null)
            return;
        // The parent window stays hidden while the detail window shows, and BackAction, handed
        // over here, is what shows it again.
        HeroDetailWnd heroDetailWnd = HeroDetailWnd.CreateHeroDetailWnd(false);
        heroDetailWnd.setHeroData(m_DBHeroData);
        heroDetailWnd.m_BackAction = BackAction;
        m_ParentWnd.SetActive(false);
    }

    private void BackAction()
    {
        m_ParentWnd.SetActive(true);
    }

    private void OnPressObj(GameObject obj,bool state)
    {
        this.m_bPressState = state;
        if (state)
        {
            m_StartTime = Time.time;
            m_LastPos = Vector2.zero;
            StartCoroutine(MoveAni());
        }
        else
        {
            bool bOther = false;
            bool blDragMovement = false;

            // Release with a drag figure: the drop counts only inside x -564..-34 and y -284..-34;
            // for example, (-300, -100) counts, while (-20, -100) does nothing.
            if (m_HeroSD != null)
            {
                Destroy(m_HeroSD.gameObject);
                bOther = m_LastPos.x >= -564 && m_LastPos.x <= -34 && m_LastPos.y >= -284 && m_LastPos.y <= -34;
            }
            else
            {
                // Release without a drag figure (the pointer stayed within 48 units, or the hero
                // has no matching equipment): a release within one second of the press counts, and
                // the flag forces index 0.
                bOther = Time.time - m_StartTime <= 1f;
                blDragMovement = true;
            }

            if (bOther)
            {
                // With the badge visible, a message appears only when IsGYM holds, but the method
                // returns either way, so the callback does not run.
                if (m_State.activeSelf)
                {
                    WholeHero wholeHero = new WholeHero(m_DBHeroData);
                    if (wholeHero.IsGYM())
                    {
                        CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3006).pString,
                            string.Format(_STRINGDATA_.GetString(2121), m_DBHeroData.HeroData.pName));
                    }
                    return;
                }
                else if (m_SelectFrom.activeSelf)
                {
                    CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3006).pString,
                        string.Format(_STRINGDATA_.GetString(2123), m_DBHeroData.HeroData.pName));
                    return;
                }

                if (m_DBHeroData != null)
                {
                    int index;
                    // Drop index from the drop x: -100 gives 3, -300 gives 2 (-346 <= x < -210),
                    // and -500 gives 1.
                    if (blDragMovement)           // 拖出来换
                    {
                        index = 0;
                    }
                    else if (m_LastPos.x >= -210)
                    {
                        index = 3;
                    }
                    else if (m_LastPos.x >= -346)
                    {
                        index = 2;
                    }
                    else
                    {
                        index = 1;
                    }
                    m_MapHeroObjDelegate(m_DBHeroData, index);
                }
            }
        }
    }

    private IEnumerator MoveAni()
    {
        // Scale factors are read once per press; on a 1920-pixel-wide screen, mouse x 960 maps to
        // 960 * 1280/1920 - 640 = 0, the centre.
        float Xrate = 1280f / Screen.width;
        float Yrate = 720f / Screen.height;

        float fNewPosX = 0f;
        float fNewPosY = 0f;

        Vector3 pressPos = new Vector3(0, 0, 0);
        while (m_bPressState)
        {
            pressPos = Input.mousePosition;
            fNewPosX = pressPos.x * Xrate - 640;
            fNewPosY = pressPos.y * Yrate - 360;
            if (m_HeroSD == null)
            {
                // A figure is created only after the pointer leaves a 48-unit radius around this
                // object's position, compared in x and y only.
                if (Vector2.Distance(new Vector2(fNewPosX, fNewPosY),
                       new Vector2(transform.position.x, transform.position.y)) > 48f)
                {
                    // The hero's equipment record is matched by lEquipUID; without one, no figure
                    // is made and this check repeats each frame.
                    DB_EQUIP_DATA equipDB = PlayerParams.m_Equips.Values.FirstOrDefault(x => x.lUniqueID == m_DBHeroData.lEquipUID);

                    if (equipDB != null)
                    {
                        m_HeroSD = HeroEquipAttach.CreateSD();
                        m_HeroSD.AddHeroSDObj((uint)m_DBHeroData.heroID, (uint)equipDB.uEquipID, equipDB.cElement,
                            equipDB.lUniqueID);
                        m_HeroSD.SetStay();

                        NGUITools.SetLayer(m_HeroSD.gameObject, LayerMask.NameToLayer("Main"));
                        GameMainObject.InitTransform(transform, m_HeroSD.gameObject.transform, Vector3.zero);
                    }
                }
            }

            if (m_HeroSD != null)
            {
                // The figure follows the pointer, shifted down by half the hero picture height and
                // placed 100 units lower in z than this icon.
                m_HeroSD.transform.position = new Vector3(fNewPosX, fNewPosY - m_DBHeroData.HeroData.iPicHight/2, transform.position.z - 100 );
                m_LastPos = new Vector2(fNewPosX, fNewPosY);
            }
            yield return null;
        }
    }

    /// <summary>
    /// Attack shows entry 1 of GetHeroBaseAttr's result, every other listed type shows "LV." plus
    /// the level, and an unlisted type leaves the label unchanged.
    /// </summary>
    public void OrderLabel(OrderObject.HeroOrderType orderType)
    {
        switch (orderType)
        {
            case OrderObject.HeroOrderType.Get:
                m_LevelNum.text = "LV." + m_DBHeroData.level;
                break;
            case OrderObject.HeroOrderType.Rank:
                m_LevelNum.text = "LV." + m_DBHeroData.level;
                break;
            case OrderObject.HeroOrderType.Attack:
                m_LevelNum.text = PlayerParams.GetHeroBaseAttr(m_DBHeroData)[1].ToString();
                break;
            case OrderObject.HeroOrderType.Saber:
                m_LevelNum.text = "LV." + m_DBHeroData.level;
                break;
            case OrderObject.HeroOrderType.Rider:
                m_LevelNum.text = "LV." + m_DBHeroData.level;
                break;
            case OrderObject.HeroOrderType.Caster:
                m_LevelNum.text = "LV." + m_DBHeroData.level;
                break;
            case OrderObject.HeroOrderType.Priest:
                m_LevelNum.text = "LV." + m_DBHeroData.level;
                break;
            case OrderObject.HeroOrderType.Pope:
                m_LevelNum.text = "LV." + m_DBHeroData.level;
                break;
            case OrderObject.HeroOrderType.Archer:
                m_LevelNum.text = "LV." + m_DBHeroData.level;
                break;
        }
    }

}
