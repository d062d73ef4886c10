// Stand-in for Unity's AsyncOperation: a scene loading over a few frames; it stops at 0.9 until activation is allowed.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal string scene;

		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;

		// Called once a frame by the engine while the load is pending.
		internal void advance()
		{
			if (isDone || scene == null) {
				return;
			}
			progress = Mathf.Min(0.9f, progress + 0.3f);
			if (progress >= 0.9f && allowSceneActivation) {
				Engine.activate(this);
			}
		}
	}
}
