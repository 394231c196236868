/// <summary>
/// The inspector's label for a field, as HowinInspectorLabel.
/// </summary>
public class DortanorInspectorLabel : HowinInspectorLabel
{
    public DortanorInspectorLabel(string label) : base(label)
    {
    }
}
