using UnityEngine;
using System.Xml;
using System.IO;
using System.Collections.Generic;

//Reads animation and level data from XML text, and clears animation XML files in the Assets folder
public class XMLdata {
	public XMLdata() {}

	public void WriteXml(string name, string folder) {
		// folder is joined without adding a separator, so it needs leading and trailing slashes,
		// for example "/Data/".
		string path = Application.dataPath + folder + name + ".xml"; //The path of the XML file inside the Assets folder

		XmlDocument doc = new XmlDocument();
		// With no resolver, external DTDs and entities are not fetched while the file loads.
		doc.XmlResolver = null;
		if(File.Exists(path)) {
			doc.Load(path);
			XmlElement root = doc.DocumentElement;

			// The root element stays, so the saved file keeps an empty root with the same name. A
			// missing file is left alone and no file is created.
			root.RemoveAll(); //This method removes all childNodes AND its attributes
			doc.Save(path);
		}
	}

	public List<string[]> ReadXMLAnimData(string data) {
		XmlDocument doc = new XmlDocument(); //This creates a XmlDocument from the System.Xml C# library, which allows us to load XML files
		List<string[]> setStrings = new List<string[]>(); //This list will contain the data we extract from the XML file, we return it once we have added it all

		using (XmlReader reader = XmlReader.Create(new StringReader(data)))
		{
			doc.Load(reader); //Load the document from the reader

			XmlNodeList rootNode = doc.GetElementsByTagName("Animations");

			// This throws if the text has no Animations element, because rootNode[0] is then null.
			XmlNodeList animList = ((XmlElement)rootNode[0]).GetElementsByTagName("Animation"); //We specify what stuff we want to find INSIDE that particular KNOWN node

			//Before we read everything we add how many animation nodes there are to our setStrings as the first element
			setStrings.Add(new string[] { animList.Count.ToString() });

			foreach(XmlElement animData in animList) {
				string[] xmlString = new string[7]; //A temporary array of strings we assign the attributes INTO and append to the list afterwards
				// A missing attribute gives an empty string, not null, so numeric parsing
				// downstream has to handle "".
				xmlString[0] = animData.GetAttribute("Name"); //We get the value of the attribute with the string we give it
				xmlString[1] = animData.GetAttribute("TextureID");
				xmlString[2] = animData.GetAttribute("Rows");
				xmlString[3] = animData.GetAttribute("Columns");
				xmlString[4] = animData.GetAttribute("NumLoops");
				xmlString[5] = animData.GetAttribute("TotalFrames");

				// Step elements are found at any depth, including ones inside nested Animation
				// elements. Those would be counted twice.
				XmlNodeList animationSteps = animData.GetElementsByTagName("Step");
				xmlString[6] = animationSteps.Count.ToString(); //How many Step nodes follow this animation in the list

				setStrings.Add (xmlString);  //We add them to our list once that's done

				foreach(XmlElement animSteps in animationSteps) { //Each Step gets its own entry with the atlas cell and how many frames it is shown
					string[] xmlStrings = new string[2];
					xmlStrings[0] = animSteps.GetAttribute("Cell");
					xmlStrings[1] = animSteps.GetAttribute("Times");

					setStrings.Add(xmlStrings);
				}
			}
		}

		return setStrings;
	}

	public List<string[]> ReadXMLLevelInfoData(string data) {
		XmlDocument doc = new XmlDocument(); //This creates a XmlDocument from the System.Xml C# library, which allows us to load XML files
		List<string[]> setStrings = new List<string[]>(); //This list will contain the data we extract from the XML file, we return it once we have added it all

		using (XmlReader reader = XmlReader.Create(new StringReader(data)))
		{
			doc.Load(reader); //Load the document from the reader

			XmlNodeList rootNode = doc.GetElementsByTagName("Levels");

			// This throws if no Levels element exists. The row layout matches ReadXMLAnimData: a
			// count row, then per level a 4-field row whose field 3 gives how many 6-field Goal
			// rows follow.
			XmlNodeList levelList = ((XmlElement)rootNode[0]).GetElementsByTagName("Level"); //We specify what stuff we want to find INSIDE that particular KNOWN node

			//Before we read everything we add how many level nodes there are to our setStrings as the first element
			setStrings.Add(new string[] { levelList.Count.ToString() });

			foreach(XmlElement levelData in levelList)
			{
				string[] levelString = new string[4]; //A temporary array of strings we assign the attributes INTO and append to the list afterwards
				levelString[0] = levelData.GetAttribute("levelName"); //We get the value of the attribute with the string we give it
				levelString[1] = levelData.GetAttribute("ID");
				levelString[2] = levelData.GetAttribute("Stars");

				XmlNodeList goals = levelData.GetElementsByTagName("Goal");
				levelString[3] = goals.Count.ToString(); //How many Goal nodes follow this level in the list

				setStrings.Add(levelString);  //We add them to our list once that's done

				foreach(XmlElement thisGoal in goals) { //Each Goal gets its own entry with its attributes
					string[] goalString = new string[6];
					goalString[0] = thisGoal.GetAttribute("Type");
					goalString[1] = thisGoal.GetAttribute("Text");
					goalString[2] = thisGoal.GetAttribute("Points");
					goalString[3] = thisGoal.GetAttribute("Seconds");
					goalString[4] = thisGoal.GetAttribute("Meters");
					goalString[5] = thisGoal.GetAttribute("Balls");

					setStrings.Add(goalString);
				}
			}
		}

		return setStrings;
	}
}
