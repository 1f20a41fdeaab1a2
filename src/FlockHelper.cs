using UnityEngine;

public class FlockHelper {

	/// <summary>
	/// Shuffles the array in place (Fisher-Yates), drawing from UnityEngine.Random.
	/// </summary>
	public static void Shuffle<T>(T[] array)
	{
		for (int i = array.Length - 1; i > 0; i--) {
			// The int overload excludes the upper bound, so j is 0..i.
			int j = Random.Range(0, i + 1);
			T temp = array[i];
			array[i] = array[j];
			array[j] = temp;
		}
	}
}
