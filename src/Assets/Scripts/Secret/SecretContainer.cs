/*
 * Reads the secret list from an XML text asset under Resources, and XmlSerializer maps each Secret
 * element's number attribute and child elements onto the Secret fields, including a level number
 * and a texture path.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

[XmlRoot("SecretCollection")]
public class SecretContainer
{
	[XmlArray("Secrets"), XmlArrayItem("Secret")]
	public List<Secret> secrets = new List<Secret>();

	public static SecretContainer Load(string path)
	{
		// Unity looks the path up inside a Resources folder, without the file extension.
		TextAsset _xml = Resources.Load<TextAsset>(path);

		var serializer = new XmlSerializer(typeof(SecretContainer));
		var reader = new StringReader(_xml.text);
		SecretContainer container = serializer.Deserialize(reader) as SecretContainer;
		reader.Close();
		return container;
	}
}

public class Secret
{
	[XmlAttribute("number")]
	public int number;
	[XmlElement("LevelNumber")]
	public int levelNumber;
	[XmlElement("Scene")]
	public string scene;
	[XmlElement("Name")]
	public string name;
	[XmlElement("Description")]
	public string description;
	[XmlElement("TexturePath")]
	public string texturePath;
}
