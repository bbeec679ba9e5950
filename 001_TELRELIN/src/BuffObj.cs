using UnityEngine;
using TELRELIN.GameData;

/// <summary>
/// The icon of one buff over a battle hero (HeroObj.SetBuff); HeroObj removes it once Time.time
/// passes m_DeleteTime. The icon's sprite is named "buff_" and the effect's number.
/// </summary>
public class BuffObj : MonoBehaviour
{
    public UISprite m_BuffPic;

    [HideInInspector]
    public _SKILLDATA_.Effect m_SkillType;
    [HideInInspector]
    public float m_DeleteTime;

    public void SetBuffObj(_SKILLDATA_.Effect skillType, float deleteTime)
    {
        m_SkillType = skillType;
        m_DeleteTime = deleteTime;
        m_BuffPic.spriteName = "buff_" + (byte)skillType;
    }
}
