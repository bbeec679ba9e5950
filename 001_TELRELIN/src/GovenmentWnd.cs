/*
 * Window that lists government notices as a vertical column of BannerLargeObj entries. Load
 * rebuilds the column from the player's government list, and each entry calls BannerLargeAct when
 * it expands or collapses so the entries after it move out of the way. Both back buttons, and a
 * jump from any entry, close the window by destroying it. Start plays a grow-and-fade-in effect on
 * the other panel objects.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class GovenmentWnd : BaseWnd
{
    public GameObject m_BannerLargeBackBtn;
    public GameObject m_BannerLargeBlackBtn;
    public GameObject m_BannerLargeObjGrid;
    public UIScrollView m_BannerLargeScrollView;
    public GameObject m_OtherObjs;
    private List<BannerLargeObj> m_BannerLargeObjs = new List<BannerLargeObj>();

    protected override void Start()
    {
        UIEventListener.Get(m_BannerLargeBackBtn).onClick = OnBannerLargeBackBtn;
        UIEventListener.Get(m_BannerLargeBlackBtn).onClick = OnBannerLargeBackBtn;
        StartCoroutine(ShowDialogEffectForMain());
    }

    /// <summary>
    /// Also called by BannerLargeObj after it navigates elsewhere; it clears the first exclamation
    /// mark on the main screen before destroying the window.
    /// </summary>
    public void OnBannerLargeBackBtn(GameObject go)
    {
        m_MainScreenControll.m_ExclamationMarkSprites[0].SetActive(false);
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Collects every entry after the toggled one in list order. Expanding moves them down 220
    /// units and collapsing moves them back. For example, entry 2 sits at y = -320, and if entry 0
    /// expands it moves to -540.
    /// </summary>
    private void BannerLargeAct(BannerLargeObj iBannerLarge)
    {
        bool bStart = false;
        List<BannerLargeObj> followingObjs = new List<BannerLargeObj>();
        for (int i = 0; i < m_BannerLargeObjs.Count; i++)
        {
            if (bStart)
                followingObjs.Add(m_BannerLargeObjs[i]);

            if (m_BannerLargeObjs[i] == iBannerLarge)
            {
                bStart = true;
            }
        }

        foreach (var item in followingObjs)
        {
            if (iBannerLarge.m_Switch)
            {
                item.transform.localPosition -= new Vector3(0, 220, 0);
            }
            else
            {
                item.transform.localPosition += new Vector3(0, 220, 0);
            }
        }
    }

    public void Load()
    {
        foreach (BannerLargeObj iObj in m_BannerLargeObjs)
        {
            // DestroyImmediate removes the old entries at once, before new ones are added under
            // the same grid.
            DestroyImmediate(iObj.gameObject);
        }
        m_BannerLargeObjs.Clear();
        int sIndex = 0;
        foreach (KeyValuePair<long, DB_GOVERNMENT_DATA> item in GData.PlayerParams.m_GovernmentList)
        {
            var iBannerObj = BannerLargeObj.Create(this, m_BannerLargeObjGrid.transform);
            iBannerObj.gameObject.AddComponent<UIDragScrollView>();
            // Entries are spaced 160 units apart going down: index 0 sits at 0 and index 3 at
            // -480.
            iBannerObj.transform.localPosition = new Vector3(0.0f, (sIndex) * -160, 0);
            iBannerObj.SetData(item.Value, BannerLargeAct);
            m_BannerLargeObjs.Add(iBannerObj);
            sIndex++;
        }
    }

    /// <summary>
    /// Each frame adds 0.1 to alpha and to scale and moves the panel 33 units toward the origin.
    /// Starting from 297, nine steps reach position 0 and a scale of about 1.
    /// </summary>
    private IEnumerator ShowDialogEffectForMain()
    {
        m_OtherObjs.transform.localPosition = new Vector3(297, 297, 0);
        m_OtherObjs.transform.localScale = new Vector3(0.1f, 0.1f, 1);
        UIPanel up = m_OtherObjs.GetComponent<UIPanel>();
        up.alpha = 0.1f;
        while (up.alpha < 1)
        {
            m_OtherObjs.transform.localScale += new Vector3(0.1f, 0.1f, 0);

            m_OtherObjs.transform.localPosition -= new Vector3(33, 33, 0);
            up.alpha += 0.1f;
            yield return new WaitForEndOfFrame();
        }
    }
}
