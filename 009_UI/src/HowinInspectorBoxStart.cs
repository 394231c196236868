using System;

/// <summary>
/// Opens a box around the following fields in the inspector; a marker only.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class HowinInspectorBoxStart : Attribute
{
    public bool foldout;

    public HowinInspectorBoxStart(bool foldout)
    {
        this.foldout = foldout;
    }
}
