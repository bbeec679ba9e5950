using UnityEngine;

/// <summary>
/// The hit hero's reaction: it plays its hurt animation and its picture is squeezed to
/// nParam[1]% x nParam[2]% of its size, growing back over nParam[0] ms (no squeeze when both are
/// 0); then it stands again.
/// </summary>
public class EffectDefenderScale : EffectBase
{
	Vector3 m_BaseScale = Vector3.one;
	Vector3 m_HitScale = Vector3.one;

	protected override void OnStart()
	{
		m_Adventure.SetHurt();
		if (m_Adventure.m_iHP > 0)
		{
			m_Adventure.m_NextState = HeroObj.HeroState.Stay;
			m_Adventure.m_fStateTime = Time.time + m_EffectData.nParam[0] / 1000f;
		}
		if (m_Adventure.m_HeroObj != null)
		{
			m_BaseScale = m_Adventure.m_HeroObj.transform.localScale;
			if (m_EffectData.nParam[1] > 0 || m_EffectData.nParam[2] > 0)
			{
				m_HitScale = new Vector3(m_EffectData.nParam[1] / 100f, m_EffectData.nParam[2] / 100f, 1f);
			}
		}
	}

	protected override void OnUpdate(float time)
	{
		bool end = (time * 1000) >= m_EffectData.nParam[0];
		if (m_Adventure.m_HeroObj != null)
		{
			m_Adventure.m_HeroObj.transform.localScale = Vector3.Scale(m_BaseScale, end ? Vector3.one : Vector3.Lerp(m_HitScale, Vector3.one, time * 1000 / m_EffectData.nParam[0]));
		}
		if (end)
		{
			Destroy(this);
		}
	}
}
