using UnityEngine;

/// <summary>
/// A particle carried by a projectile (FlyObj) at its mirrored offset nParam[1..3]. Once the
/// projectile has arrived (m_CanDelete) it is held nParam[5] ms, plays its end and takes the
/// projectile away with it.
/// </summary>
public class EffectFlyObjectParticle : EffectThrowParticle
{
	FlyObj m_FlyObj;

	protected override void OnStart()
	{
		m_FlyObj = GetComponent<FlyObj>();
		GameObject prefab = GData.dataLoadManager.LoadObject(m_EffectData.pParam);
		if (prefab == null)
		{
			Destroy(this);
			return;
		}

		m_GO = Instantiate(prefab) as GameObject;
		if (IsMirror() && m_FlyObj.ScaleBase.x < 0)
		{
			m_GO.transform.localRotation = Quaternion.Euler(0, 180, 0);
		}
		NGUITools.SetLayer(m_GO, LayerMask.NameToLayer("Main"));
		m_GO.SetActive(true);
		m_ParticleSystems = m_GO.GetComponentsInChildren<ParticleSystem>();
		m_ParticleEmitters = m_GO.GetComponentsInChildren<ParticleEmitter>();
		RenderQueueController.AddRenderQueueController(m_GO);
		// A child of the projectile, so it flies with it and goes when the projectile goes.
		m_GO.transform.parent = transform;
		m_GO.transform.localPosition = Vector3.Scale(m_FlyObj.ScaleBase, new Vector3(m_EffectData.nParam[1], m_EffectData.nParam[2], m_EffectData.nParam[3]));
	}

	protected override void OnUpdate(float time)
	{
		base.OnUpdate(time);
		if (m_CanDelete && (time * 1000) >= m_EffectData.nParam[5])
		{
			Interrupt();
		}
	}

	public override void Interrupt()
	{
		StartCoroutine(ShowEndEffect(RemoveFlyObj));
	}

	void RemoveFlyObj()
	{
		m_BattleWnd.DestroyFlyObjs(m_FlyObj.m_FlyObjID);
	}
}
