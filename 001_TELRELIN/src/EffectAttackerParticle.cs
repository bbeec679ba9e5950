/// <summary>
/// A particle on the hero the row is played on, at its mirrored offset nParam[1..3] and moving
/// with it; after nParam[4] ms (the length BattleWnd counts for it; 0 = until interrupted) it
/// plays its end and goes.
/// </summary>
public class EffectAttackerParticle : EffectThrowParticle
{
	protected override void OnUpdate(float time)
	{
		base.OnUpdate(time);
		if (m_EffectData.nParam[4] > 0 && (time * 1000) >= m_EffectData.nParam[4])
		{
			m_bEndShow = true;
		}
	}
}
