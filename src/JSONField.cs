using System;

/// <summary>
/// Pairs a field name with its value for saved data, stored as passed.
/// </summary>
public class JSONField {
    public String name;
    public IJSONFieldValue value;

    public JSONField(String n, IJSONFieldValue val) {
        this.name = n;
        this.value = val;
        return;
    }
}
