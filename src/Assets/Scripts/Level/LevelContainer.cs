/*
 * Reads the level list from an XML text asset under Resources, and XmlSerializer maps each Level
 * element's number attribute and child elements onto the Level fields.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

[XmlRoot("LevelCollection")]
public class LevelContainer
{
	[XmlArray("Levels"), XmlArrayItem("Level")]
	public List<Level> levels = new List<Level>();
	
	public static LevelContainer Load(string path)
	{
		// Unity looks the path up inside a Resources folder, without the file extension.
		TextAsset _xml = Resources.Load<TextAsset>(path);
		
		var serializer = new XmlSerializer(typeof(LevelContainer));
		var reader= new StringReader(_xml.text);
		LevelContainer container = serializer.Deserialize(reader) as LevelContainer;
		reader.Close();
		return container;
	}
}

public class Level
{
	[XmlAttribute("number")]
	public int number;
	[XmlElement("Name")]
	public string name;
	[XmlElement("Scene")]
	public string scene;
	[XmlElement("Secrets")]
	public int secrets;
	[XmlElement("Description")]
	public string description;
	[XmlElement("Music")]
	public string music;
}
