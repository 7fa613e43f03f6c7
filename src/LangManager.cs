using UnityEngine;

using System.Xml;
using System.Collections.Generic;

using System;
/// <summary>
/// Merges every language pack into one flat list of {language, ID, text} rows. The language buttons
/// are drawn only while ShowMenu is set.
/// </summary>
public class LangManager : MonoBehaviour {
	public List<TextAsset> LanguageXML = new List<TextAsset>();
	private List<string[]> Language = new List<string[]>();
	 
	public SystemLanguage CurrentLang;

	private List<SystemLanguage> AvailableLangs = new List<SystemLanguage>();

	public bool ShowMenu;

	// Use this for initialization
	void Start () {


		LoadLanguages();
		// Set after loading. Pack language names must match SystemLanguage.ToString() for GetText
		// to find them.
		CurrentLang = Application.systemLanguage;
	}


	/// <summary>
	/// Scans all rows. If an ID repeats for one language, the last row wins. Returns an empty
	/// string when nothing matches.
	/// </summary>
	public string GetText(string ID)
	{
		string text = string.Empty;

		foreach (string[] row in Language)
		{
			if(row[0] == CurrentLang.ToString() && row[1] == ID)
				text = row[2];
		}

		return text;
	}

	void OnGUI()
	{
		if(ShowMenu)
		{
			GUILayout.BeginArea(new Rect(Screen.width*0.3f, Screen.height*0.4f, Screen.width*0.3f, Screen.height*0.4f));
			GUILayout.BeginVertical();
			for (int i = 0; i < AvailableLangs.Count; i++ )
			{
				GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				if(GUILayout.Button(AvailableLangs[i].ToString()))
				{
					ChangeLanguage(AvailableLangs[i]);
				}
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
			}
			GUILayout.EndVertical();
			GUILayout.EndArea();			
		}

	}

	private void ChangeLanguage(SystemLanguage lang)
	{
		CurrentLang = lang;
	}

	private void LoadLanguages()
	{
		// load xml data

		UnityEngine.Object[] tempArray = Resources.LoadAll("LangPacks", typeof(TextAsset));


		foreach(TextAsset xmlData in tempArray)
		{

			// Loaded assets are appended, so packs assigned in the Inspector are parsed as well.
			LanguageXML.Add(xmlData);
		}


		if(LanguageXML.Count != 0)
		{
	
			for (int i = 0; i < LanguageXML.Count; i++ )
			{		
				List<string[]> Lang = ReadXMLLangData(LanguageXML[i].text);
				// Check lenguage available
				AvailableLangs.Add((SystemLanguage)Enum.Parse(typeof(SystemLanguage), Lang[0][0]));
				// Add all lang in one
				foreach(string[] item in Lang)
				{
					Language.Add(item);
				}

			}
		}

	}
	
/// <summary>
/// Esta función permitirá leer el archivo de idiomas XML (XML de lenguage).
/// Esta función lee el archivo de datos XML que controla el lenguaje del juego.
/// Se organizará el lenguaje por idiomas.
/// </summary>
/// <returns>One {language, ID, text} row per Lang element.</returns>
/// <param name="data">Data.</param>
	public List<string[]> ReadXMLLangData(string data)
	{
		XmlDocument xmlDoc = new XmlDocument();
		List<string[]> tempList = new List<string[]>();
		using(XmlReader dataXml = XmlReader.Create(new System.IO.StringReader(data)))
		{
			xmlDoc.Load(dataXml);
			XmlNodeList list = xmlDoc.GetElementsByTagName("Language");

			// Only the first Language element is read. A missing attribute comes back from
			// GetAttribute as an empty string.
			XmlNodeList item = ((XmlElement)list[0]).GetElementsByTagName("Lang");
			foreach(XmlElement node in item)
			{
				string[] tempString = new string[3];

				tempString[0] = node.GetAttribute("Language");

				tempString[1] = node.GetAttribute("ID");


				tempString[2] = node.GetAttribute("Text");

				tempList.Add(tempString);
			}
		}
		return tempList;
	}


}
