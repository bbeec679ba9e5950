using UnityEngine;

/// <summary>
/// The attacker plays its attack animation (the row's param names it, e.g. "at2"; "at1" when it
/// names none) and goes back to standing when its attack display time is over.
/// </summary>
public class EffectAttack : EffectBase
{
	protected override void OnStart()
	{
		PlayAnimation();
		// A dead hero keeps the state SetDead queued.
		if (m_Adventure.m_iHP > 0)
		{
			m_Adventure.m_NextState = HeroObj.HeroState.Stay;
			m_Adventure.m_fStateTime = Time.time + m_Adventure.m_fAtkSpeed;
		}
		Destroy(this);
	}

	protected virtual void PlayAnimation()
	{
		string atkType = string.IsNullOrEmpty(m_EffectData.pParam) ? string.Empty : m_EffectData.pParam.Split(',')[0];
		m_Adventure.SetAtk(atkType.StartsWith("at") ? atkType : "at1", 1f);
	}
}
