/*
 * Shows the player's award records as a list of QuestUnit entries in a scroll view and lets the
 * player claim a group of them at once. Create keeps one instance under the main panel. Start
 * wires the buttons, calls LoadAward and plays an opening animation. LoadAward filters the
 * records, puts the ids that IsGetAward accepts first, rebuilds one disabled unit per id, then
 * calls UpdataReportWidges, which enables and fills only the units near the visible clip area;
 * LateUpdate reruns that check when the panel resizes. FastGet sends the accepted ids to the
 * server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class QuestWnd : BaseWnd
{
    
    public GameObject m_GridObj;
    public GameObject m_Close;
    public GameObject m_ClickAll;
    public GameObject m_Black;
    public UIScrollView m_ReportReset;
    public GameObject m_OtherObjs;
    
    /// <summary>
    /// The single open window; Create returns it for as long as it is non-null.
    /// </summary>
    static public QuestWnd g_Instance = null;

    /// <summary>
    /// Index of the last unit placed by LoadAward's column loop; with 8 ids the loop ends on column
    /// 5, row 0, so it holds 5.
    /// </summary>
    public int m_LastIdx = 0;
    /// <summary>
    /// Every unit built by the latest LoadAward; all of them are destroyed before the next rebuild.
    /// </summary>
    List<QuestUnit> m_QuestUnits = new List<QuestUnit>();
    /// <summary>
    /// Ids that FastGet sends; cleared and refilled by each LoadAward.
    /// </summary>
    List<uint> m_QuestCompleteS = new List<uint>();
    /// <summary>
    /// Lets LoadAward reset the scroll position only on its first run after Start.
    /// </summary>
    bool m_FirstIn = true;

    /// <summary>
    /// Returns the open window if there is one; otherwise runs the tutorial check, loads the
    /// prefab, parents it under the main panel at z -500 and links it to the main screen
    /// controller.
    /// </summary>
    public static QuestWnd Create()
    {
        if (g_Instance != null)
        {
            return g_Instance;
        }

        TutorialWnd.RunTutorial((GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.TF_QUEST_START)));
        g_Instance = GData.dataLoadManager.LoadUI<QuestWnd>("THSGUIEx/QuestWnd/QuestWnd", true);
        g_Instance.transform.parent = GData.m_MainPanel.transform;
        g_Instance.transform.localPosition = new Vector3(g_Instance.transform.localPosition.x, g_Instance.transform.localPosition.y, -500);



        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        return g_Instance;
    }

    protected override void Start()
    {
        // The close button and the dark backdrop both close the window.
        UIEventListener.Get(m_Close).onClick = Close;
        UIEventListener.Get(m_ClickAll).onClick = FastGet;
        UIEventListener.Get(m_Black).onClick = Close;
        // Set before LoadAward so that the first load puts the list at its start position.
        m_FirstIn = true;
        LoadAward();

        StartCoroutine(ShowDialogEffect());
    }

    public void LoadAward()
    {
        // Keeps the player's award records except those whose FinType is any of the listed values.
        List<_AWARDDATA_> lData = GData.PlayerParams.m_GetAwards.FindAll(r => (r.FinType != _AWARDDATA_.AwardFinType.AFT_ServerValue && 
                                                                              r.FinType != _AWARDDATA_.AwardFinType.AFT_BeatNPC && 
                                                                              r.FinType != _AWARDDATA_.AwardFinType.AFT_Lover &&
                                                                              r.FinType != _AWARDDATA_.AwardFinType.AFT_Marry &&
                                                                              r.FinType != _AWARDDATA_.AwardFinType.AFT_VIP && 
                                                                              r.FinType != _AWARDDATA_.AwardFinType.AFT_HeroEquip_Intensify && 
                                                                              r.FinType != _AWARDDATA_.AwardFinType.AFT_HeroEquip_Reforge && 
                                                                              r.FinType != _AWARDDATA_.AwardFinType.AFT_Hero_Soul &&
                                                                              r.FinType != _AWARDDATA_.AwardFinType.AFT_FamousGeneral &&
                                                                              r.FinType != _AWARDDATA_.AwardFinType.AFT_Menpai &&
                                                                              r.FinType != _AWARDDATA_.AwardFinType.AFT_MenpaiSignIn &&
                                                                              r.FinType != _AWARDDATA_.AwardFinType.AFT_MenpaiDonate && 
                                                                              r.FinType != _AWARDDATA_.AwardFinType.AFT_MenpaiContribute && 
                                                                              r.FinType != _AWARDDATA_.AwardFinType.AFT_MenpaiStudy && 
                                                                              r.FinType != _AWARDDATA_.AwardFinType.AFT_MenpaiFight && 
                                                                              r.FinType != _AWARDDATA_.AwardFinType.AFT_DragonVein && 
                                                                              r.FinType != _AWARDDATA_.AwardFinType.AFT_Lottery &&
                                                                              r.FinType != _AWARDDATA_.AwardFinType.AFT_EquipDevelop &&// 冶炼等级
                                                                              r.FinType != _AWARDDATA_.AwardFinType.AFT_HeroEquipSys &&// 红装系统
                                                                              r.FinType != _AWARDDATA_.AwardFinType.AFT_EquipDevelopQuality));

        // Becomes the display order: first the ids IsGetAward accepts, then each remaining id in
        // lData order. For example, ids [4, 7, 9] with only 9 accepted give [9, 4, 7].
        List<uint> lAchieve = new List<uint>();

        int nComTime = 0;

        m_QuestCompleteS.Clear();

        foreach (var rec in lData)
        {
            // The out value nComTime is not used further here.
            if (GData.PlayerParams.IsGetAward(rec.id, false, out nComTime))
                lAchieve.Add(rec.id);
        }


        if (lAchieve.Count > 0)
            m_QuestCompleteS.AddRange(lAchieve);

        foreach (var rec in lData)
        {

            if(!lAchieve.Contains(rec.id))
                lAchieve.Add(rec.id);
        }



        // Moves the clip center to (-77, 11) and keeps the current clip width and height.
        m_ReportReset.panel.clipRange = new Vector4(-77, 11, m_ReportReset.panel.clipRange.z, m_ReportReset.panel.clipRange.w);
        
        
        if(m_FirstIn)
        {
            // Only the first load after Start moves the list to its start position; later reloads
            // keep the player's scroll offset.
            m_ReportReset.gameObject.transform.localPosition = new Vector3(197f, -61f, 0);
            m_FirstIn = false;
        }
            
  
        // Removes a running SpringPanel so that an earlier scroll animation cannot move the panel
        // while the list is rebuilt.
        SpringPanel spring = m_ReportReset.gameObject.GetComponent<SpringPanel>();
        if (spring != null)
        {
            Destroy(spring);
        }

        // Old units go first, so repeated loads don't stack rows.
        if (m_QuestUnits.Count != 0)
        {
            foreach(var unit in m_QuestUnits)
            {
                DestroyObject(unit.gameObject);
            }

            m_QuestUnits.Clear();
        }
 

        // Builds units column by column: column i takes indices i, i+6, i+12 and so on. The first
        // unit of each column comes from QuestUnit.Create, and each later one is cloned from the
        // unit before it in that column. With 8 ids, column 0 makes 0 and 6, column 1 makes 1 and
        // 7, and columns 2 to 5 make one each.
        for (int i = 0; i < 6; i++)
        {

            QuestUnit lastClone = null;
            int Row = 0;

            while(true)
            {
                int count = Row * 6 + i;
                if (count >= lAchieve.Count)
                    break;

                m_LastIdx = count;
                // The y position depends only on the index, at 150 units per entry, so index 3
                // goes to y = -450.
                Vector3 pos = new Vector3 (0, - 150 * count, -15);

                if ( lastClone == null  )
                {
                    QuestUnit clone = QuestUnit.Create(m_GridObj.transform, pos, lAchieve[count], count);
                    m_QuestUnits.Add(clone);
                    lastClone = clone;
                }
                else
                {
                    lastClone = QuestUnit.Clone(lastClone, pos, lAchieve[count]);
                    m_QuestUnits.Add(lastClone);
                }

                // Starting disabled lets UpdataReportWidges see a change from off to on and call
                // SetData only for units that come into view.
                lastClone.enabled = false;

                Row++;
            }
        }
       

        UpdataReportWidges();
    }

    void LateUpdate()
    {
        if (m_ReportReset.panel.mResized == true)
            UpdataReportWidges();
    }

    /// <summary>
    /// Enables a unit only while its m_Center.y lies between the clip bottom minus 500 and the clip
    /// top minus 100, both shifted by the scroll offset. Example: clip center y 11, height 600 and
    /// scroll y -61 give a window from -728 to 272, so centers from 0 to -600 are on and -750 is
    /// off. A unit is filled by SetData each time it turns back on, and only enabled units are
    /// moved to m_Center.
    /// </summary>
    void UpdataReportWidges()
    {
        float aViewY = m_ReportReset.panel.clipRange.y - m_ReportReset.panel.clipRange.w*0.5f - m_ReportReset.transform.localPosition.y - 500;
        float bViewY = m_ReportReset.panel.clipRange.y + m_ReportReset.panel.clipRange.w*0.5f - m_ReportReset.transform.localPosition.y - 100;

        foreach (QuestUnit unit in m_QuestUnits)
        {
            bool wasActive = unit.enabled;
            unit.enabled = unit.m_Center.y >= aViewY && unit.m_Center.y <= bViewY;
            if ( (!wasActive)  && unit.enabled  )
            {
                unit.SetData();
            }

            if(unit.enabled)
            unit.transform.localPosition = unit.m_Center;
        }

        m_ReportReset.panel.Refresh();
    }

    /// <summary>
    /// With no collected ids it only opens a message window; otherwise it sends every collected id
    /// in one C2M_FastGet packet. The list is not changed here and is refilled only by LoadAward.
    /// </summary>
    void FastGet(GameObject go)
    {
        if (m_QuestCompleteS.Count <= 0)
        {
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(200), null, null);
            return;
        }
        C2M_FastGet tmpPacket = new C2M_FastGet();
        tmpPacket.uNormalAward = m_QuestCompleteS.ToArray();
        MainScreenControll.g_Instance.PostPacket(tmpPacket);

    }


    void Close(GameObject go)
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Grows the m_OtherObjs group in from the corner. Nine steps of (36, 33) take it from (324,
    /// 297) to (0, 0), while scale and alpha rise from 0.1 toward 1. The loop stops on alpha, so
    /// the final position and scale depend on float rounding of alpha.
    /// </summary>
    IEnumerator ShowDialogEffect()
    {
        m_OtherObjs.transform.localPosition = new Vector3(324, 297, 0);
        m_OtherObjs.transform.localScale = new Vector3(0.1f, 0.1f, 1);
        UIPanel uiPanel = m_OtherObjs.GetComponent<UIPanel>();
        uiPanel.alpha = 0.1f;
        while (uiPanel.alpha < 1)
        {
            m_OtherObjs.transform.localPosition -= new Vector3(36, 33, 0);
            m_OtherObjs.transform.localScale += new Vector3(0.1f, 0.1f, 0);
            uiPanel.alpha += 0.1f;
            yield return new WaitForEndOfFrame();
        }
        yield break;
    }
}
