/*
 * Sets this object's Image sprite to a logo file under assets/logos/. In app store mode the file
 * name comes from the language, with "_ce" added in collector mode, for example "logo_" + language
 * + "_ce.png". Otherwise the name is read from the Name attribute of an InGameLogo element in
 * Config.xml. If that config file or the named logo is missing, the sprite is left unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using System.IO;
using System.Collections; // For IEnumerator
using System.Text.RegularExpressions;

namespace game
{
	public class CLogoChange : MonoBehaviour {

        private string configName = "assets/strings/Config.xml";

        private string subDirName = "assets/logos/";
		// Use this for initialization
		void Start () {
            LoadLogoSprite();
		}

		private void LoadLogoSprite()
		{
			string sprName;
			if(CGameController.Instance.APP_STORE_MODE)
			{
				sprName = "logo_"+ CGameController.Instance.language;
				if(CGameController.Instance.COLLECTOR_MODE)
				{ 
					sprName+="_ce";
				}
				sprName+=".png";
			}
			else
			{
                
                // The pattern matches only this exact layout, with Name as the sole attribute and
                // a self-closing tag.
                Regex inGameLogoRegex = new Regex("<InGameLogo Name=\"([^\"]*)\" />", RegexOptions.IgnoreCase);

                if (!File.Exists(configName))
                { return; }

                string fileContents = File.ReadAllText(configName);

                // Group 1 holds the quoted file name captured by the pattern.
                sprName = inGameLogoRegex.Match(fileContents).Groups[1].Value;

                if (!File.Exists(subDirName + sprName))
                {
                    return;
                }
            }
			GetComponent<Image>().sprite = CommonIncludes.LoadNewSprite(subDirName + sprName);
		}
	}
}
