// Stand-in for HighlightableObject (Highlighting System plug-in, global namespace as the game uses
// it): nothing is drawn; it keeps whether the constant highlight is on and its colour.

public class HighlightableObject : UnityEngine.MonoBehaviour
{
    public bool constantOn;
    public UnityEngine.Color constantColor;

    public void ConstantOnImmediate(UnityEngine.Color color)
    {
        constantOn = true;
        constantColor = color;
    }

    public void ConstantOff()
    {
        constantOn = false;
    }

    public void ConstantOffImmediate()
    {
        constantOn = false;
    }

    /// <summary>
    /// The plug-in rebuilds its material list after renderers change; nothing to rebuild here.
    /// </summary>
    public void ResetMaterialsCache()
    {
    }
}
