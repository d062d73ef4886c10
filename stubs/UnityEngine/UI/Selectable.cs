// Stand-in for Unity's Selectable: a UI control that can be made non-interactable, with its tints and target graphic.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour, IPointerTarget
	{
		public bool interactable = true;
		public ColorBlock colors = ColorBlock.defaultColorBlock;
		public Graphic targetGraphic;

		public virtual bool IsInteractable()
		{
			return interactable;
		}

		// Whether a left click reaches this control now.
		internal bool takesClick(int button)
		{
			return button == 0 && IsActive() && IsInteractable();
		}

		internal virtual void click(int button)
		{
		}

		void IPointerTarget.pointerEnter() { }
		void IPointerTarget.pointerExit() { }
		void IPointerTarget.pointerDown(int button) { }
		void IPointerTarget.pointerUp(int button) { }
		void IPointerTarget.pointerClick(int button) { click(button); }
	}
}
