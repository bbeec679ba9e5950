/*
 * Represents one clickable entry in the settings menu. Create loads the prefab under a parent at
 * its local origin. SetData stores the setting kind and the callback and picks the label text from
 * the string table. Start makes a click on the entry's own object call that callback with the
 * stored kind. MenuWnd creates these entries and passes its SettingAction as the callback.
 */
using UnityEngine;

public class SettingObj : MonoBehaviour
{
    public UILabel m_SettingNameLabel;
    /// <summary>
    /// Null until SetData runs; Click does nothing while it is null.
    /// </summary>
    public System.Action<MenuWnd.SettingType> m_ClickAction;
    private MenuWnd.SettingType m_eSettingType;

    public static SettingObj Create(Transform tParent)
    {
        SettingObj cSettingObj = GData.dataLoadManager.LoadUI<SettingObj>("THSGUIEx/MenuWnd/SettingObj");
        cSettingObj.transform.parent = tParent;
        cSettingObj.transform.localPosition = Vector3.zero;
        return cSettingObj;
    }

    // Use this for initialization
    void Start()
    {
        // Clicks are wired on the entry's own object, and the callback receives the kind stored by
        // SetData.
        UIEventListener.Get(gameObject).onClick = Click;
    }

    void Click(GameObject obj)
    {
        if (m_ClickAction != null)
        {
            m_ClickAction(m_eSettingType);
        }
    }

    public void SetData(MenuWnd.SettingType eSettingType, System.Action<MenuWnd.SettingType> aClick)
    {
        m_eSettingType = eSettingType;
        m_ClickAction = aClick;
        // Each kind maps to its own string id; a value outside these cases leaves the label text
        // unchanged.
        switch (m_eSettingType)
        {
            case MenuWnd.SettingType.Government:
                m_SettingNameLabel.text = TELRELIN.GameData._STRINGDATA_.GetString((uint)Global.eTHSSTRING.eTHS_TISHI_554);
                break;
            case MenuWnd.SettingType.Help:
                m_SettingNameLabel.text = TELRELIN.GameData._STRINGDATA_.GetString((uint)Global.eTHSSTRING.eTHS_MENUWND_HELP);
                break;
            case MenuWnd.SettingType.LoginBoard:
                m_SettingNameLabel.text = TELRELIN.GameData._STRINGDATA_.GetString((uint)Global.eTHSSTRING.eTHS_MENUWND_LOGINBOARD);
                break;
            case MenuWnd.SettingType.ContuneLoginBoard:
                m_SettingNameLabel.text = TELRELIN.GameData._STRINGDATA_.GetString((uint)Global.eTHSSTRING.eTHS_MENUWND_CONTUNELOGINBOARD);
                break;
            case MenuWnd.SettingType.Webside:
                m_SettingNameLabel.text = TELRELIN.GameData._STRINGDATA_.GetString((uint)Global.eTHSSTRING.eTHS_MENUWND_WEBSIDE);
                break;
            case MenuWnd.SettingType.ContuneCode:
                m_SettingNameLabel.text = TELRELIN.GameData._STRINGDATA_.GetString((uint)Global.eTHSSTRING.eTHS_MENUWND_CONTINUECODE);
                break;
            case MenuWnd.SettingType.GetVitem:
                m_SettingNameLabel.text = TELRELIN.GameData._STRINGDATA_.GetString((uint)Global.eTHSSTRING.eTHS_MENUWND_GETVITEM);
                break;
        }
    }
}
