// Stand-in for Unity's Animator: the played state, its normalized time (one second a loop at speed 1), the parameters,
// and the StateMachineBehaviours of its controller (OnStateEnter when a state is played, OnStateUpdate each frame).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		// Runtime state is kept outside the component's fields, so a clone starts afresh as in Unity.
		class Playback
		{
			public string state;
			public float time;
			public RuntimeAnimatorController behavioursOf;
			public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
			public Dictionary<string, float> floats = new Dictionary<string, float>();
			public Dictionary<string, int> ints = new Dictionary<string, int>();
			public Dictionary<string, bool> bools = new Dictionary<string, bool>();
		}

		static readonly ConditionalWeakTable<Animator, Playback> playbacks = new ConditionalWeakTable<Animator, Playback>();
		const float stateLength = 1;

		public float speed = 1;
		RuntimeAnimatorController controller;

		Playback run
		{
			get { return playbacks.GetValue(this, a => new Playback()); }
		}

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return controller; }
			set {
				controller = value;
				run.state = null;
			}
		}

		public void Play(string stateName)
		{
			Play(stateName, -1, float.NegativeInfinity);
		}

		// Without a time, a state already playing goes on; else it starts at normalizedTime.
		public void Play(string stateName, int layer, float normalizedTime)
		{
			Playback r = run;
			if (float.IsNegativeInfinity(normalizedTime)) {
				if (r.state == stateName) {
					return;
				}
				normalizedTime = 0;
			}
			enter(r, stateName, normalizedTime);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Playback r = run;
			return new AnimatorStateInfo(r.state, r.time, stateLength);
		}

		public void SetFloat(string name, float value) { run.floats[name] = value; }
		public void SetInteger(string name, int value) { run.ints[name] = value; }
		public void SetBool(string name, bool value) { run.bools[name] = value; }
		public void SetTrigger(string name) { run.bools[name] = true; }

		public float GetFloat(string name)
		{
			float v;
			return run.floats.TryGetValue(name, out v) ? v : 0;
		}

		public int GetInteger(string name)
		{
			int v;
			return run.ints.TryGetValue(name, out v) ? v : 0;
		}

		public bool GetBool(string name)
		{
			bool v;
			return run.bools.TryGetValue(name, out v) && v;
		}

		internal override void engineFrame()
		{
			Playback r = run;
			if (r.state == null && controller != null && !string.IsNullOrEmpty(controller.defaultState)) {
				enter(r, controller.defaultState, 0);
			}
			if (r.state == null) {
				return;
			}
			r.time += Time.deltaTime * speed / stateLength;
			foreach (StateMachineBehaviour b in behaviours(r)) {
				send(() => b.OnStateUpdate(this, GetCurrentAnimatorStateInfo(0), 0));
			}
		}

		void enter(Playback r, string state, float normalizedTime)
		{
			r.state = state;
			r.time = normalizedTime;
			foreach (StateMachineBehaviour b in behaviours(r)) {
				send(() => b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0));
			}
		}

		// The controller's behaviours, copied for this Animator (each copy gets Awake) when first needed.
		List<StateMachineBehaviour> behaviours(Playback r)
		{
			if (r.behavioursOf != controller) {
				r.behavioursOf = controller;
				r.behaviours = new List<StateMachineBehaviour>();
				if (controller != null) {
					foreach (StateMachineBehaviour b in controller.behaviours) {
						StateMachineBehaviour c = b.copy();
						r.behaviours.Add(c);
						MethodInfo awake = findAwake(c.GetType());
						if (awake != null) {
							send(() => awake.Invoke(c, null));
						}
					}
				}
			}
			return new List<StateMachineBehaviour>(r.behaviours);
		}

		static MethodInfo findAwake(Type type)
		{
			for (; type != null && type != typeof(StateMachineBehaviour); type = type.BaseType) {
				MethodInfo m = type.GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null) {
					return m;
				}
			}
			return null;
		}

		// A script's exception is logged and the animator goes on, as in Unity.
		static void send(Action call)
		{
			try {
				call();
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			} catch (Exception e) {
				Debug.LogException(e);
			}
		}
	}
}
