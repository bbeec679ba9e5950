/// <summary>
/// The hit particle on the hero that is hit (also the death effect HeroObj makes); it behaves
/// like the attacker's particle.
/// </summary>
public class EffectDefenderParticle : EffectAttackerParticle
{
}
