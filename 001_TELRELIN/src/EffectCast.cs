/// <summary>
/// The attacker plays its cast animation for a skill, then goes back to standing like an attack.
/// </summary>
public class EffectCast : EffectAttack
{
	protected override void PlayAnimation()
	{
		m_Adventure.SetCast();
	}
}
