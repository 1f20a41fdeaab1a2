/*
 * One serializable dialogue line: speaker, expression index (default 0) and text.
 */
using UnityEngine;

[System.Serializable]
public class Conversation  {
		public CharacterTalk characterTalk;
		public int expressionIdx = 0;
		public string text;
}
