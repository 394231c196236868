// Stand-in for DG.Tweening.Core (DOTween plug-in): the setter delegate of DOTween.To and the
// animation types of DOTweenAnimation.
namespace DG.Tweening.Core
{
    public delegate void DOSetter<in T>(T pNewValue);

    public enum DOTweenAnimationType { None, Move, LocalMove, Rotate, LocalRotate, Scale }
}
