using UnityEngine;

/// <summary>
/// The road reflection: its camera renders only while the effect is active.
/// </summary>
public class ReflectionFx : MonoBehaviour
{
	public Camera reflectionCamera;
	public bool isActive = true;

	void LateUpdate()
	{
		reflectionCamera.enabled = isActive;
	}
}
