// Stand-in for UnityEngine.TextMesh (Unity engine): nothing is drawn; it holds its text.
namespace UnityEngine
{
    public sealed class TextMesh : Component
    {
        public string text = "";
    }
}
