/// <summary>
/// Marks a value a JSONField can hold; no member of it is called.
/// </summary>
public interface IJSONFieldValue {
}
