/*
 * Spawns a particle prefab named by pParam at the target point inside the battle window's effect
 * area. It exposes its transform, particle systems, emitters and materials so that other effects
 * can drive it through m_CreateParticle. If the object is destroyed, this component removes
 * itself. When m_bEndShow is set or Interrupt is called, the base end effect runs and then
 * BackAction destroys the object, its materials and this component.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectPointParticle : EffectBase
{
	protected GameObject m_GO;
	protected ParticleSystem[] m_ParticleSystems;
	protected ParticleEmitter[] m_ParticleEmitters;
	protected List<Material> m_Materials;
	
	public override Transform GetTransform()
	{
		return m_GO == null ? null : m_GO.transform;
	}
	
	public override ParticleSystem[] GetParticleSystems()
	{
		return m_ParticleSystems;
	}
	
	public override ParticleEmitter[] GetParticleEmitters()
	{
		return m_ParticleEmitters;
	}
	
	/// <summary>
	/// Built once and cached; per-renderer material instances are returned, so changing them affects
	/// only this effect's particles.
	/// </summary>
	public override List<Material> GetMaterials()
	{
		if (m_Materials == null)
		{
			m_Materials = new List<Material>();
			foreach (ParticleSystem particleSystem in m_ParticleSystems)
			{
				m_Materials.AddRange(particleSystem.GetComponent<ParticleSystemRenderer>().materials);
			}
			foreach (ParticleEmitter particleEmitter in m_ParticleEmitters)
			{
				m_Materials.AddRange(particleEmitter.GetComponent<ParticleRenderer>().materials);
			}
		}
		return m_Materials;
	}
	
	public override bool IsMirror()
	{
		// A positive nParam[0] marks the effect as mirrorable: the object turns 180 degrees about
		// y when ScaleBase.x is negative, and scale effects multiply by ScaleBase.
		return m_EffectData.nParam[0] > 0;
	}

	protected override void OnStart()
	{
		// The loaded asset serves only as a template; it is cloned below, and m_GO then refers to
		// the copy.
		m_GO = GData.dataLoadManager.LoadObject(m_EffectData.pParam);
		
		if (m_GO == null)
		{
			Destroy(this);
			return;
		}
		
		m_GO = Instantiate(m_GO) as GameObject;
		if (IsMirror() && m_Adventure.ScaleBase.x < 0)
		{
			m_GO.transform.localRotation = Quaternion.Euler(0, 180, 0);
		}
		NGUITools.SetLayer(m_GO, LayerMask.NameToLayer("Main"));
		m_GO.SetActive(true);
		// These are gathered from the clone, so GetMaterials later reads the copy's renderers.
		m_ParticleSystems = m_GO.GetComponentsInChildren<ParticleSystem>();
		m_ParticleEmitters = m_GO.GetComponentsInChildren<ParticleEmitter>();
		RenderQueueController.AddRenderQueueController(m_GO);	
		// Parenting comes before the localPosition writes, so the coordinates below are relative
		// to the effect area.
		m_GO.transform.parent = m_BattleWnd.m_EffectArea.transform;

		// A positive nParam[5] uses m_vTarPos as is. Otherwise, when the target hero is live, y is
		// offset by that hero's stored position. In every case z is shifted by nParam[3].
		if (m_EffectData.nParam[5] > 0)
		{
			m_GO.transform.localPosition = new Vector3(m_Adventure.m_vTarPos.x, m_Adventure.m_vTarPos.y, m_Adventure.m_vTarPos.z + m_EffectData.nParam[3]);
		}
		else
		{
			if (m_Adventure.m_TarHeroID != 0 && m_BattleWnd.m_HeroObjs.ContainsKey(m_Adventure.m_TarHeroID))
			{
				m_GO.transform.localPosition = new Vector3(m_Adventure.m_vTarPos.x, m_BattleWnd.m_HeroObjs[m_Adventure.m_TarHeroID].m_HeroObjPos.y + m_Adventure.m_vTarPos.y, m_Adventure.m_vTarPos.z + m_EffectData.nParam[3]);
			}
			else
			{
				m_GO.transform.localPosition = new Vector3(m_Adventure.m_vTarPos.x, m_Adventure.m_vTarPos.y, m_Adventure.m_vTarPos.z + m_EffectData.nParam[3]);
			}
		}
    }
	
	protected override void OnUpdate(float time)
	{
		if (m_GO == null)
		{
			Destroy(this);
		}

		if (m_bEndShow)
		{
			Interrupt();
		}
	}

	public override void Interrupt()
	{
		StartCoroutine(ShowEndEffect(BackAction));
	}

	void BackAction()
	{
		if (m_GO != null)
		{
			Destroy(m_GO);
		}
		
		// m_Materials stays null unless GetMaterials was called at some point.
		DestroyMaterials(m_Materials);
		
		Destroy(this);
	}
}
