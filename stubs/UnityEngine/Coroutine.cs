// Stand-in for Unity's Coroutine: a running IEnumerator of a script, resumed by the engine after what it yielded.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		static readonly List<Coroutine> running = new List<Coroutine>();
		readonly MonoBehaviour owner;
		// Nested IEnumerators run inside their parent, the innermost on top.
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		object waitingOn;
		float until;
		int yieldedAt;

		Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		// Runs at once up to its first yield, as StartCoroutine does.
		internal static Coroutine start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine(owner, routine);
			running.Add(c);
			c.step();
			return c;
		}

		void step()
		{
			while (!done) {
				if (owner.destroyed) {
					done = true;
					return;
				}
				IEnumerator e = stack.Peek();
				bool more;
				try {
					more = e.MoveNext();
				} catch (Exception ex) {
					Debug.LogException(ex);
					done = true;
					return;
				}
				if (!more) {
					stack.Pop();
					done = stack.Count == 0;
					continue;
				}
				if (e.Current is IEnumerator inner) {
					stack.Push(inner);
					continue;
				}
				waitingOn = e.Current;
				yieldedAt = Time.frameCount;
				until = waitingOn is WaitForSeconds w ? Time.time + w.seconds : 0;
				return;
			}
		}

		bool ready(bool endOfFrame)
		{
			if (waitingOn is WaitForEndOfFrame || endOfFrame) {
				return waitingOn is WaitForEndOfFrame && endOfFrame;
			}
			switch (waitingOn) {
				case Coroutine c: return c.done;
				case AsyncOperation op: return op.isDone;
				case WWW www: return www.isDone;
				case WaitForSeconds _: return Time.frameCount > yieldedAt && Time.time >= until;
				default: return Time.frameCount > yieldedAt;
			}
		}

		// Resumes every coroutine whose wait is over: after Update, or at the end of the frame.
		internal static void resume(bool endOfFrame)
		{
			foreach (Coroutine c in running.ToArray()) {
				if (!c.done && c.ready(endOfFrame)) {
					c.step();
				}
			}
			running.RemoveAll(c => c.done);
		}

		internal static void stopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in running) {
				if (ReferenceEquals(c.owner, owner)) {
					c.done = true;
				}
			}
		}

		internal static void reset()
		{
			running.Clear();
		}
	}
}
