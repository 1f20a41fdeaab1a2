/*
 * Loads a subtitle text asset from Resources under "Movie/" into one static Hashtable shared by
 * all callers, storing each line as a key and content pair produced by Module. GetText looks up a
 * key and extracts one item of the stored entry by index.
 */
using UnityEngine;
using System.IO;
using System.Collections;

public class TextSubtitle : MonoBehaviour 
{
	private	static Hashtable _textTable;

	public	static bool	LoadSubtitle(string filename)
	{
		filename = "Movie/"+filename;
		TextAsset txt = Resources.Load(filename, typeof(TextAsset)) as TextAsset;
		if (txt == null)
		{
			Debug.LogError("[TextSubtitle] "+filename+" file not found.");
			return false;
		}

		if (_textTable == null)
		{
			_textTable = new Hashtable();
		}

		// Each load clears the table first, so only the latest file's lines remain.
		_textTable.Clear();

		StringReader reader = new StringReader(txt.text);

		string key = null;
		string content = null;

		string nextLine;
		while ((nextLine = reader.ReadLine()) != null)
		{
			key = Module.GetItemPos(nextLine, 1);
			content = Module.CutText(nextLine, 1);

			if (key != null && content != null)
			{
				// Hashtable.Add throws ArgumentException if a key repeats within one file.
				_textTable.Add(key, content);
				content = null;
				key = null;
			}
		}
		reader.Close();

		return true;
	}

	public	static int	GetCount()
	{
		if (_textTable == null)
			return 0;
		return _textTable.Count;
	}

	public	static string	GetText(string key, int idx)
	{
		if (key != null && _textTable != null)
		{
			if (_textTable.ContainsKey(key))
			{
				string text = (string) _textTable[key];
				if (text.Length > 0)
					key = text;
			}
		}

		// If the key is missing, or maps to an empty string, the key string itself is passed on to
		// GetItemPos.
		key = Module.GetItemPos (key, idx);

		return key;
	}



	
}
