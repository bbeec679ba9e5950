using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN.GameData;

/// <summary>
/// One row of the effect table played on a battle object. BattleWnd.CreateEffect adds the
/// component and sets m_EffectData; the row starts nStartTime ms after the component starts
/// (OnStart, then SetTarget), and from then on OnUpdate gets the seconds since that moment.
/// </summary>
public class EffectBase : MonoBehaviour
{
    [HideInInspector]
    public _EFFECTDATA_ m_EffectData;
    /// <summary>
    /// Particles made by the same table row share an id; control rows find them by it.
    /// </summary>
    [HideInInspector]
    public long m_EffectID;
    [HideInInspector]
    public long m_TarHeroID;
    [HideInInspector]
    public Vector3 m_TarPos = Vector3.zero;
    /// <summary>
    /// Set when the owner's action is interrupted: particles then play their end and go.
    /// </summary>
    [HideInInspector]
    public bool m_bEndShow = false;
    /// <summary>
    /// Ticks of the moment the clock of this effect counts from.
    /// </summary>
    [HideInInspector]
    public long m_StartTime;
    /// <summary>
    /// Set when the object the effect belongs to is gone (a projectile that arrived).
    /// </summary>
    [HideInInspector]
    public bool m_CanDelete = false;

    /// <summary>
    /// The hero the effect is played on (null on a projectile).
    /// </summary>
    protected HeroObj m_Adventure;
    protected BattleWnd m_BattleWnd;
    bool m_bStarted = false;
    bool m_bEnding = false;

    void Start()
    {
        m_Adventure = GetComponent<HeroObj>();
        m_BattleWnd = BattleWnd.g_Instance;
        m_StartTime = DateTime.Now.Ticks;
    }

    void Update()
    {
        if (m_EffectData == null)
        {
            return;
        }

        float time = (DateTime.Now.Ticks - m_StartTime) / 10000000f - m_EffectData.nStartTime / 1000f;
        if (time < 0f)
        {
            return;
        }

        if (!m_bStarted)
        {
            m_bStarted = true;
            OnStart();
            SetTarget();
        }
        OnUpdate(time);
    }

    protected virtual void OnStart()
    {
    }

    protected virtual void OnUpdate(float time)
    {
    }

    protected virtual void SetTarget()
    {
    }

    /// <summary>
    /// Stops the effect; particles override it to play their end first.
    /// </summary>
    public virtual void Interrupt()
    {
        Destroy(this);
    }

    public virtual bool IsMirror()
    {
        return false;
    }

    /// <summary>
    /// The object the effect shows, or null when it shows none.
    /// </summary>
    public virtual Transform GetTransform()
    {
        return null;
    }

    public virtual ParticleSystem[] GetParticleSystems()
    {
        return new ParticleSystem[0];
    }

    public virtual ParticleEmitter[] GetParticleEmitters()
    {
        return new ParticleEmitter[0];
    }

    public virtual List<Material> GetMaterials()
    {
        return new List<Material>();
    }

    /// <summary>
    /// Destroys the per-renderer material copies that a particle's GetMaterials made, if any.
    /// </summary>
    protected static void DestroyMaterials(List<Material> materials)
    {
        if (materials == null)
            return;
        foreach (Material material in materials)
            Destroy(material);
    }

    /// <summary>
    /// The end of a particle: emission stops, the live particles get nParam[6] ms to fade (rows
    /// made in code may have only six params), then backAction removes the object. A second call
    /// while it runs does nothing.
    /// </summary>
    protected IEnumerator ShowEndEffect(Action backAction)
    {
        if (m_bEnding)
        {
            yield break;
        }
        m_bEnding = true;

        foreach (ParticleSystem particleSystem in GetParticleSystems() ?? new ParticleSystem[0])
        {
            if (particleSystem != null)
            {
                particleSystem.enableEmission = false;
            }
        }
        foreach (ParticleEmitter particleEmitter in GetParticleEmitters() ?? new ParticleEmitter[0])
        {
            if (particleEmitter != null)
            {
                particleEmitter.emit = false;
            }
        }

        if (m_EffectData != null && m_EffectData.nParam.Length > 6 && m_EffectData.nParam[6] > 0)
        {
            yield return new WaitForSeconds(m_EffectData.nParam[6] / 1000f);
        }
        backAction();
    }
}
