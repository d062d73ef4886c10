// Stand-in for Unity's AbstractEventData: an input event that a handler may mark as used.
namespace UnityEngine.EventSystems
{
	public abstract class AbstractEventData
	{
		protected bool m_Used;

		public virtual bool used
		{
			get { return m_Used; }
		}

		public virtual void Use()
		{
			m_Used = true;
		}
	}
}
