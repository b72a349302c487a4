/*
 * Posts the saved MyScore with a com field of 0 to a server and waits for the reply. It then opens
 * a Twitter tweet page prefilled with the URL-escaped reply text.
 */
using UnityEngine;
using System.Collections;

public class TwitterBtn : MonoBehaviour {
	void start(){
	}

	void SendTwitterBtn(){
		StartCoroutine(sendTwitter());
	}
	
	public IEnumerator sendTwitter() {
		string getMessageUrl = "http://norsaro.com/prison/twitter/str_a.php";
		WWWForm form = new WWWForm();
		form.AddField("com", 0);
					
		form.AddField("point", PlayerPrefs.GetInt("MyScore"));
		WWW www = new WWW(getMessageUrl, form) ;
		yield return www ;
		
			Debug.Log(www.text);
				
			   string format = "https://twitter.com/intent/tweet?&text={0}";  
			   string url = string.Format(format, WWW.EscapeURL(www.text));  
			   Application.OpenURL(url);
	}
}
