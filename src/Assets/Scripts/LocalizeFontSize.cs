/*
 * At Start, sets the sibling UILabel's font size to fontSizeKorean when the starting language is
 * "Korean", and to fontSizeEnglish otherwise.
 */
using UnityEngine;

[AddComponentMenu("LocalizeFontSize")]

public class LocalizeFontSize : MonoBehaviour 
{
	public int fontSizeKorean;
	public int fontSizeEnglish;
	void Start () 
	{
		if(Localization.instance.startingLanguage.Equals("Korean"))
			GetComponent<UILabel>().fontSize = fontSizeKorean;
		else GetComponent<UILabel>().fontSize = fontSizeEnglish;
	}


	void Update () 
	{
	
	}
}
