/// <summary>
/// Helpers for lists written as one string with a separator ("a,b,c"); the separator is "," unless
/// given. Items are counted from 1.
/// </summary>
public class Module {

	private static string[] Split(string list, string separator)
	{
		return list.Split(new string[] { separator }, System.StringSplitOptions.None);
	}

	/// <summary>
	/// The n-th item, counted from 1; null past the end (or for a null list or n below 1).
	/// GetItemPos("a,b,c", 2) is "b".
	/// </summary>
	public static string GetItemPos(string list, int n)
	{
		return GetItemPos(list, n, ",");
	}

	public static string GetItemPos(string list, int n, string separator)
	{
		if (list == null || n < 1)
			return null;

		string[] items = Split(list, separator);
		if (n > items.Length)
			return null;
		return items[n - 1];
	}

	/// <summary>
	/// How many items the list holds: "a,b" holds 2, an empty or null list 0.
	/// </summary>
	public static int GetItemCount(string list)
	{
		return GetItemCount(list, ",");
	}

	public static int GetItemCount(string list, string separator)
	{
		if (string.IsNullOrEmpty(list))
			return 0;
		return Split(list, separator).Length;
	}

	/// <summary>
	/// The position of the first item equal to item, counted from 1, or -1 when none is.
	/// </summary>
	public static int CheckItem(string item, string list)
	{
		if (list == null)
			return -1;

		string[] items = Split(list, ",");
		for (int i = 0; i < items.Length; i++) {
			if (items[i] == item)
				return i + 1;
		}
		return -1;
	}

	/// <summary>
	/// What follows the first n items and their separator: CutText("KEY,some, text", 1) is
	/// "some, text", CutText("KEY,", 1) is "". Null when the text has no more than n items.
	/// </summary>
	public static string CutText(string text, int n)
	{
		if (text == null)
			return null;

		int start = 0;
		for (int i = 0; i < n; i++) {
			int found = text.IndexOf(',', start);
			if (found < 0)
				return null;
			start = found + 1;
		}
		return text.Substring(start);
	}
}
