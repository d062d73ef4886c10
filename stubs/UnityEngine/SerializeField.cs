// Stand-in for Unity's SerializeField: marks data that the editor saves; like Unity's it may stand on any target.
using System;

namespace UnityEngine
{
	public sealed class SerializeField : Attribute
	{
	}
}
