/*
 * Fills one dialog log row from dialog data. The speaker type decides the name shown: the player's
 * own name, the name stored in the data, or no name row at all. Narration text is shown as is,
 * while other lines replace "{0}" with the player name.
 */
using System;
using UnityEngine;
using TELRELIN.GameData;

public class DialogLogUnit : MonoBehaviour
{
    public UILabel m_DialogName;
    public UILabel m_DialogContent;
    public GameObject m_DialogNameObj;

    // Use this for initialization
    void Start()
    {

    }
    /// <summary>
    /// 设置文字
    /// </summary>
    /// <param name="aDialog">对话数据</param>
    public void SetData(_DIALOG_ aDialog)
    {
        this.gameObject.SetActive(true);
        string name = string.Empty;
        if (aDialog.cHeroType == _DIALOG_.HeroType.HEROTYPE_MYSELF)
        {
            name = GData.PlayerParams.m_pName;
        }
        else if (aDialog.cHeroType == _DIALOG_.HeroType.HEROTYPE_NORMAL)
        {
            name = aDialog.pName;
        }
        else if (aDialog.cHeroType == _DIALOG_.HeroType.HEROTYPE_NONE)
        {
            // The NONE type hides the name row. The name is still set to empty by the next line.
            m_DialogNameObj.SetActive(false);
        }
        m_DialogName.text = name;
        if (aDialog.cHeroType == _DIALOG_.HeroType.HEROTYPE_NARRATION)
        {
            m_DialogContent.text = aDialog.pTalk;
        }
        else
        {
            // For example, "Hi {0}" becomes "Hi " followed by the player name. Text without "{0}"
            // is copied unchanged.
            if (aDialog.pTalk.IndexOf("{0}") >= 0)
            {
                m_DialogContent.text = string.Format(aDialog.pTalk, GData.PlayerParams.m_pName);
            }
            else
            {
                m_DialogContent.text = aDialog.pTalk;
            }
        }
    }
}
