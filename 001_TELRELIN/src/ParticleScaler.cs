/*
 * Adds no behavior, because its only method, Start, is empty.
 */
using UnityEngine;

public class ParticleScaler : MonoBehaviour
{
	private void Start()
	{
	}
}
