// Stands in for SmartLocalization's LanguageManager: texts by key from a language file loaded through Resources.
using System.Collections.Generic;
using UnityEngine;

namespace SmartLocalization
{
	public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

	public class SmartCultureInfo
	{
		public string languageCode;

		public SmartCultureInfo(string languageCode)
		{
			this.languageCode = languageCode;
		}
	}

	/// <summary>
	/// A language's texts come from the TextAsset "Localization/Language.CODE": one "key=value" a
	/// line (split at the first '='), blank lines and lines starting with '#' skipped, "\n" in a
	/// value read as a line break. The default language is loaded on first use.
	/// </summary>
	public class LanguageManager
	{
		public const string ResourceFolder = "Localization/Language.";

		static LanguageManager instance;

		public string defaultLanguage = "en";
		public event ChangeLanguageEventHandler OnChangeLanguage;

		Dictionary<string, string> texts = new Dictionary<string, string>();

		public static LanguageManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new LanguageManager();
					instance.ChangeLanguage(instance.defaultLanguage);
				}
				return instance;
			}
		}

		public string LoadedLanguage
		{
			get { return CurrentlyLoadedCulture == null ? null : CurrentlyLoadedCulture.languageCode; }
		}

		public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

		/// <summary>
		/// The manager is a plain object, not one of the scene's, so a scene load never ends it.
		/// </summary>
		public static void SetDontDestroyOnLoad()
		{
			LanguageManager keep = Instance;
		}

		/// <summary>
		/// Loads the language's file and tells the listeners; a language with no file is logged and
		/// the loaded one stays.
		/// </summary>
		public void ChangeLanguage(string languageCode)
		{
			TextAsset file = Resources.Load<TextAsset>(ResourceFolder + languageCode);
			if (file == null)
			{
				Debug.LogError("LanguageManager: no language file for " + languageCode);
				return;
			}
			Dictionary<string, string> loaded = new Dictionary<string, string>();
			foreach (string raw in file.text.Split('\n'))
			{
				string line = raw.TrimEnd('\r');
				int eq = line.IndexOf('=');
				if (line.Length == 0 || line[0] == '#' || eq < 0)
					continue;
				loaded[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Replace("\\n", "\n");
			}
			texts = loaded;
			CurrentlyLoadedCulture = new SmartCultureInfo(languageCode);
			if (OnChangeLanguage != null)
				OnChangeLanguage(this);
		}

		/// <summary>Null for a key the loaded language does not have.</summary>
		public string GetTextValue(string key)
		{
			string text;
			return key != null && texts.TryGetValue(key, out text) ? text : null;
		}
	}
}
