// Stand-in for UnityEngine.QualitySettings (Unity engine): the quality level is a value held here
// (the lowest, 0, unless set).
namespace UnityEngine
{
    public static class QualitySettings
    {
        static int level;
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = index; }
    }
}
