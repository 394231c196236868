using System;

/// <summary>
/// The inspector's label for a field; a marker only.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class HowinInspectorLabel : Attribute
{
    public string label;

    public HowinInspectorLabel(string label)
    {
        this.label = label;
    }
}
