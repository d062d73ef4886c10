// Stand-in for Unity's TextAsset: the contents of a text file loaded as an asset.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; private set; }

		public TextAsset() : this("")
		{
		}

		public TextAsset(string text)
		{
			this.text = text ?? "";
		}

		public byte[] bytes
		{
			get { return Encoding.UTF8.GetBytes(text); }
		}

		public override string ToString()
		{
			return text;
		}
	}
}
