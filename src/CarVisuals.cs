using UnityEngine;

/// <summary>
/// The parts of a car model that the race shows, hides and plays: lights, wheels, body and effects.
/// </summary>
public class CarVisuals : MonoBehaviour
{
	public Renderer bobyMesh;
	public Transform MeshFL;
	public Transform MeshFR;
	public Transform MeshRL;
	public Transform MeshRR;
	public Transform PivotFR;

	public GameObject backFlares;
	public GameObject backReflectionFlares;
	public GameObject lightPoint;
	public GameObject lightBeam;

	public ParticleSystem crashEffect;
	public ParticleSystem sparksEffect;
	public ParticleSystem sparksStayEffect;

	public Collider[] ignoredColliders;

	/// <summary>
	/// Lights on, body shown and every effect at rest, as at the start of a run or after a revive.
	/// </summary>
	public void setupVisuals()
	{
		backFlares.SetActive(true);
		backReflectionFlares.SetActive(true);
		lightPoint.SetActive(true);
		lightBeam.SetActive(true);
		bobyMesh.enabled = true;
		if (crashEffect != null)
			crashEffect.Stop();
		if (sparksEffect != null)
			sparksEffect.Stop();
		sparksStayEffect.Stop();
	}
}
