// Stand-in for DG.Tweening.Core.DOGetter<T> / DOSetter<T> (DOTween package): the value accessors DOTween.To takes.
namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}
