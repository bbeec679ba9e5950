using UnityEngine;

/// <summary>
/// Shakes the battle window for nParam[0] ms by up to nParam[1] units, fading out, then puts it
/// back where it was.
/// </summary>
public class EffectEarthQuake : EffectBase
{
	Vector3 m_Origin;

	protected override void OnStart()
	{
		m_Origin = m_BattleWnd.transform.localPosition;
	}

	protected override void OnUpdate(float time)
	{
		if ((time * 1000) < m_EffectData.nParam[0] && !m_bEndShow)
		{
			float range = m_EffectData.nParam[1] * (1f - time * 1000 / m_EffectData.nParam[0]);
			m_BattleWnd.transform.localPosition = m_Origin + new Vector3(Utility.GetRandomFloat(-range, range), Utility.GetRandomFloat(-range, range), 0f);
		}
		else
		{
			m_BattleWnd.transform.localPosition = m_Origin;
			Destroy(this);
		}
	}
}
