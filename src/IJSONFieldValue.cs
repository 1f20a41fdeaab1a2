/// <summary>
/// Marks a value a JSONField can hold.
/// </summary>
public interface IJSONFieldValue {
}
