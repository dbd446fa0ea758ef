/*
 * Holds a velocity and a collision-disabled flag for an object and reports its collider as a
 * world-space circle or box. Is3D chooses between 3D and 2D colliders, and within each set a
 * sphere or circle collider is preferred over a box.
 */
using UnityEngine;

public class UnscaledPhysicsObject : MonoBehaviour
{
	public Vector3 velocity;

	public bool Is3D = true;

	private bool _collisionDisabled;
	public bool collisionDisabled
	{
		get
		{
			return _collisionDisabled;
		}
	}

	public void SetCollisionDisabled(bool disabled) {
		_collisionDisabled = disabled;
	}

	// true for a circle (its radius in extents.x), false for a box
	public bool GetShape(out Vector3 center, out Vector3 extents) {
		Vector3 scale = transform.lossyScale;
		Vector3 offset;
		Vector3 size = Vector3.zero;
		float radius = -1f;
		if(Is3D) {
			SphereCollider sphere = GetComponent<SphereCollider>();
			if(sphere) {
				offset = sphere.center;
				radius = sphere.radius;
			} else {
				BoxCollider box = GetComponent<BoxCollider>();
				offset = box.center;
				size = box.size;
			}
		} else {
			CircleCollider2D circle = GetComponent<CircleCollider2D>();
			if(circle) {
				offset = circle.offset;
				radius = circle.radius;
			} else {
				BoxCollider2D box = GetComponent<BoxCollider2D>();
				offset = box.offset;
				size = box.size;
			}
		}
		center = transform.position + Vector3.Scale(offset, scale);
		// Box extents are half the scaled size, while a circle's radius is scaled by x only;
		// radius 0.5 at lossy scale (2, 3, 1) gives 1.
		extents = radius < 0f ? Vector3.Scale(size, scale) * 0.5f : Vector3.one * (radius * scale.x);
		return radius >= 0f;
	}
}
