/*
 * Spawns a particle prefab named by pParam as a child of the adventure object, at offset
 * nParam[1..3] scaled by ScaleBase, so it moves with that object. It exposes its transform,
 * particle systems, emitters and materials for other effects to drive through m_CreateParticle.
 * When it ends, the base end effect runs, then BackAction destroys the object, its materials and
 * this component.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectThrowParticle : EffectBase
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
	/// Material instances are collected from every renderer on the first call; later calls return
	/// the same list, which BackAction destroys.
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
		// A positive nParam[0] turns the object 180 degrees about y when ScaleBase.x is negative,
		// and makes scale effects apply ScaleBase.
		return m_EffectData.nParam[0] > 0;
	}

	protected override void OnStart()
	{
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
		m_ParticleSystems = m_GO.GetComponentsInChildren<ParticleSystem>();
		m_ParticleEmitters = m_GO.GetComponentsInChildren<ParticleEmitter>();
		RenderQueueController.AddRenderQueueController(m_GO);
		// The object is parented to the adventure object rather than the effect area, so its local
		// offset follows that object's position.
		m_GO.transform.parent = m_Adventure.transform;
		// Scaling by ScaleBase flips the x offset when ScaleBase.x is negative; for example, (50,
		// 20, 0) with ScaleBase (-1, 1, 1) gives (-50, 20, 0).
		m_GO.transform.localPosition = Vector3.Scale(m_Adventure.ScaleBase, new Vector3(m_EffectData.nParam[1], m_EffectData.nParam[2], m_EffectData.nParam[3]));
    }

	protected override void OnUpdate(float time)
	{
		// The object can be destroyed by another effect, such as a remove effect, and that ends
		// this component too.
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
		// BackAction is passed as the callback to the base class's ShowEndEffect coroutine, so the
		// cleanup waits for the end effect.
		StartCoroutine(ShowEndEffect(BackAction));
	}

	void BackAction()
	{
		if (m_GO != null)
		{
			Destroy(m_GO);
		}

		DestroyMaterials(m_Materials);

		Destroy(this);
	}
}
