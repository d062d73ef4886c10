using UnityEngine;
using UnityEngine.UI;

namespace game
{
	/// <summary>
	/// One cell of the inventory bar; an empty name marks a free cell.
	/// </summary>
	public class CInventoryUIObject
	{
		public string name = string.Empty;
		public int count;
		public Image base_image;
		public Image icon_image;
		public Text count_text;
		public ParticleSystem flash;

		public void showFlash ()
		{
			if (flash == null) {
				return;
			}
			flash.Stop ();
			flash.Clear ();
			flash.Play ();
		}
	}
}
