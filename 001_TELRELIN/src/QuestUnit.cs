/*
 * Represents one quest row. Create loads the view, or Clone copies an existing row, and both
 * finish in Place, which stores the position and award ID, then names and shows the row. SetData
 * later reads the award table by that ID and the player's progress, fills the labels and wires the
 * claim button.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// 任務列: one quest of QuestWnd. QuestWnd places the rows at m_Center and fills a row (SetData)
/// when it scrolls into view. A claimable quest can also be claimed alone (C2M_SaveAward; the
/// reply reloads QuestWnd).
/// </summary>
public class QuestUnit : MonoBehaviour
{
    public UILabel m_NameLabel;
    public UILabel m_ConditionLabel;
    public UILabel m_ProgressLabel;
    public UILabel m_AwardLabel;
    public GameObject m_GetBtn;

    [HideInInspector]
    public Vector3 m_Center;
    [HideInInspector]
    public uint m_AwardID;

    public static QuestUnit Create(Transform parent, Vector3 center, uint awardID, int index)
    {
        Object obj = Resources.Load("THSGUIEx/QuestWnd/QuestUnit");
        QuestUnit unit = ((GameObject)Instantiate(obj)).GetComponent<QuestUnit>();
        unit.transform.parent = parent;
        unit.Place(center, awardID);
        return unit;
    }

    /// <summary>
    /// Copies a row already built, which is cheaper than loading the view again.
    /// </summary>
    public static QuestUnit Clone(QuestUnit source, Vector3 center, uint awardID)
    {
        QuestUnit unit = ((GameObject)Instantiate(source.gameObject)).GetComponent<QuestUnit>();
        // The copy takes the source's parent, so it lands in the same list.
        unit.transform.parent = source.transform.parent;
        unit.Place(center, awardID);
        return unit;
    }

    private void Place(Vector3 center, uint awardID)
    {
        m_Center = center;
        m_AwardID = awardID;
        gameObject.name = "Quest_" + awardID;
        transform.localPosition = center;
        gameObject.SetActive(true);
    }

    public void SetData()
    {
        // An unknown award ID leaves the labels as they were and wires no button.
        _AWARDDATA_ award = _GAMEDATA_<uint, _AWARDDATA_>.GetData(m_AwardID);
        if (award == null)
        {
            return;
        }
        int count = 0;
        // count receives the progress value that the label below shows.
        bool canGet = GData.PlayerParams.IsGetAward(award.id, false, out count);
        m_NameLabel.text = award.Name;
        m_ConditionLabel.text = award.Condition;
        // Progress is capped at the goal, so 12 done of 10 shows 10/10.
        m_ProgressLabel.text = System.Math.Min(count, award.Finval) + "/" + award.Finval;

        string str = string.Empty;
        // Each nonzero reward adds one piece, with the amount passed to a string-table format. A
        // quest with no rewards leaves the label empty.
        if (award.Money != 0) str += string.Format(_STRINGDATA_.GetString(192) + " ", award.Money);
        if (award.Point != 0) str += string.Format(_STRINGDATA_.GetString(193) + " ", award.Point);
        if (award.Reputation != 0) str += string.Format(_STRINGDATA_.GetString(191) + " ", award.Reputation);
        if (award.AP != 0) str += "AP +" + award.AP + " ";
        if (award.Exp != 0) str += "EXP +" + award.Exp;
        m_AwardLabel.text = str;

        m_GetBtn.SetActive(canGet);
        // The handler is replaced on every SetData call, so a reused row claims the award it
        // currently shows.
        UIEventListener.Get(m_GetBtn).onClick = x =>
        {
            C2M_SaveAward send = new C2M_SaveAward();
            send.uAwardID = award.id;
            send.cType = 0;
            MainScreenControll.g_Instance.PostPacket(send);
        };
    }
}
