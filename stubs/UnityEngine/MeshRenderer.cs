// Stand-in for Unity's MeshRenderer: a renderer of a mesh; it adds nothing to Renderer here.
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
