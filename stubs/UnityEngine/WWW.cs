// Stand-in for Unity's WWW: reads a local file ("file://" url or plain path) at once; a missing file gives an error.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public bool isDone { get; private set; }

		public WWW(string url)
		{
			string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring(7) : url;
			try {
				bytes = File.ReadAllBytes(path);
			} catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException) {
				bytes = new byte[0];
				error = e.Message;
			}
			isDone = true;
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes); }
		}

		public void LoadImageIntoTexture(Texture2D texture)
		{
			texture.LoadImage(bytes);
		}

		public void Dispose()
		{
		}
	}
}
