// Stand-in for DG.Tweening.TweenCallback (DOTween package): the callback delegate of OnComplete and AppendCallback.
namespace DG.Tweening
{
    public delegate void TweenCallback();
}
