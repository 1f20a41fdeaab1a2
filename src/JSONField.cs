/// <summary>
/// Pairs a field name with its JSON value.
/// </summary>
public class JSONField {
    public string name;
    public IJSONFieldValue value;

    public JSONField(string name, IJSONFieldValue value) {
        this.name = name;
        this.value = value;
    }
}
