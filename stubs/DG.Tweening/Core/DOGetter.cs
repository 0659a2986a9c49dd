// Stand-in for DG.Tweening.Core.DOGetter/DOSetter (DOTween's getter and setter delegates).
namespace DG.Tweening.Core
{
    /// <summary>Reads the tweened value.</summary>
    public delegate T DOGetter<out T>();

    /// <summary>Writes the tweened value.</summary>
    public delegate void DOSetter<in T>(T pNewValue);
}
