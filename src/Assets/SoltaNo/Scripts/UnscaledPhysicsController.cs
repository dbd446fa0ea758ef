/*
 * Moves and collides every UnscaledPhysicsObject in the scene on unscaled time. Each frame it
 * steps every object by its velocity, tests each pair that contains a circle in the x-y plane, and
 * records each contact once per side. Comparing with the previous frame's set, keyed on the
 * ordered object pair, decides whether each side receives an enter or a stay message; pairs that
 * are gone receive an exit.
 */
using UnityEngine;
using System.Collections.Generic;


public class UnscaledCollision
{
	public readonly Vector3 point;
	public readonly Vector3 normal;
	public readonly UnscaledPhysicsObject otherObject;
	public readonly UnscaledPhysicsObject thisObject;
	public readonly Vector3 relativeVelocity;
	/// <summary>
	/// Contact carries this value forward from the previous frame's record, so collisionTime covers
	/// the whole contact.
	/// </summary>
	internal float initialCollitionTime;

	public UnscaledCollision(Vector3 point, Vector3 normal, UnscaledPhysicsObject otherObject, UnscaledPhysicsObject thisObject)
	{
		this.point = point;
		this.normal = normal;
		this.otherObject = otherObject;
		this.thisObject = thisObject;
		this.relativeVelocity = otherObject.velocity - thisObject.velocity;
		this.initialCollitionTime = Time.unscaledTime;
	}

	public float collisionTime
	{
		get
		{
			return Time.unscaledTime - initialCollitionTime;
		}
	}

	/// <summary>
	/// The pair is ordered, so (a, b) and (b, a) are separate set entries; point and normal are
	/// ignored.
	/// </summary>
	public override int GetHashCode()
	{
		return otherObject.GetHashCode() * 37 + thisObject.GetHashCode() * 31;
	}

	public bool Equals(UnscaledCollision otherCollision)
	{
		if(otherCollision == null) {
			return false;
		}
		// we are not using normals in the comparison
		return otherCollision.otherObject.Equals(otherObject) && otherCollision.thisObject.Equals(thisObject);
	}

	public override bool Equals(object obj)
	{
		if(obj == null) {
			return false;
		}
		UnscaledCollision otherCollision = obj as UnscaledCollision;
		if(otherCollision == null) {
			return false;
		}
		return Equals(otherCollision);
	}
}

public class UnscaledPhysicsController : MonoBehaviour
{
	public static UnscaledPhysicsController instance;

	public Bounds cameraBounds;

	private HashSet<UnscaledCollision> _collisions = new HashSet<UnscaledCollision>();

	void Awake() {
		instance = this;
	}

	public void Init() {
		_collisions.Clear();
	}

	void Update() {
		UnscaledPhysicsObject[] objects = FindObjectsOfType<UnscaledPhysicsObject>();
		int count = objects.Length;
		Vector3[] centers = new Vector3[count];
		Vector3[] extents = new Vector3[count];
		bool[] circles = new bool[count];
		for(int i = 0; i < count; i ++) {
			objects[i].transform.position += objects[i].velocity * Time.unscaledDeltaTime;
			circles[i] = objects[i].GetShape(out centers[i], out extents[i]);
		}

		HashSet<UnscaledCollision> collisions = new HashSet<UnscaledCollision>();
		for(int i = 0; i < count; i ++) {
			for(int j = i + 1; j < count; j ++) {
				Vector3 point, normal;
				// boxes only meet circles: border-border pairs are skipped
				if(objects[i].collisionDisabled || objects[j].collisionDisabled || !(circles[i] || circles[j])) {
					continue;
				}
				// The circle always goes first. When i is the box, the returned normal points from
				// i to j and is flipped, so in both cases it points from j toward i.
				bool touching = circles[i] ? Overlap(centers[i], extents[i].x, centers[j], extents[j], circles[j], out point, out normal)
					: Overlap(centers[j], extents[j].x, centers[i], extents[i], false, out point, out normal);
				if(touching) {
					if(!circles[i]) {
						normal = -normal;
					}
					Contact(collisions, new UnscaledCollision(point, normal, objects[j], objects[i]));
					Contact(collisions, new UnscaledCollision(point, -normal, objects[i], objects[j]));
				}
			}
		}

		// A contact from last frame that is missing this frame gets an exit, unless its object has
		// been destroyed.
		foreach(UnscaledCollision collision in _collisions) {
			if(!collisions.Contains(collision) && collision.thisObject) {
				collision.thisObject.SendMessage("OnUnscaledCollisionExit", collision);
			}
		}
		_collisions = collisions;
	}

	void Contact(HashSet<UnscaledCollision> collisions, UnscaledCollision collision) {
		UnscaledCollision enter;
		string message = "OnUnscaledCollisionEnter";
		if(_collisions.TryGetValue(collision, out enter)) {
			// a stay carries this frame's point, normal and velocities, timed from the enter
			collision.initialCollitionTime = enter.initialCollitionTime;
			message = "OnUnscaledCollisionStay";
		}
		collisions.Add(collision);
		collision.thisObject.SendMessage(message, collision);
	}

	// a circle against a circle or a box in x-y; the normal points from b to a
	static bool Overlap(Vector3 a, float radius, Vector3 b, Vector3 extents, bool circle, out Vector3 point, out Vector3 normal) {
		// For a box, the circle's centre is clamped into it. For two circles, the radii are
		// summed, with the other radius read from extents.x. Touching exactly at reach counts as
		// apart.
		Vector3 closest = circle ? b : new Vector3(Mathf.Clamp(a.x, b.x - extents.x, b.x + extents.x), Mathf.Clamp(a.y, b.y - extents.y, b.y + extents.y), b.z);
		Vector3 distance = a - closest;
		distance.z = 0f;
		float reach = circle ? radius + extents.x : radius;
		point = normal = Vector3.zero;
		if(distance.sqrMagnitude >= reach * reach) {
			return false;
		}
		if(distance.sqrMagnitude > 0f) {
			normal = distance.normalized;
		} else if(circle) {
			normal = Vector3.up;
		} else {
			// centre inside the box: out through the nearest side
			Vector3 inside = a - b;
			// With extents (2, 1) and an offset of (1.5, 0.2), the x side is 0.5 away and the y
			// side 0.8, so the normal is (1, 0, 0).
			normal = extents.x - Mathf.Abs(inside.x) < extents.y - Mathf.Abs(inside.y) ? new Vector3(Mathf.Sign(inside.x), 0f, 0f) : new Vector3(0f, Mathf.Sign(inside.y), 0f);
		}
		point = a - normal * radius;
		return true;
	}
}
