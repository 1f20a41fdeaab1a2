/*
 * Sets the text of this object's SpriteText once at start, picking a TextManager key by testing
 * the GameObject's name for a series of substrings. The first substring that matches wins, and a
 * name that matches none keeps its existing text. If the object has no SpriteText, GetComponent
 * returns null and setting Text throws.
 */
using UnityEngine;

public class ButtonLocalization : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Contains is an ordinal, case-sensitive test, so "Options" does not match "No", but any
		// name that holds "OK" takes the OK label before any later test is tried.
		if(gameObject.name.Contains("OK")) {
			gameObject.GetComponent<SpriteText>().Text = TextManager.GetText("BUTTON_OK", false);
		} else if(gameObject.name.Contains("ChangePlayer")) {
			// The label is framed by "< " and " >", for example "< Change Player >" if the key
			// resolves to "Change Player".
			gameObject.GetComponent<SpriteText>().Text = "< " + TextManager.GetText("MAIN_MENU_CHANGEPLAYER", false) + " >";
		} else if(gameObject.name.Contains("Yes")) {
			gameObject.GetComponent<SpriteText>().Text = TextManager.GetText("BUTTON_YES", false);
		} else if(gameObject.name.Contains("No")) {
			gameObject.GetComponent<SpriteText>().Text = TextManager.GetText("BUTTON_NO", false);
		} else if(gameObject.name.Contains("Cancel")) {
			gameObject.GetComponent<SpriteText>().Text = TextManager.GetText("BUTTON_CANCEL", false);
		} else if(gameObject.name.Contains("Play")) {
			gameObject.GetComponent<SpriteText>().Text = TextManager.GetText("MAIN_MENU_PLAY", false);
		} else if(gameObject.name.Contains("Options")) {
			gameObject.GetComponent<SpriteText>().Text = TextManager.GetText("MAIN_MENU_OPTIONS", false);
		} else if(gameObject.name.Contains("Exit")) {
			gameObject.GetComponent<SpriteText>().Text = TextManager.GetText("MAIN_MENU_EXIT", false);
		} else if(gameObject.name.Contains("Achievement")) {
			gameObject.GetComponent<SpriteText>().Text = TextManager.GetText("MAIN_MENU_ACHIEVEMENT", false);
		} else if(gameObject.name.Contains("Credits")) {
			gameObject.GetComponent<SpriteText>().Text = TextManager.GetText("MAIN_MENU_CREDITS", false);
		} else if(gameObject.name.Contains("Welcome")) {
			// A comma is appended after the translated greeting.
			gameObject.GetComponent<SpriteText>().Text = TextManager.GetText("MAIN_MENU_WELCOME", false) + ",";
		} else if(gameObject.name.Contains("Create")) {
			gameObject.GetComponent<SpriteText>().Text = TextManager.GetText("BUTTON_CREATE", false);
		} else if(gameObject.name.Contains("Close")) {
			gameObject.GetComponent<SpriteText>().Text = TextManager.GetText("BUTTON_CLOSE", false);
		}
	}
}
