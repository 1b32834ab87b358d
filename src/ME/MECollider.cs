using UnityEngine;

namespace ME
{
	/// <summary>
	/// A box on its object, used to tell how close two cars pass each other.
	/// </summary>
	public class MECollider : MonoBehaviour
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// The box in world space. Cars face along the road or against it, so the size needs no
		/// turning.
		/// </summary>
		public Bounds GetBounds()
		{
			return new Bounds(transform.position + transform.rotation * center, size);
		}
	}
}
