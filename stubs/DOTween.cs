// Stand-in for DOTween (DG.Tweening): nothing moves here. A shake is printed, and OnComplete's callback runs when the
// tween's time is over.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tweener
    {
        internal float duration;

        public Tweener OnComplete(TweenCallback action)
        {
            Engine.After(duration, () => action());
            return this;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            Console.WriteLine(target.gameObject.name + " shakes");
            return new Tweener { duration = duration };
        }
    }
}
