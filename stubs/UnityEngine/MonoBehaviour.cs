// Stand-in for Unity's MonoBehaviour: the base of scripts, with coroutines and Invoke.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) {
				return null;
			}
			if (!go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutine.start(this, routine);
		}

		/// <summary>
		/// Unity also passes one optional argument to the method; this stub only finds methods with
		/// no parameters.
		/// </summary>
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Lifecycle.method(GetType(), methodName);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return StartCoroutine((IEnumerator)Lifecycle.call(this, m));
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null) {
				routine.done = true;
			}
		}

		public void StopAllCoroutines()
		{
			Coroutine.stopAll(this);
		}

		public void Invoke(string methodName, float time)
		{
			MethodInfo m = Lifecycle.method(GetType(), methodName);
			if (m == null) {
				Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
				return;
			}
			Lifecycle.invokes.Add((this, m, Time.time + time));
		}
	}
}
