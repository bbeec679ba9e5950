/*
 * Fades the alpha of every material on another effect's particles from nParam[1] to nParam[2] over
 * nParam[0] milliseconds, then destroys itself. Both alpha values are on a 0–255 scale.
 */
using UnityEngine;

public class EffectParticleFade : EffectBase
{
	public EffectBase m_CreateParticle;

	protected override void OnUpdate(float time)
	{
		if (m_CreateParticle.GetTransform() != null)
		{
			foreach (Material material in m_CreateParticle.GetMaterials())
			{
				// The current colour is read from _Color, then _TintColor, then falls back to
				// white, so only the alpha is changed.
				Color color = material == null ? Color.white : material.HasProperty("_Color") ? material.GetColor("_Color") : material.HasProperty("_TintColor") ? material.GetColor("_TintColor") : Color.white;

				if (time * 1000 < m_EffectData.nParam[0])
				{
					color.a = Mathf.Lerp(m_EffectData.nParam[1] / 255f, m_EffectData.nParam[2] / 255f, time * 1000 / m_EffectData.nParam[0]);
				}
				else
				{
					color.a = m_EffectData.nParam[2] / 255f;
				}
				
				if (material != null && material.HasProperty("_TintColor"))
				{
					// Materials with _TintColor get half the alpha; for example, a target of 255
					// writes 0.5.
					color.a /= 2f;
				}
				
				if (material != null && material.HasProperty("_Color"))
				{
					material.SetColor("_Color", color);
				}
				
				if (material != null && material.HasProperty("_TintColor"))
				{
					material.SetColor("_TintColor", color);
				}
			}
		}
		
		// On the final frame the else branch has already written the end alpha before this
		// component is destroyed.
		if ((time * 1000) >= m_EffectData.nParam[0])
		{
			Destroy(this);
		}
	}
}
