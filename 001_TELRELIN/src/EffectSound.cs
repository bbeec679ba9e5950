/*
 * Plays a sound named by pParam once and destroys itself. For a critical hit it first tries the
 * same name with a trailing underscore, and falls back to the plain name when that clip does not
 * load.
 */
using UnityEngine;

public class EffectSound : EffectBase
{
	public bool bIsCrit = false;

	protected override void OnStart()
	{
		AudioClip audioClip = null;
		if (bIsCrit)
		{
			audioClip = GData.dataLoadManager.LoadAudioClip(m_EffectData.pParam + "_");
			if (audioClip == null)
			{
				audioClip = GData.dataLoadManager.LoadAudioClip(m_EffectData.pParam);
			}
		}
		else
		{
			audioClip = GData.dataLoadManager.LoadAudioClip(m_EffectData.pParam);
		}
		
		if (audioClip != null)
		{
			NGUITools.PlaySound(audioClip);
		}
		
		Destroy(this);
	}
}
