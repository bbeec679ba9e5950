using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Collections;

/// <summary>
/// 秘寶
/// </summary>
public class DataTip : MonoBehaviour
{
    ///// <summary>
    ///// 標題
    ///// </summary>
    public UILabel m_TitleLabel;
    ///// <summary>
    ///// 圖示
    ///// </summary>
    public UISprite m_Pic;
    ///// <summary>
    ///// 名稱
    ///// </summary>
    public UILabel m_nameLabel;
    ///// <summary>
    ///// 確定按鈕
    ///// </summary>
    public GameObject m_OKBtn;
    ///// <summary>
    ///// 前往關卡按鈕
    ///// </summary>
    public GameObject m_FindBtn;
    ///// <summary>
    ///// 灰色的邊框
    ///// </summary>
    public UISprite m_Frame;
    //所有的物件都在裡面，用來做動畫
    public GameObject m_OtherObjs;

    private System.Action m_BackAction;

    /// <summary>
    /// Parsed from the sprite name, so it stays 0 when the name is not numeric.
    /// </summary>
    private uint m_itemid = 0; // 道具ID

    private void Start()
    {
        // A click on the backdrop also closes the tip.
        UIEventListener.Get(gameObject).onClick = CloseWnd;
        UIEventListener.Get(m_OKBtn).onClick = CloseWnd;
        StartCoroutine(ShowDialogEffect());
    }

    public void SetDataTip(byte tType, string sAtlas, string sPic, string sName, System.Action aBackAction = null)
    {
        if (tType == 1) m_TitleLabel.text = _STRINGDATA_.GetString(2027);
        else if (tType == 2) m_TitleLabel.text = _STRINGDATA_.GetString(2028);
        else if (tType == 3) m_TitleLabel.text = _STRINGDATA_.GetString(559);
        m_Pic.atlas = GData.dataLoadManager.LoadAtlas(sAtlas, false);
        m_Pic.spriteName = sPic;
        m_nameLabel.text = sName;
        // The item id is taken from the sprite name, so item icons must be named by their id.
        uint.TryParse(sPic, out m_itemid);
        m_BackAction = aBackAction;

        // The find button is shown only when LibraryWnd is open, but it is wired only for type 2.
        // For other types it keeps whatever handler the prefab already has.
        if (LibraryWnd.g_Instance != null)
        {
            m_FindBtn.SetActive(true);
            m_OKBtn.transform.localPosition = new Vector3(80, -174, -2);
            m_FindBtn.transform.localPosition = new Vector3(-80, -174, -2);
            if (tType == 2)
                UIEventListener.Get(m_FindBtn).onClick = GoFindItemWnd;
        }
        else
        {
            m_FindBtn.SetActive(false);
            m_OKBtn.transform.localPosition = new Vector3(0, -174, -2);
        }
    }
    /// <summary>
    /// 找出關卡並秀出來
    /// </summary>
    private void GoFindItemWnd(GameObject go)
    {
        // The tip is destroyed first. Its fields can still be read for the rest of this call,
        // because Destroy takes effect at the end of the frame.
        Destroy(gameObject);

        SortedList<uint, List<uint>> dicStages = new SortedList<uint, List<uint>>(); // KEY = MAP ID, Value = 難易度

        List<uint> mapIds = new List<uint>();
        if (!_MONSTERDATA_.g_ItemGroup.TryGetValue(m_itemid, out mapIds))
        {
            return;
        }

        // Each drop key packs monster id and difficulty together. For example, 12345 gives monster
        // 1234 at difficulty 5.
        foreach (uint key in mapIds)
        {
            uint mode = key % 10; // 將掉落ID切難易度
            uint targetMonsterId = key / 10; // 將掉落ID切怪物ID
            List<uint> mapdata = new List<uint>();
            if (!_MAPDATA_.g_MonsterIndex.TryGetValue(targetMonsterId, out mapdata))
            {
                continue;
            }
            foreach (uint target in mapdata)
            {
                var m = GData.DB_Map.Find(r => r.uMapXID == target);

                if (m == null)
                {
                    continue;
                }

                // Only stages that are unlocked and have story data are listed.
                if(!m.bIsUnlock())
                {
                    continue;
                }

                MAP_STORY_DATA aMapAreaData = m.StoryData;

                if (aMapAreaData == null)
                {
                    continue;
                }

                // Map ids are kept sorted, and each one collects its distinct difficulties.
                if (dicStages.ContainsKey(target))
                {
                    if (!dicStages[target].Contains(mode))
                    {
                        dicStages[target].Add(mode);
                    }
                }
                else
                {
                    List<uint> mapDefficults = new List<uint>();
                    mapDefficults.Add(mode);
                    dicStages.Add(target, mapDefficults);
                }
            }
        }
        // When no stage qualifies, nothing opens, and the tip is already gone.
        if (dicStages.Count <= 0)
        {
            return;
        }
        MainScreenControll.g_Instance.m_NextWnd = FindItemStageWnd.CreateFindItemStageWnd(m_itemid, dicStages);

        MainScreenControll.g_Instance.m_NextWnd.transform.parent = MainScreenControll.g_Instance.transform;
        MainScreenControll.g_Instance.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        // The next window stays hidden until the current window's Leave finishes, or until
        // NextStep runs when no window is open.
        MainScreenControll.g_Instance.m_NextWnd.gameObject.SetActive(false);

        if (MainScreenControll.g_Instance.m_NowWnd != null)
        {
            MainScreenControll.g_Instance.m_NowWnd.Leave();
        }
        else {
            MainScreenControll.g_Instance.NextStep();
        }
    }

    void CloseWnd(GameObject obj)
    {
        if (m_BackAction != null)
            m_BackAction();
        Destroy(gameObject);
    }

    IEnumerator ShowDialogEffect()
    {
        m_OtherObjs.transform.localScale = new Vector3(0.1f, 0.1f, 1);
        UIPanel up = m_OtherObjs.GetComponent<UIPanel>();
        up.alpha = 0;
        // Alpha and scale both grow by 0.1 per frame. Starting from 0.1, this takes about ten
        // frames, after which the scale is set to exactly 1 to remove float drift.
        while (up.alpha < 1)
        {
            m_OtherObjs.transform.localScale += new Vector3(0.1f, 0.1f, 0);
            up.alpha += 0.1f;
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForEndOfFrame();
        m_OtherObjs.transform.localScale = new Vector3(1, 1, 1);
        yield break;
    }
}
