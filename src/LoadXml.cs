using UnityEngine;
using System.Collections;
using System.Xml;

/// <summary>
/// Title: reads the settings document from the game's server and keeps its values in PlayerPrefs, where
/// the ads, the promoted-app ad, the hint's review prompt and the share buttons read them.
/// </summary>
public class LoadXml : MonoBehaviour {

	void LoadingXml(){
		StartCoroutine(Loading());
	}

	IEnumerator Loading(){
		WWW www = new WWW("http://games.example/mazetemple/setting.xml");
		yield return www;

		if(!string.IsNullOrEmpty(www.error)){
			Debug.Log("LoadXml: " + www.error);
			yield break;
		}

		XmlDocument xml = new XmlDocument();
		xml.LoadXml(www.text);
		XmlNode setting = xml.SelectSingleNode("setting");

		PlayerPrefs.SetString("adEnable", setting["adEnable"].InnerText);
		PlayerPrefs.SetInt("actadRate", int.Parse(setting["actadRate"].InnerText));
		PlayerPrefs.SetString("actadPackage", setting["actadPackage"].InnerText);
		PlayerPrefs.SetString("hintreview", setting["hintreview"].InnerText);
		PlayerPrefs.SetString("reviewurl", setting["reviewurl"].InnerText);
		PlayerPrefs.SetString("lineurl", setting["lineurl"].InnerText);
	}
}
