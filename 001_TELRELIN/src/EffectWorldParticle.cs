/*
 * Shows a particle effect in the 2D battle world and removes it when the effect is told to end.
 * OnStart loads the prefab named by pParam and places a copy of it under the battle window's
 * effect area. It mirrors the copy when needed and caches the copy's particle systems and legacy
 * emitters. OnUpdate polls m_bEndShow and calls Interrupt, which runs ShowEndEffect with
 * BackAction as its callback. BackAction then destroys the instance, the materials that
 * GetMaterials collected, and this component.
 */
using TELRELIN.Battle;
using TELRELIN.Battle.Effect;
using TELRELIN.Battle.Props;
using TELRELIN.GameData;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 2D世界上面的粒子特效
/// </summary>
public class EffectWorldParticle : EffectBase
{
    /// <summary>
    /// 特效对象
    /// </summary>
    protected GameObject m_GO = null;
    /// <summary>
    /// 特效粒子
    /// </summary>
    protected ParticleSystem[] m_ParticleSystems;
    /// <summary>
    /// 粒子发射器
    /// </summary>
    protected ParticleEmitter[] m_ParticleEmitters;
    /// <summary>
    /// 当前使用的材质
    /// </summary>
    protected List<Material> m_Materials = null;


    /// <summary>
    /// 获取特效组件
    /// </summary>
    /// <returns></returns>
    public override Transform GetTransform()
    {
        // Returns null until OnStart has created the instance, and also after the prefab failed to
        // load.
        return m_GO == null ? null : m_GO.transform;
    }
    /// <summary>
    /// 获取自身粒子系统
    /// </summary>
    /// <returns></returns>
    public override ParticleSystem[] GetParticleSystems()
    {
        return m_ParticleSystems;
    }
    /// <summary>
    /// 获取自身粒子发射器系统
    /// </summary>
    /// <returns></returns>
    public override ParticleEmitter[] GetParticleEmitters()
    {
        return m_ParticleEmitters;
    }
    /// <summary>
    /// 获取当前使用的所有材质
    /// </summary>
    /// <returns></returns>
    public override List<Material> GetMaterials()
    {
        // The list is built on the first call only and reused after that, so OnStart must already
        // have filled both arrays.
        if (m_Materials == null)
        {
            m_Materials = new List<Material>();
            foreach (ParticleSystem pPs in m_ParticleSystems)
            {
                // Uses per-renderer material instances, so a change made through this list reaches
                // only this effect's particles.
                m_Materials.AddRange(pPs.GetComponent<ParticleSystemRenderer>().materials);
            }

            foreach (ParticleEmitter pPe in m_ParticleEmitters)
            {
                m_Materials.AddRange(pPe.GetComponent<ParticleRenderer>().materials);
            }
        }

        return m_Materials;
    }

    /// <summary>
    /// 是否为镜像
    /// </summary>
    /// <returns></returns>
    public override bool IsMirror()
    {
        // Any positive nParam[0] turns mirroring on; zero or a negative value leaves it off.
        return m_EffectData.nParam[0] > 0;
    }
    /// <summary>
    /// 初始化
    /// </summary>
    protected override void OnStart()
    {
		// The loaded object is only a template; the scene gets the copy made by Instantiate below.
		m_GO = GData.dataLoadManager.LoadObject(m_EffectData.pParam);
		if (m_GO == null)
        {
            // If the load fails, the component removes itself before any instance or particle
            // arrays exist.
            Destroy(this);
            return;
        }
		m_GO = Instantiate(m_GO) as GameObject;

        // Mirroring needs both the data flag and a negative x in m_Adventure.ScaleBase. For
        // example, nParam[0]=1 with ScaleBase.x=-1 turns the effect 180° about Y, but
        // ScaleBase.x=1 leaves it unrotated.
        if (IsMirror() && m_Adventure.ScaleBase.x < 0)
        {
            m_GO.transform.localRotation = Quaternion.Euler(new Vector3(0,180,0));
        }

        NGUITools.SetLayer(m_GO, LayerMask.NameToLayer("Main"));

        m_GO.SetActive(true);
        // Both lookups run after SetActive(true) because GetComponentsInChildren without
        // includeInactive skips inactive objects.
        m_ParticleSystems = m_GO.GetComponentsInChildren<ParticleSystem>();
        m_ParticleEmitters = m_GO.GetComponentsInChildren<ParticleEmitter>();
        RenderQueueController.AddRenderQueueController(m_GO);

        // The parent is set first, so nParam[1..3] are read as coordinates inside the effect area.
        m_GO.transform.parent = m_BattleWnd.m_EffectArea.transform;
        m_GO.transform.localPosition = new Vector3(m_EffectData.nParam[1], m_EffectData.nParam[2], m_EffectData.nParam[3]);
    }
    /// <summary>
    /// 刷新
    /// </summary>
    /// <param name="time"></param>
    protected override void OnUpdate(float time)
    {
        if (m_GO == null)
        {
            UnityEngine.Object.Destroy(this);
        }

        if (m_bEndShow)
        {
            Interrupt();
        }
    }


    /// <summary>
    /// 开始中断
    /// </summary>
    public override void Interrupt()
    {
        // Cleanup is deferred: it happens only when ShowEndEffect invokes BackAction.
        StartCoroutine(ShowEndEffect(BackAction));
    }
    /// <summary>
    /// 被中断要执行的函数
    /// </summary>
    void BackAction()
    {
        if (m_GO != null)
        {
            UnityEngine.Object.Destroy(m_GO);
        }
        DestroyMaterials(m_Materials);
        UnityEngine.Object.Destroy(this);
    }
}
