// Stand-in for Unity's EventSystem pointer handlers: Engine's pointer calls go to the enabled components that implement
// this on the UI object under the pointer (the target or its nearest ancestor having one).
namespace UnityEngine
{
	internal interface IPointerTarget
	{
		void pointerEnter();
		void pointerExit();
		void pointerDown(int button);
		void pointerUp(int button);
		void pointerClick(int button);
	}
}
