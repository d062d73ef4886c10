// Stand-in for the LogoScene scene file: the logo image that CLogoScene fades through the logos of assets/logos/Logos.xml.
using game;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
	public static class LogoScene
	{
		public static void build()
		{
			Persistent.build();
			Build.camera();
			GameObject canvas = Build.canvas();
			Image logo = Build.image("logo_image", canvas.transform);
			CLogoScene scene = Build.add<CLogoScene>("CLogoScene");
			scene.mainImage = logo;
		}
	}
}
