/// <summary>
/// Who speaks a line of a Conversation; no speaker is named anywhere, so it has no member.
/// </summary>
public enum CharacterTalk {
}
