/*
 * Declares an empty MonoBehaviour with no fields or behavior.
 */
using UnityEngine;

public class MeunObj : MonoBehaviour 
{
}
