using System;

/// <summary>
/// Closes the inspector's box opened by HowinInspectorBoxStart; a marker only.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class HowinInspectorBoxEnd : Attribute
{
}
