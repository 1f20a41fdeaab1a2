using UnityEngine;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// The game's texts in the chosen language, read from the Resources text "Language/NAME": one
/// "KEY,text" a line, split with Module as TextSubtitle splits its file.
/// </summary>
public class TextManager {
	private	static Dictionary<string, string> _textTable = new Dictionary<string, string>();

	/// <summary>
	/// Replaces the table with the language's texts. A missing file logs an error, leaves the table
	/// empty and returns false.
	/// </summary>
	public	static bool	LoadLanguage(string name)
	{
		_textTable.Clear();

		TextAsset txt = Resources.Load("Language/" + name, typeof(TextAsset)) as TextAsset;
		if (txt == null)
		{
			Debug.LogError("[TextManager] Language/" + name + " file not found.");
			return false;
		}

		StringReader reader = new StringReader(txt.text);
		string nextLine;
		while ((nextLine = reader.ReadLine()) != null)
		{
			string key = Module.GetItemPos(nextLine, 1);
			string content = Module.CutText(nextLine, 1);

			// Lines without a comma are skipped; a repeated key keeps its last text.
			if (key != null && content != null && key.Length > 0)
			{
				_textTable[key] = content;
			}
		}
		reader.Close();

		return true;
	}

	/// <summary>
	/// The text for key, or the key itself when the table lacks it. Every caller passes false for
	/// the flag, and it means nothing else.
	/// </summary>
	public	static string	GetText(string key, bool flag)
	{
		string text;
		if (key != null && _textTable.TryGetValue(key, out text))
			return text;
		return key;
	}
}
