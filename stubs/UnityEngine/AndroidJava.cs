// Stand-in for the Unity engine's Android bridge (placeholder until the engine stand-in lands).
namespace UnityEngine
{
}
