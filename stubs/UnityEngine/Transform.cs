// Stand-in for the Unity engine: Transform, the position, rotation and scale hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Vector3 lp, ls = Vector3.one, he;
		Quaternion lr = Quaternion.identity, hq;
		Transform p;
		internal readonly List<Transform> kids = new List<Transform>();

		static Quaternion Q(Quaternion q) { return q.x == 0 && q.y == 0 && q.z == 0 && q.w == 0 ? Quaternion.identity : q; }
		static float N(float a) { a %= 360; return a < 0 ? a + 360 : a; }

		internal void CopyLocal(Transform s, Transform parent)
		{
			lp = s.lp; lr = s.lr; ls = s.ls; he = s.he; hq = s.hq;
			p = parent;
			if (parent != null)
				parent.kids.Add(this);
		}

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = Q(value); } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 position { get { return p == null ? lp : p.TransformPoint(lp); } set { lp = p == null ? value : p.InverseTransformPoint(value); } }
		public Quaternion rotation { get { return p == null ? lr : p.rotation * lr; } set { lr = p == null ? Q(value) : Quaternion.Inverse(p.rotation) * Q(value); } }
		public Vector3 lossyScale { get { return p == null ? ls : Vector3.Scale(p.lossyScale, ls); } }

		// the last Euler angles written read back as written while the rotation is unchanged
		public Vector3 localEulerAngles
		{
			get { return lr.Equals(hq) ? he : lr.eulerAngles; }
			set { lr = Quaternion.Euler(value); hq = lr; he = new Vector3(N(value.x), N(value.y), N(value.z)); }
		}

		public Vector3 eulerAngles
		{
			get { return p == null ? localEulerAngles : rotation.eulerAngles; }
			set { if (p == null) localEulerAngles = value; else rotation = Quaternion.Euler(value); }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 v)
		{
			Vector3 l = lp + lr * Vector3.Scale(ls, v);
			return p == null ? l : p.TransformPoint(l);
		}

		public Vector3 InverseTransformPoint(Vector3 v)
		{
			Vector3 l = Quaternion.Inverse(lr) * ((p == null ? v : p.InverseTransformPoint(v)) - lp);
			return new Vector3(l.x / ls.x, l.y / ls.y, l.z / ls.z);
		}

		public void Rotate(Vector3 eulers) { localRotation = lr * Quaternion.Euler(eulers); }

		// setting the parent keeps the world position, rotation and scale
		public Transform parent
		{
			get { return p; }
			set {
				if ((object)value == p)
					return;
				Vector3 wp = position, ws = lossyScale;
				Quaternion wr = rotation;
				if (p != null)
					p.kids.Remove(this);
				p = value;
				if (value != null)
					value.kids.Add(this);
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				position = wp;
				rotation = wr;
				ls = new Vector3(ws.x / ps.x, ws.y / ps.y, ws.z / ps.z);
				Host.Refresh(gameObject);
			}
		}

		public Transform root { get { return p == null ? this : p.root; } }
		public int childCount { get { return kids.Count; } }
		public IEnumerator GetEnumerator() { return kids.ToArray().GetEnumerator(); }
	}
}
