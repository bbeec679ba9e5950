/*
 * Shows a modal reward dialog built from a prefab. Create rejects RewardType.None, loads the
 * prefab under the main panel and has Init set the texts and button layout. The caller then fills
 * the reward grid by calling the Set method that matches the RewardType given at creation; the
 * other Set methods return without effect. Start wires the sure, cancel and backdrop clicks and
 * plays a scale-and-fade pop-in. The sure button first invokes the stored callback, and then the
 * sure button, the cancel button and the backdrop all destroy the dialog.
 */
using TELRELIN;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AlertRewardWnd : MonoBehaviour
{
    [HideInInspector]
    public AlertRewardWnd.RewardType m_RewardType;
    public UILabel m_TitleLabel;
    public UILabel m_ContentLabel;
    public GameObject m_OtherObjs;
    public UIGrid m_RewardGrid;
    public GameObject m_BlackMark;
    public GameObject m_SureButton;
    public GameObject m_CancelButton;
    /// <summary>
    /// May be null, in which case the sure button only closes the dialog.
    /// </summary>
    private System.Action m_SureClick;

    public static AlertRewardWnd Create(string stTitle, string stContent, AlertRewardWnd.RewardType rewardType, System.Action okAction = null, bool isShowCancelButton = false)
    {
        // None gives no dialog at all, so callers get null here as well as when the prefab fails
        // to load.
        if (rewardType == AlertRewardWnd.RewardType.None)
            return null;
        AlertRewardWnd component = GData.dataLoadManager.LoadUI<AlertRewardWnd>("THSGUIEx/Common/AlertRewardWnd", true);
        if (component == null)
            return null;
        component.transform.SetParent(GData.m_MainPanel.transform);
        component.transform.localPosition = new Vector3(0.0f, 0.0f, -2600f);
        component.Init(stTitle, stContent, rewardType, okAction, isShowCancelButton);
        return component;
    }

    private void Start()
    {
        // Handlers are attached in Start, not in Create. The backdrop behaves exactly like the
        // cancel button.
        UIEventListener.Get(this.m_SureButton).onClick = (UIEventListener.VoidDelegate)(x => this.SureClick());
        UIEventListener.Get(this.m_CancelButton).onClick = (UIEventListener.VoidDelegate)(x => this.CancelClick());
        UIEventListener.Get(this.m_BlackMark).onClick = (UIEventListener.VoidDelegate)(x => this.CancelClick());
        this.StartCoroutine(this.ShowDialogEffect());
    }

    private void Init(string stTitle, string stContent, AlertRewardWnd.RewardType rewardType, System.Action okAction, bool isShowCancelButton)
    {
        this.m_TitleLabel.text = stTitle;
        this.m_ContentLabel.text = stContent;
        this.m_RewardType = rewardType;
        this.m_SureClick = okAction;
        // With a cancel button, both buttons keep their prefab positions. Without one, the cancel
        // button is hidden and the sure button moves to x 0, y -150 under its parent.
        if (isShowCancelButton)
            return;
        this.m_CancelButton.SetActive(false);
        this.m_SureButton.transform.localPosition = new Vector3(0.0f, -150f, 0.0f);
    }

    public void SetResource(ResourceUnit.ResourceType resourceType)
    {
        if (this.m_RewardType != AlertRewardWnd.RewardType.Resource)
            return;
        // Exactly one icon is added, so SetRewardGrid centres it as a count of 1, which puts the
        // grid at x 0.
        ResourceUnit resourceUnit = ResourceUnit.Create(this.m_RewardGrid.transform);
        resourceUnit.transform.localPosition = Vector3.zero;
        resourceUnit.transform.localScale = new Vector3(1f, 1f, 1f);
        resourceUnit.SetData(resourceType);
        this.SetRewardGrid(1);
    }

    public void SetItem(List<TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA> showItemList)
    {
        if (this.m_RewardType != AlertRewardWnd.RewardType.Item)
            return;
        int nNum = 0;
        // showItemList must not be null, because GetEnumerator is called on it directly.
        using (List<TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA>.Enumerator enumerator = showItemList.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA current = enumerator.Current;
                // At most 10 icons are added. The cap is checked before each entry, and null
                // entries or entries without ItemData are skipped without counting toward it.
                if (nNum >= 10)
                    break;
                if (current != null && current.ItemData != null)
                {
                    ItemUnit itemUnit = ItemUnit.Create(this.m_RewardGrid.transform);
                    itemUnit.transform.localPosition = Vector3.zero;
                    itemUnit.transform.localScale = new Vector3(1f, 1f, 1f);
                    itemUnit.SetData(current, (Action<ItemUnit>) null, false);
                    ++nNum;
                }
            }
        }
        // nNum is the number of icons actually created, not the list length.
        this.SetRewardGrid(nNum);
    }

    public void SetEquip(List<TELRELIN.Network.Protocols.GameClient.GameServer.DB_EQUIP_DATA> showEquipList)
    {
        if (this.m_RewardType != AlertRewardWnd.RewardType.Equip)
            return;
        int nNum = 0;
        using (List<TELRELIN.Network.Protocols.GameClient.GameServer.DB_EQUIP_DATA>.Enumerator enumerator = showEquipList.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                TELRELIN.Network.Protocols.GameClient.GameServer.DB_EQUIP_DATA current = enumerator.Current;
                // Same 10-icon cap and skip rule as SetItem, with EquipData as the required field.
                if (nNum >= 10)
                    break;
                if (current != null && current.EquipData != null)
                {
                    EquipUnit equipUnit = EquipUnit.Create(this.m_RewardGrid.transform);
                    equipUnit.SetData(current);
                    equipUnit.transform.localPosition = Vector3.zero;
                    equipUnit.transform.localScale = new Vector3(1f, 1f, 1f);
                    ++nNum;
                }
            }
        }
        this.SetRewardGrid(nNum);
    }

    private void SetRewardGrid(int nNum)
    {
        // Centres short rows. For 1 to 5 icons the grid moves left by half of (n-1) cell widths
        // and is placed at y 50; for example, cellWidth 100 and 3 icons gives x = -(2*100/2) =
        // -100. For 0 or more than 5 icons the position is left as it is and only Reposition runs.
        if (nNum > 0 && nNum <= 5)
        {
            float num = (float) ((nNum - 1) * ((double) this.m_RewardGrid.cellWidth / 2.0));
            this.m_RewardGrid.transform.localPosition = new Vector3(-num, 50f, this.m_RewardGrid.transform.localPosition.z);
        }
        this.m_RewardGrid.Reposition();
    }

    private void SureClick()
    {
        // The callback runs before Destroy is requested, so it can still read this dialog's
        // fields.
        if (this.m_SureClick != null)
            this.m_SureClick();
        UnityEngine.Object.Destroy((UnityEngine.Object) this.gameObject);
    }

    private void CancelClick()
    {
        UnityEngine.Object.Destroy((UnityEngine.Object) this.gameObject);
    }

    private System.Collections.IEnumerator ShowDialogEffect()
    {
        // Starts at 10% scale and zero alpha and adds 0.1 to both each frame. The pop-in therefore
        // lasts about ten frames, the scale ends slightly above 1, and the last line sets it back
        // to 1.
        this.m_OtherObjs.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
        UIPanel uiPanel = this.m_OtherObjs.GetComponent<UIPanel>();
        uiPanel.alpha = 0.0f;
        while ((double) uiPanel.alpha < 1.0)
        {
            this.m_OtherObjs.transform.localScale += new Vector3(0.1f, 0.1f, 0.0f);
            uiPanel.alpha += 0.1f;
            yield return (object)new WaitForEndOfFrame();
        }
        yield return (object)new WaitForEndOfFrame();
        this.m_OtherObjs.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    /// <summary>
    /// Stored as a byte. None is the value Create refuses.
    /// </summary>
    public enum RewardType : byte
    {
        None,
        Resource,
        Item,
        Equip,
    }
}
