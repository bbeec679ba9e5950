/*
 * Shows a seven-day consecutive-login reward dialog. Open wires the close handlers and starts a
 * pop-in animation, then Load fills up to seven award slots from the award-table rows of the
 * KEEP_LOGIN kind. The player's current KEEP_LOGIN award count drives both the progress bar fill
 * and the x position of the m_SD sprite. That position is set directly, or walked one step forward
 * by ShowSDWalk when a newly received award is passed in. Clicking a slot calls AwardClick, which
 * fills the name and detail labels, and ShowKeepEffect lists a received award in a common ask
 * window.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using TELRELIN.Gamescp;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ContinueLogin : MonoBehaviour
{
	[HideInInspectorAttribute]
	public MainScreenControll m_MainScreenControl;
    /// <summary>
    /// One slot per day; Load fills at most seven of them in award-table order and leaves any
    /// others as they are.
    /// </summary>
    public MonthLoginItemSet[] m_AllAwardSet = new MonthLoginItemSet[7];

    public UILabel m_AwardName;
    public UILabel m_AwardDetail;

    public UISprite m_HeroEffect;
    public UISprite m_ProgressBar;
    public UISprite m_Close;
    public GameObject m_Black;

    public UISprite m_SD;

    public GameObject m_OtherObjs;

    private _MONTHDATA_ m_MonthData;
    /// <summary>
    /// m_Point is the fill for day one and m_Route the added fill per further day, so day n fills
    /// m_Point + (n - 1) * m_Route; day 7 gives 0.022 + 6 * 0.163 = 1.0, a full bar.
    /// </summary>
    private float m_Point = 0.022f;
    private float m_Route = 0.163f;

    /// <summary>
    /// Local x of m_SD for days 1 to 7, indexed by day count minus one, so a count used here must
    /// lie within 1..7.
    /// </summary>
    private float[] m_SDXpos = new float[] { -381, -255, -126, 0, 133, 260, 390 };
	
    //事件监听
    private void Init()
    {
        // Both the close sprite and the dark backdrop dismiss the dialog through Close.
        UIEventListener.Get(m_Close.gameObject).onClick = Close;
        UIEventListener.Get(m_Black).onClick = Close;

        StartCoroutine(ShowDialogEffect());
    }

    private void Resume()
    {
    }

    //打开
    public void Open(M2C_SaveAward data = null)
    {
        Init();
        Load(data);
    }

    //加载数据
    public void Load(M2C_SaveAward data = null)
    {
        // All award-table rows whose FinType is KEEP_LOGIN, in the order the table returns them;
        // slot i shows the i-th of these.
        List<_AWARDDATA_> allAwards = _GAMEDATA_<uint, _AWARDDATA_>.GetDataList().ToList().FindAll(r => r.FinType == _AWARDDATA_.AwardFinType.KEEP_LOGIN);

        for (int i = 0; i < allAwards.Count && i < 7; i++)
        {
            if (allAwards[i] == null)
                continue;

            m_AllAwardSet[i].SetKeepLoginData(allAwards[i].id);
            m_AllAwardSet[i].gameObject.SetActive(true);
            m_AllAwardSet[i].m_ClickFunc = AwardClick;

            // Only slots whose m_OK marker is active get ClickEvent fired and can carry the
            // just-received award effect.
            if (m_AllAwardSet[i].m_OK.gameObject.activeSelf)
            {
                m_AllAwardSet[i].ClickEvent();
                if (data != null && data.uAwardID == allAwards[i].id)
                {
                    m_AllAwardSet[i].m_ShowKeepEffectFunc = ShowKeepEffect;
                    // StartCoroutine runs ShowSDWalk up to its first yield while this argument is
                    // evaluated, so the sprite and bar are already at the previous day's spot
                    // before ShowEffectForKeep receives the Coroutine handle.
                    m_AllAwardSet[i].ShowEffectForKeep(data, StartCoroutine(ShowSDWalk()));
                }
            }
        }

        //显示当前应位于的坐标

        if (data == null)
        {
            // Without a received award the sprite and bar jump straight to the current count:
            // count 3 gives fill 0.022 + 2 * 0.163 = 0.348 and x = m_SDXpos[2] = -126, while count
            // 0 empties the bar and leaves the sprite where it is.
            float showfillpos = 0;
            int keeploginnum = GData.PlayerParams.GetAwardCount((int)_AWARDDATA_.AwardFinType.KEEP_LOGIN);
            if (keeploginnum == 0)
                showfillpos = 0;
            else
                showfillpos = m_Point + (keeploginnum - 1) * m_Route;

            if (keeploginnum > 0)
                m_SD.gameObject.transform.localPosition = new Vector3(m_SDXpos[keeploginnum - 1], m_SD.gameObject.transform.localPosition.y, m_SD.gameObject.transform.localPosition.z);
            m_ProgressBar.fillAmount = showfillpos;
        }
    }

    /// <summary>
    /// Animates one day of progress by placing the sprite and bar at the previous count, then
    /// moving both forward in ten equal steps 0.03 seconds apart. For count 3 the bar goes from
    /// 0.185 to 0.348 in steps of 0.0163, and the sprite goes from x -255 to -126 in steps of 12.9.
    /// A count of 0 does nothing, and a count of 1 sets day one directly with no animation because
    /// there is no earlier position.
    /// </summary>
    IEnumerator ShowSDWalk()
    {
        float preProgressVal = 0;
        float nowProgressVal = 0;

        int nowKeepLoginVal = GData.PlayerParams.GetAwardCount((int)_AWARDDATA_.AwardFinType.KEEP_LOGIN);

        if (nowKeepLoginVal == 0)
        {
            nowProgressVal = 0;
            preProgressVal = 0;
            yield break;
        }
        else if (nowKeepLoginVal == 1)
        {
            preProgressVal = 0;
            nowProgressVal = m_Point + (nowKeepLoginVal - 1) * m_Route;

            m_SD.gameObject.transform.localPosition = new Vector3(m_SDXpos[nowKeepLoginVal - 1], m_SD.gameObject.transform.localPosition.y, m_SD.gameObject.transform.localPosition.z);
            m_ProgressBar.fillAmount = nowProgressVal;

            yield break;
        }
        else
        {
            preProgressVal = m_Point + (nowKeepLoginVal - 2) * m_Route;
            nowProgressVal = m_Point + (nowKeepLoginVal - 1) * m_Route;
        }

        float stepProgress = (nowProgressVal - preProgressVal) / 10;
        float stepLocal = (m_SDXpos[(nowKeepLoginVal - 1)] - m_SDXpos[(nowKeepLoginVal - 2)]) / 10;

        m_SD.gameObject.transform.localPosition = new Vector3(m_SDXpos[nowKeepLoginVal - 2], m_SD.gameObject.transform.localPosition.y, m_SD.gameObject.transform.localPosition.z);
        m_ProgressBar.fillAmount = preProgressVal;

        for (int i = 0; i < 10; i++)
        {
            // Steps are added to the current values, so the end point depends on the start
            // position set just above the loop.
            m_SD.gameObject.transform.localPosition = m_SD.gameObject.transform.localPosition + new Vector3(stepLocal, 0, 0);
            m_ProgressBar.fillAmount = m_ProgressBar.fillAmount + stepProgress;
            yield return new WaitForSeconds(0.03f);
        }

    }

    //关闭
    private void Back()
    {
        // g_Lock is a shared static guard: while it is held the request is ignored, and it is
        // released again before the object is destroyed.
        if (MainScreenControll.g_Lock)
            return;

        MainScreenControll.g_Lock = true;

        Resume();

        MainScreenControll.g_Lock = false;

        Destroy(this.gameObject);
    }

    /// <summary>
    /// Fills the labels from m_MonthData and does nothing while it is unset. Only the first reward
    /// kind with a positive value is shown, in the order Reputation, Money, Point, AP, Exp, first
    /// item, then first equip. If none applies, or the item or equip id has no table entry, the
    /// detail label keeps its previous text.
    /// </summary>
    public void OpenTodayAward()
    {
        if (m_MonthData == null)
        {
            return;
        }
        m_AwardName.text = _GAMEDATA_<_STRINGDATA_>.GetData(651).pString;
        if (m_MonthData.Reputation > 0)
            m_AwardDetail.text = string.Format(_GAMEDATA_<_STRINGDATA_>.GetData(652).pString, m_MonthData.Reputation);
        else if (m_MonthData.Money > 0)
            m_AwardDetail.text = string.Format(_GAMEDATA_<_STRINGDATA_>.GetData(653).pString, m_MonthData.Money);
        else if (m_MonthData.Point > 0)
            m_AwardDetail.text = string.Format(_GAMEDATA_<_STRINGDATA_>.GetData(654).pString, m_MonthData.Point);
        else if (m_MonthData.AP > 0)
            m_AwardDetail.text = string.Format(_GAMEDATA_<_STRINGDATA_>.GetData(655).pString, m_MonthData.AP);
        else if (m_MonthData.Exp > 0)
            m_AwardDetail.text = string.Format(_GAMEDATA_<_STRINGDATA_>.GetData(656).pString, m_MonthData.Exp);
        else if (m_MonthData.Item.Length >= 1)
        {
            _ITEMDATA_ dataItem = _GAMEDATA_<_ITEMDATA_>.GetData(m_MonthData.Item[0]);
            if (dataItem != null)
                m_AwardDetail.text = string.Format(_GAMEDATA_<_STRINGDATA_>.GetData(657).pString, dataItem.pName);
            else
            {
            }
        }
        else if (m_MonthData.Equip.Length >= 1 && m_MonthData.EquipRank.Length >= 1)
        {
            _EQUIPDATA_ dataEquip = _GAMEDATA_<_EQUIPDATA_>.GetData(m_MonthData.Equip[0]);
            if (dataEquip != null)
                m_AwardDetail.text = string.Format(_GAMEDATA_<_STRINGDATA_>.GetData(658).pString, m_MonthData.EquipRank[0], dataEquip.pName);
        }
        else
        {
        }
    }

    private void CloseTodayAward()
    {
    }

    void Close(GameObject go)
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Handles a slot click with the clicked award's id by clearing the selection mark on every
    /// slot, then showing the award name and one detail line. The detail follows the same priority
    /// as OpenTodayAward but uses strings 660 to 665, and item rewards show the bare item name. An
    /// id with no table entry leaves everything untouched.
    /// </summary>
    void AwardClick(uint AwardID)
    {
        _AWARDDATA_ awardData = _GAMEDATA_<_AWARDDATA_>.GetData(AwardID);
        if (awardData == null)
            return;

        for (int i = 0; i < m_AllAwardSet.Length; i++)
        {
            m_AllAwardSet[i].ShowSelect(false);
        }

        int nPos = (int)AwardID;
        nPos -= 200;
        if (nPos < 0)
            nPos += 100;

        m_AwardName.text = awardData.Name;
        if (awardData.Reputation > 0)
            m_AwardDetail.text = string.Format(_GAMEDATA_<_STRINGDATA_>.GetData(660).pString, awardData.Reputation);
        else if (awardData.Money > 0)
            m_AwardDetail.text = string.Format(_GAMEDATA_<_STRINGDATA_>.GetData(661).pString, awardData.Money);
        else if (awardData.Point > 0)
            m_AwardDetail.text = string.Format(_GAMEDATA_<_STRINGDATA_>.GetData(662).pString, awardData.Point);
        else if (awardData.AP > 0)
            m_AwardDetail.text = string.Format(_GAMEDATA_<_STRINGDATA_>.GetData(663).pString, awardData.AP);
        else if (awardData.Exp > 0)
            m_AwardDetail.text = string.Format(_GAMEDATA_<_STRINGDATA_>.GetData(664).pString, awardData.Exp);
        else if (awardData.Item.Length >= 1)
        {
            _ITEMDATA_ dataItem = _GAMEDATA_<_ITEMDATA_>.GetData(awardData.Item[0]);
            if (dataItem != null)
                m_AwardDetail.text = dataItem.pName;
            else
            {
            }
        }
        else if (awardData.Equip.Length >= 1 && awardData.EquipRank.Length >= 1)
        {
            _EQUIPDATA_ dataEquip = _GAMEDATA_<_EQUIPDATA_>.GetData(awardData.Equip[0]);
            if (dataEquip != null)
                m_AwardDetail.text = string.Format(_GAMEDATA_<_STRINGDATA_>.GetData(665).pString, awardData.EquipRank[0], dataEquip.pName);
        }
        else
        {
        }
    }

    /// <summary>
    /// Builds one line for each positive field of the received award (AP, Exp, FreePoint,
    /// Reputation), then one per hero and per item, then Money, each ending in a newline. It then
    /// opens a common ask window with that text and SendClose as its callback.
    /// </summary>
    private void ShowKeepEffect(M2C_SaveAward recvparam)
    {
        string strText = string.Empty;
        if (recvparam.AP > 0)
            strText += string.Format(_STRINGDATA_.GetString((int)_STRINGDATA_.STRING_INFO.MEAWARD_01), recvparam.AP) + "\n";
        if (recvparam.Exp > 0)
            strText += string.Format(_STRINGDATA_.GetString((int)_STRINGDATA_.STRING_INFO.MEWARD_02), recvparam.Exp) + "\n";
        if (recvparam.FreePoint > 0)
            strText += string.Format(_STRINGDATA_.GetString((int)_STRINGDATA_.STRING_INFO.MEWARD_03), recvparam.FreePoint) + "\n";
        if (recvparam.Reputation > 0)
            strText += string.Format(_STRINGDATA_.GetString((int)_STRINGDATA_.STRING_INFO.MEWARD_04), recvparam.Reputation) + "\n";
        if (recvparam.Hero.Length > 0)
        {
	        foreach (DB_HERO_DATA dbHero in recvparam.Hero)
	        {
		        strText += _STRINGDATA_.GetString((int)_STRINGDATA_.STRING_INFO.MEWARD_07) + dbHero.HeroData.pName + "\n";
	        }
        }

        if (recvparam.Item.Length > 0)
	    {
		    foreach (DB_ITEM_DATA dbItem in recvparam.Item)
		    {
			    strText += _STRINGDATA_.GetString((int)_STRINGDATA_.STRING_INFO.MEWARD_08) + dbItem.ItemData.pName + "\n";
		    }
	    }

        if (recvparam.Money > 0)
            strText += string.Format(_STRINGDATA_.GetString((int)_STRINGDATA_.STRING_INFO.MEWARD_05), recvparam.Money) + "\n";

        CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<_STRINGDATA_>.GetData(4802).pString, strText, SendClose, null);
    }

    /// <summary>
    /// Callback for the reward window; it does no work and returns true.
    /// </summary>
    public bool SendClose()
    {
        return true;
    }

    /// <summary>
    /// Pop-in effect: m_OtherObjs, which must carry a UIPanel, starts at scale 0.1 and alpha 0, and
    /// both grow by 0.1 per frame until alpha reaches 1, about ten frames. The final assignment
    /// pins the scale at exactly 1 after the accumulated additions.
    /// </summary>
    IEnumerator ShowDialogEffect()
    {
        m_OtherObjs.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
        UIPanel up = m_OtherObjs.GetComponent<UIPanel>();
        up.alpha = 0f;
        while (up.alpha < 1f)
        {
            m_OtherObjs.transform.localScale += new Vector3(0.1f, 0.1f, 0.0f);
            up.alpha += 0.1f;
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForEndOfFrame();
        m_OtherObjs.transform.localScale = new Vector3(1, 1f, 1f);
    }
}
