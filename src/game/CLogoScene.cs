using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using System.IO;
using System.Collections; // For IEnumerator
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace game
{
	public class CLogoScene : MonoBehaviour {
		
		public Image mainImage;

		public string subDirName = "assets/";
		public string configName = "logos/Logos.xml";
		public float timeToHide = 1f;


		private int curentIndex = -1;

		Color fadeColor = new Color(1,1,1,0);

		public List<Sprite> Sprites;

		List<int> Times;

		private float midleTime = 0;

		private float curentTime = 0;
		List<bool> Skippables;

		private bool curentSkippable = false;

		// Use this for initialization
		void Start () {
			Sprites = new List<Sprite>();
			Times = new List<int>();
			Skippables = new List<bool>();

			Regex logoRegex = new Regex("<Logo Image=\"([^\"]*)\" Time=\"(\\d*)\" Skippable=\"(true|false)\" />", RegexOptions.IgnoreCase);

			if(File.Exists(subDirName+configName))
			{
				string fileContents;
				using(StreamReader sr = new StreamReader(subDirName+configName))
				{
					fileContents = sr.ReadToEnd();
				}
                foreach (Match match in logoRegex.Matches(fileContents))
                {
                    string fname = subDirName + match.Groups[1].Value;
                    if (File.Exists(fname))
                    {
                        Sprites.Add(LoadNewSprite(fname));
                        Times.Add(int.Parse(match.Groups[2].Value));// as number time in ms
                        Skippables.Add(char.ToLower(match.Groups[3].Value[0]) == 't');// to simple
                    }
                }
			}

            	nextLogo();
			curentTime += 0.5f;
		}

		private void LoadNewSpriteWWW(string name)
		{
			#if UNITY_IPHONE && !UNITY_EDITOR
			int bundle = Application.dataPath.LastIndexOf('/');
			name = "file:///" + Application.dataPath.Remove(bundle + 1, Application.dataPath.Length - bundle - 1) + name;
			#else
			name="file:///" + Application.dataPath + name;
			#endif
			Debug.Log(name);
			StartCoroutine(WaitForRequest(name, Sprites.Count));
			Sprites.Add(null);
		}


		IEnumerator WaitForRequest(string name, int index)
		{
			WWW www = new WWW(name);
			
			// Wait for download
			while (!www.isDone)
			{
				yield return www;
			}
			
			Texture2D texture = new Texture2D(4,4, TextureFormat.DXT1, false);
			www.LoadImageIntoTexture(texture);
			
			Sprite sprite=Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2( 0.5f, 0.5f ), 100);
			
			Debug.Log(sprite);
			Sprites[index]= sprite;
			
			if(index==0)
			{
				mainImage.sprite = sprite;
			}
		}

		private void nextLogo()
		{
			curentIndex++;
			if(curentIndex>=Sprites.Count)
			{
                CSceneManager.Instance.moveToScene("MainMenuScene");
				return;
			}

			startLogo(curentIndex);

		}

		//actually we started it
		private void startLogo(int index)
		{
			mainImage.color = fadeColor;
			mainImage.sprite = Sprites[index];
			curentSkippable = Skippables[index];
			curentTime = (((float) Times[index]) / 1000) + 2 * timeToHide; // 2 * hide because we show and hide

			midleTime = curentTime/2;
		}

		// Update is called once per frame
		void Update () {
			if(Input.anyKeyDown && curentSkippable)
			{
				nextLogo();
			}


			curentTime -= Time.deltaTime;

			Color color = fadeColor;
			color.a = (curentTime > midleTime?midleTime*2-curentTime:curentTime)/timeToHide;
			mainImage.color = color;

			if(curentTime < 0)
			{nextLogo();}
		}
		
		public Sprite LoadNewSprite(string FilePath, float PixelsPerUnit = 100.0f) {
			// Load a PNG or JPG image from disk into a sprite


			Sprite NewSprite = new Sprite();
			Texture2D SpriteTexture = LoadTexture(FilePath);
			
			NewSprite = Sprite.Create(SpriteTexture,  new Rect(0, 0, SpriteTexture.width, SpriteTexture.height), new Vector2(0,0), PixelsPerUnit);
			
			return NewSprite;
		}

		public Texture2D LoadTexture(string FilePath) {
			if (File.Exists(FilePath))  {
					byte[] FileData;
					
					FileData = File.ReadAllBytes(FilePath); 
					Texture2D Tex2D;
					Tex2D = new Texture2D(2, 2);           
					if (Tex2D.LoadImage(FileData)) 
					return Tex2D;                 
			}
			
			return null;                    
		}
	}
}
