/// <summary>
/// Who speaks a line of a Conversation.
/// </summary>
public enum CharacterTalk {
}
