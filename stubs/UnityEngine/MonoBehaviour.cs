// Stand-in for the Unity engine: MonoBehaviour (Invoke, coroutines) and the yield instructions.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabled;

		public void Invoke(string methodName, float time) { Host.invokes.Add(new Host.Inv { mb = this, name = methodName, due = Time.time + time }); }

		public void CancelInvoke()
		{
			foreach (Host.Inv i in Host.invokes)
				if ((object)i.mb == this)
					i.done = true;
		}

		public void CancelInvoke(string methodName)
		{
			foreach (Host.Inv i in Host.invokes)
				if ((object)i.mb == this && i.name == methodName)
					i.done = true;
		}

		// the first step runs at once; a coroutine of an inactive object does not start
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this };
			// Unity logs an error when a coroutine is started on an inactive object; this stub
			// silently returns a Coroutine that is already finished.
			if (!gameObject.activeInHierarchy || gameObject.prefab)
				c.done = true;
			else {
				c.stack.Push(routine);
				Host.routines.Add(c);
				Host.Step(c);
			}
			return c;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Host.routines)
				if ((object)c.owner == this)
					c.done = true;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int frame;
		internal bool done;
	}
}
