/*
 * Help menu shown as one shared window. Create loads it once and parents it. Start wires each
 * topic button to open an explanation window of that topic under m_SubTransform, and a click on
 * the mask destroys the window. Start also plays a short pop-in that grows m_OtherObjs and fades
 * it in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class HelpWnd : BaseWnd
{
    /// <summary>
    /// Shared instance returned by Create. Close destroys its object without clearing this field,
    /// but Unity's equality then treats the field as null, so the next Create loads a new window.
    /// </summary>
    public static HelpWnd m_Instance;
    public Transform m_SubTransform;
    public GameObject m_BattleExplanationButton;
    public GameObject m_ShopExplanationButton;
    public GameObject m_AwardExplanationButton;
    public GameObject m_StageExplanationButton;
    public GameObject m_HeroExplanationButton;
    public GameObject m_WeaponExplanationButton;
    public GameObject m_TownExplanationButton;
    public GameObject m_MaskObject;
    public GameObject m_OtherObjs;

    // Initialize
    void Start()
    {
        UIEventListener.Get(m_BattleExplanationButton).onClick = (GameObject button) =>
        {
            OpenExplanationWindow(ExplanationWnd.ExplanationType.Battle);
        };
        UIEventListener.Get(m_ShopExplanationButton).onClick = (GameObject button) =>
        {
            OpenExplanationWindow(ExplanationWnd.ExplanationType.Shop);
        };
        UIEventListener.Get(m_AwardExplanationButton).onClick = (GameObject button) =>
        {
            OpenExplanationWindow(ExplanationWnd.ExplanationType.Award);
        };
        UIEventListener.Get(m_StageExplanationButton).onClick = (GameObject button) =>
        {
            OpenExplanationWindow(ExplanationWnd.ExplanationType.Stage);
        };
        UIEventListener.Get(m_HeroExplanationButton).onClick = (GameObject button) =>
        {
            OpenExplanationWindow(ExplanationWnd.ExplanationType.Hero);
        };
        UIEventListener.Get(m_WeaponExplanationButton).onClick = (GameObject button) =>
        {
            OpenExplanationWindow(ExplanationWnd.ExplanationType.Weapon);
        };
        UIEventListener.Get(m_TownExplanationButton).onClick = (GameObject button) =>
        {
            OpenExplanationWindow(ExplanationWnd.ExplanationType.Town);
        };

        // Clicking the mask, outside the menu content, closes the whole help window.
        UIEventListener.Get(m_MaskObject).onClick = (GameObject button) =>
        {
            Close();
        };
        StartCoroutine(ShowDialogEffect());
    }

    public static HelpWnd Create(Transform parentTransform)
    {
        // An existing window is returned unchanged, so parentTransform is ignored on later calls.
        if (m_Instance != null)
        {
            return m_Instance;
        }
        m_Instance = GData.dataLoadManager.LoadUI<HelpWnd>("THSGUIEx/HelpWnd/HelpWnd");
        m_Instance.transform.SetParent(parentTransform);
        m_Instance.transform.localPosition = new Vector3(0, 0, -100);
        return m_Instance;
    }

    void OpenExplanationWindow(ExplanationWnd.ExplanationType explanationType)
    {
        ExplanationWnd.Create(m_SubTransform, explanationType);
    }

    void Close()
    {
        if (m_Instance != null)
        {
            DestroyImmediate(m_Instance.gameObject);
        }
    }

    /// <summary>
    /// Starts at scale 0.1 and alpha 0. Each frame then adds 0.1 to both the x/y scale and the
    /// alpha until alpha reaches 1, which takes about ten frames.
    /// </summary>
    IEnumerator ShowDialogEffect()
    {
        m_OtherObjs.transform.localScale = new Vector3(0.1f, 0.1f, 1);
        UIPanel panel = m_OtherObjs.GetComponent<UIPanel>();
        panel.alpha = 0;
        while (panel.alpha < 1)
        {
            m_OtherObjs.transform.localScale = m_OtherObjs.transform.localScale + new Vector3(0.1f, 0.1f, 0);
            panel.alpha += 0.1f;
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForEndOfFrame();
        // Repeated float steps can end slightly off 1, so the scale is set exactly at the end.
        m_OtherObjs.transform.localScale = new Vector3(1, 1, 1);
    }
}
