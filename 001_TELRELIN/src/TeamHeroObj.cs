/*
 * Drives one hero entry in the team screen's hero list and lets the player put that hero into a
 * formation slot by tapping or by dragging. A tap adds the hero to the slot already selected in
 * TeamList. A drag spawns a model that follows the pointer and highlights the slot under it, and
 * on release adds the hero to that slot. Both paths set TeamWnd.g_Instance.m_SelsctObj to this
 * entry before calling TeamHero.ClickAddTeam, which reads the hero from it. The pressed event
 * opens the hero detail window, and OrderLabel rewrites the entry's label for the chosen list
 * order.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using System.Linq;

public class TeamHeroObj : BaseWnd {

    public UISprite     m_HeroIcon;
    public UISprite     m_HeroFrame;
    public UILabel      m_LevelNum;
    public GameObject   m_SelectFrom;
    public GameObject   m_Mark;
    public UISprite     m_HeroLeader;

    /// <summary>
    /// Hero shown by this entry; stays unset until SetData finds game data for it.
    /// </summary>
    public DB_HERO_DATA m_DBHeroData;

    /// <summary>
    /// Scale factors from screen pixels to a 1280 by 720 layout, taken once in Awake.
    /// </summary>
    private float Xrate;
    private float Yrate;
    /// <summary>
    /// World x of the list panel's first corner; a drag whose mapped x is at or below it counts as
    /// having left the list.
    /// </summary>
    private float panelPosX;

    /// <summary>
    /// Model that follows the pointer during a drag; release destroys it.
    /// </summary>
    private HeroEquipAttach m_HeroSD = new HeroEquipAttach();

    /// <summary>
    /// Reads the team window's panel, so TeamWnd.g_Instance must exist before this entry wakes.
    /// Drag and press handlers are added with +=, while the tap and pressed handlers replace any
    /// earlier ones.
    /// </summary>
    void Awake()
    {
        Xrate       = 1280f / Screen.width;
        Yrate       = 720f / Screen.height;
        panelPosX   = TeamWnd.g_Instance.m_Panel.worldCorners[0].x;

        UIEventDispatcher.Get(gameObject).onTap         = ClickAddTeamHero;
        UIEventDispatcher.Get(gameObject).onPressed     = ClickHeroInfo;
        UIEventDispatcher.Get(gameObject).onDragging    += onDragToTeamHero;
        UIEventListener.Get(gameObject).onPress         += OnPressCopyObj;
 
    }
  
    public void SetData(DB_HERO_DATA hero)
    {
        // Returns without any change if the hero has no game data.
        _HERODATA_ heroData = TELRELIN.GameData._GAMEDATA_<uint, _HERODATA_>.GetData(hero.heroID);
        if (heroData == null)
            return;

        m_DBHeroData                = hero;

        m_HeroIcon.atlas            = GData.dataLoadManager.LoadHeroAtlas("Data/ICON/merc1/merc1", gameObject);
        m_HeroIcon.spriteName       = hero.heroID.ToString();

        m_HeroFrame.atlas           = GData.dataLoadManager.LoadAtlas("Atlas/Atlas3");
        // Rank 1 and rank 2 both give 0152 (150 + 2), rank 3 gives 0153; the number is padded to
        // four digits.
        m_HeroFrame.spriteName      = hero.rank == 1 ? "0152" : (150 + hero.rank).ToString("0000");
        m_HeroFrame.MakePixelPerfect();

        m_LevelNum.text             = "LV." + hero.level;
        m_SelectFrom.SetActive(false);

    }

    /// <summary>
    /// Tap handler; it needs a selected formation slot and refuses with message 3807 when that slot
    /// holds the hero the team window requires.
    /// </summary>
    private void ClickAddTeamHero(GameObject obj)
    {
        TeamHero teamHero = TeamList.g_Instance.m_SelsctTeamHero;

        if (teamHero != null && teamHero.m_DBHero != null && teamHero.m_DBHero.heroID == TeamWnd.g_Instance.m_NeedHeroId)
        {
            CommonAskWnd.CreateCommonAskWnd(string.Empty, _STRINGDATA_.GetString(3807));
            return;
        }

        if (teamHero != null)
        {
            // Clears the highlight on every grid entry so only this one shows as picked;
            // m_SelsctObj must be set before ClickAddTeam, which reads the hero from it.
            TeamHeroObj[] HeroObjList = TeamWnd.g_Instance.m_HeroGrid.GetComponentsInChildren<TeamHeroObj>();
            foreach (TeamHeroObj temp in HeroObjList)
            {
                temp.m_SelectFrom.SetActive(false);
            }

            TeamWnd.g_Instance.m_SelsctObj                  = this;

            TeamWnd.g_Instance.m_SelsctObj.m_SelectFrom.SetActive(true);

            teamHero.ClickAddTeam();

            // Combo text and total force are refreshed after every attempt, including refused
            // ones.
            TeamList.g_Instance.CheckComboDesAndTotalForce();

        }
    }

    /// <summary>
    /// Press handler: queues the hero detail window as the main screen controller's next window and
    /// hides the team window before advancing.
    /// </summary>
    private void ClickHeroInfo(GameObject obj)
    {
        if(m_DBHeroData == null)
        {
            return;
        }

        HeroDetailWnd heroInfoWnd   = HeroDetailWnd.CreateHeroDetailWnd(false);

        heroInfoWnd.setHeroData(m_DBHeroData);
        m_MainScreenControll.m_NextWnd          = heroInfoWnd;

        m_MainScreenControll.m_NextWnd.transform.parent  = m_MainScreenControll.transform;
        m_MainScreenControll.m_NextAction                = MainScreenControll.Action.LOAD_NEXT_WND;

        TeamWnd.g_Instance.gameObject.SetActive(false);

        m_MainScreenControll.NextStep();
    }

    /// <summary>
    /// 拖曳英雄到隊伍時，創建一個球緊跟著鼠標載入Team底下
    /// </summary>
    private void onDragToTeamHero(GameObject go, Vector2 delta)
    {
     
        // Heroes for which IsGYM is true, and entries already placed in a slot, cannot be dragged.
        if(new TELRELIN.CommonFunction.WholeHero(m_DBHeroData).IsGYM() || TeamWnd.g_Instance.m_SelHeroObjList.Any(x=> x == this))
        {
            return;
        }
        Vector3 mousePos = Input.mousePosition;
        
        // Maps the pointer to a 1280 by 720 space centred on the origin; on a 1920-wide screen,
        // pointer x 960 gives 960 × (1280 / 1920) − 640 = 0.
        float objPosX = (mousePos.x * Xrate) - 640f;
        float objPosY = (mousePos.y * Yrate) - 360f;
        // Left edge of the dragged entry, from its position minus half its collider width.
        float objLeftSide = go.gameObject.transform.position.x - go.GetComponent<BoxCollider>().size.x / 2;

        // The follower model is created only when none exists and the pointer has moved past the
        // entry's left edge; missing equipment leaves equipment ID, element and unique ID at 0.
        if (m_HeroSD == null && objPosX <= objLeftSide)
        {
            DB_EQUIP_DATA tempEquipData = GData.PlayerParams.m_Equips.Values.FirstOrDefault(x => x.lUniqueID == m_DBHeroData.lEquipUID);
            uint equipID = 0;
            byte cElement = 0;
            long lUid = 0;
            if (tempEquipData != null)
            {
                equipID = tempEquipData != null ? tempEquipData.uEquipID : (uint)0;
                cElement = tempEquipData.cElement;
                lUid = tempEquipData.lUniqueID;
            }
            m_HeroSD = HeroEquipAttach.CreateSD();
            m_HeroSD.AddHeroSDObj(m_DBHeroData.heroID, equipID, cElement, lUid);
            m_HeroSD.SetStay();

            NGUITools.SetLayer(m_HeroSD.gameObject, LayerMask.NameToLayer("Main"));
            GameMainObject.InitTransform(TeamWnd.g_Instance.transform, m_HeroSD.gameObject.transform, Vector3.zero);
        }

        if(m_HeroSD != null)
        {
            // Kept 80 units below the pointer at z −60.
            m_HeroSD.gameObject.transform.localPosition = new Vector3(objPosX, objPosY - 80, -60);
        }


        // Once the pointer passes the list panel's edge, every list icon is greyed except the
        // dragged one, and drag-scrolling is disabled so the list does not scroll with the drag.
        if (objPosX <= panelPosX)     
        {
            foreach (TeamHeroObj teamHeroObj in TeamWnd.g_Instance.m_HeroObjList)
            {
                teamHeroObj.m_HeroIcon.color = Color.gray;
            }

            go.GetComponent<TeamHeroObj>().m_HeroIcon.color = Color.white;        
            go.GetComponent<UIDragScrollView>().enabled = false;
        }

        // Highlights the slot under the pointer during the drag; the returned slot is not used
        // here.
        PosCheckToTeamHero(objPosX, objPosY);
    }

    /// <summary>
    /// 拖曳結束時執行
    /// </summary>
    private void OnPressCopyObj(GameObject obj, bool flag)
    {
        // Runs only on release (flag false).
        if (flag == false)
        {
            
            if (TeamList.g_Instance == null)    //確保不在隊形畫面中時，球會被Destroy
            {
                if (m_HeroSD != null)
                {
                    Destroy(m_HeroSD.gameObject);
                }
                return;
            }


            if(m_HeroSD == null)
            {
                return;
            }

            // Restores the list: icons turn white again except for IsGYM heroes and heroes already
            // placed, matched here by hero ID, and scrolling is re-enabled on every entry.
            foreach (TeamHeroObj teamHeroObj in TeamWnd.g_Instance.m_HeroObjList)
            {
                TeamHeroObj tar = teamHeroObj;
                if (!new TELRELIN.CommonFunction.WholeHero(tar.m_DBHeroData).IsGYM() && !TeamWnd.g_Instance.m_SelHeroObjList.Any(x => x.m_DBHeroData.heroID == tar.m_DBHeroData.heroID))
                {   
                    tar.m_HeroIcon.color = Color.white;
                }
                tar.gameObject.GetComponent<UIDragScrollView>().enabled = true;
               
            }


            Vector3 currPos = Vector3.zero;
            if(m_HeroSD != null)
            {
                currPos = m_HeroSD.transform.position;
            }

            
            // Hit-tests the model's world position against the slots; a hit places this hero there
            // with the duplicate check of ClickAddTeam active.
            TeamHero tempTeamHeroObj = PosCheckToTeamHero(currPos.x, currPos.y);

            if (tempTeamHeroObj != null)
            {
                TeamWnd.g_Instance.m_SelsctObj = this;
                tempTeamHeroObj.ClickAddTeam();
                TeamList.g_Instance.CheckComboDesAndTotalForce();

                if(m_HeroSD != null)
                {
                    Destroy(m_HeroSD.gameObject);
                }
            }

            // The follower model is destroyed whether or not a slot was hit.
            MoblloObjDelete();

        }

    }

    /// <summary>
    /// 確認當前點位置是否放在TeamHero上
    /// </summary>
    private TeamHero PosCheckToTeamHero(float objPosX, float objPosY)
    {
        // A slot's bounds are its position plus or minus half its collider size; while a follower
        // model exists, the bottom drops by 80 and the top by 60, e.g. y 0 and height 100 give top
        // −10 and bottom −130. The first slot containing the point becomes the only highlighted
        // one and is returned; no hit returns null and leaves the highlights unchanged.
        foreach (TeamHero tempTeamHero1 in TeamList.g_Instance.m_TeamObj)
        {
            float leftSide   = tempTeamHero1.gameObject.transform.position.x - tempTeamHero1.GetComponent<BoxCollider>().size.x / 2;
            float rightSide  = tempTeamHero1.gameObject.transform.position.x + tempTeamHero1.GetComponent<BoxCollider>().size.x / 2;
            float topSide    = tempTeamHero1.gameObject.transform.position.y + tempTeamHero1.GetComponent<BoxCollider>().size.y / 2;
            float bottomSide = tempTeamHero1.gameObject.transform.position.y - tempTeamHero1.GetComponent<BoxCollider>().size.y / 2;

            if(m_HeroSD != null)
            {
                bottomSide -= 80;
                topSide -= 60;
            }

            if (objPosX >= leftSide && objPosX <= rightSide && objPosY <= topSide && objPosY >= bottomSide)   //點在Team任一點上
            {
                foreach (TeamHero tempTeamHero2 in TeamList.g_Instance.m_TeamObj)
                {
                    tempTeamHero2.m_SelectFrom.SetActive(false);                 
                }
                tempTeamHero1.m_SelectFrom.SetActive(true);
                return tempTeamHero1;
            }
        }

        return null;
    }

    /// <summary>
    /// 刪除拖曳跟著鼠標的偶物件
    /// </summary>
    private void MoblloObjDelete()
    {
        if (m_HeroSD != null)
        {
            Destroy(m_HeroSD.gameObject);
        }
    }

    /// <summary>
    /// Shows the label and sets its text for the list order: Attack shows entry 1 of the hero's
    /// base attributes, each other listed order shows the level, and an unlisted order keeps the
    /// current text.
    /// </summary>
    public void OrderLabel(OrderObject.HeroOrderType orderType)
    {
        m_LevelNum.gameObject.SetActive(true);
        switch (orderType)
        {
            case OrderObject.HeroOrderType.Get:
                m_LevelNum.text = "LV." + m_DBHeroData.level;
                break;
            case OrderObject.HeroOrderType.Rank:

                m_LevelNum.text = "LV." + m_DBHeroData.level;
                break;
            case OrderObject.HeroOrderType.Attack:

                m_LevelNum.text = GData.PlayerParams.GetHeroBaseAttr(m_DBHeroData)[1].ToString();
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

    /// <summary>
    /// Runs the tap path without a tapped object, so the same slot checks apply.
    /// </summary>
    public void TutorialClickAddTeamHero()
    {
        ClickAddTeamHero(null);
    }

}
