using UnityEngine;
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace game {
    //Класс для обработки текста: чтение и заполнение хранилища текстом и вывод его по запросу в зависимости от ключа.
    //После загрузки уровня заменяет ключи во всех компонентах Text на требуемый текст.
    //Глобальные переменные :     public static TextReplaceController instance
    //Глобальные функции ----------------------------------------------------------
    //public string getText(string key)     //получить текст для определённого ключа
    //public string getTextByKey(string key)
    //public string getTextWithParameter<T>(string key, T parameter)
    //public string getTextWithParameters(string key, string[] parameters)
    //Локальные функции       ------------------------------------------------------
    //void Awake()
    //void Start()
    //private string loadInstruction()
    //private void fillDictionary(string text)
    //void OnLevelWasLoaded(int level)
    //private void RenameMainWindow()
    public class TextReplaceController : MonoBehaviour {
        /// <summary>
        /// The config and dictionary are first looked for on disk, relative to the working
        /// directory, and then in Resources.
        /// </summary>
        private string configName = "Config";
        private string subDirName = "assets/strings/";
        private string xml = ".xml";

        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        public static extern System.IntPtr FindWindow(string className, string windowName);

        [DllImport("user32.dll", EntryPoint = "SetWindowTextW", CharSet = CharSet.Unicode)]
        public static extern bool SetWindowTextW(System.IntPtr hwnd, string lpString);

        //Код для работы паттерна Singleton - только один класс в системе
        public static TextReplaceController instance = null;
        //Данный класс предназначен для хранения всех текстов игры, им легко можно будет изменить текст на любом языке и не переходить пока что на использование таблиц
        private static Dictionary<string, string> textDictionary = new Dictionary<string, string>();

        void Awake()  //Начало работы
        {
            // Singleton kept across scenes. A second copy destroys itself before loading anything,
            // so the static dictionary is filled only once.
            if (instance != null && instance != this)
            {
                Destroy(gameObject);
                return;
            }
            instance = this;
            DontDestroyOnLoad(gameObject);
            string text = loadInstruction();
            fillDictionary(text);
            // Called by hand so that the texts of the first scene are replaced as well.
            OnLevelWasLoaded(0);
        }

        void Start()  //Начало работы
        {
            RenameMainWindow();
        }


        private string loadInstruction()
        {

            // Takes the dictionary file name from the first <Dictionary Name="X.xml" /> entry in
            // Config.
            var regexp = new Regex("<Dictionary Name=\"(\\w+).xml\" />", RegexOptions.Multiline);
            if (File.Exists(subDirName + configName + xml))
            {
                string content;
                using (StreamReader sr = new StreamReader(subDirName + configName + xml))
                {
                    content = sr.ReadToEnd();
                }
                Match match = regexp.Match(content);
                {
                    string dictionaryFileName = match.Groups[1].Value;

                    if (File.Exists(subDirName + dictionaryFileName + xml))
                    {
                        using (StreamReader sr = new StreamReader(subDirName + dictionaryFileName + xml))
                        {
                            return sr.ReadToEnd();
                        }
                    }
                }
            }
            TextAsset config = (TextAsset)Resources.Load(configName, typeof(TextAsset));
            var conf_match = regexp.Match(config.text);
            {
                string dictionaryFileName = conf_match.Groups[1].Value;
                TextAsset ta = (TextAsset)Resources.Load(dictionaryFileName, typeof(TextAsset));
                return ta.text;
            }
        }


        private void fillDictionary(string text)
        {
            // Reads entries shaped like <name tag="key" text="value". The key is stored wrapped in
            // %, and &quot; is turned back into a quote.
            string pattern = "<([^?]\\w*)\\s+tag=\"([^\"]*)\"\\stext=\"([^\"]*)\"";
            foreach (System.Text.RegularExpressions.Match match in Regex.Matches(text, pattern, RegexOptions.IgnoreCase))
            {
                // The first entry with a given tag wins. Empty tags are skipped.
                if (!textDictionary.ContainsKey("%" + match.Groups[2].Value + "%") && match.Groups[2].Value != string.Empty)
                    textDictionary.Add("%" + match.Groups[2].Value + "%", match.Groups[3].Value.Replace("&quot;", "\""));
            }
        }


        void OnLevelWasLoaded(int level)  //Функция срабатывает каждый раз после перезагрузки уровня  - все поля становятся пустыми
        {
            if (CGameController.Instance && CGameController.Instance.PELLARA_MODE == false)
            {
                textDictionary.Remove("%copyright_text%");
                textDictionary.Add("%copyright_text%", " ");
            }
            foreach (Canvas c in FindObjectsOfType<Canvas>())
                foreach (Text t in c.GetComponentsInChildren<Text>(true))
                {
                    // Text components hold keys such as %name%. Texts in the Sunday-Regular font
                    // are lower-cased.
                    if (t.font.name.Contains("Sunday-Regular"))
                        t.text = getText(t.text).ToLower();
                    else
                        t.text = getText(t.text);
                }
        }
        //Получить текст
        public string getText(string key)
        {
            string text;
            textDictionary.TryGetValue(key, out text);
            // A key with no entry, or an empty value, is returned unchanged.
            return string.IsNullOrEmpty(text) ? key : text;
        }

        public string getTextByKey(string key)
        {
            string text = getText("%" + key + "%");
            // If no entry exists, getText returns "%key%", and the bare key is returned.
            return text != "%" + key + "%" ? text : key;
        }
        public string getTextWithParameter<T>(string key, T parameter)
        {
            string text = getTextByKey(key);
            if ("%" + key + "%" == text) return key;
            Regex rx = new Regex(Regex.Escape("#p"));
            // Only the first "#p" is replaced. Example: "+#p%" with 15 gives "+15%".
            return rx.Replace(text, parameter.ToString(), 1);
        }


        public string getTextWithParameters(string key, string[] parameters)
        {
            // Unlike getTextWithParameter, key must already include the % signs. Each parameter
            // replaces the next "#p" in order.
            string text = getText(key);
            if (key == text) return key;
            Regex rx = new Regex(Regex.Escape("#p"));
            for(int i = 0; i < parameters.Length; i++)
            {
                text = rx.Replace(text, parameters[i], 1);
            }
            return text;
        }

        /// <summary>
        /// Rename name of window
        /// </summary>
        private void RenameMainWindow()
        {
            string name = string.Empty;
            if (CGameController.Instance && CGameController.Instance.COLLECTOR_MODE)
            {
                name = TextReplaceController.instance.getTextByKey("TitleName_CE");
            }
            else
            {
                name = TextReplaceController.instance.getTextByKey("TitleName");
            }

            string sWinv = Application.productName;
            // Finds the window by the product name and then gives it the localised title.
            IntPtr hwnd = FindWindow(null, sWinv);
            SetWindowTextW(hwnd, name);
        }
    }
}
