/*
 * Adapts ValueAnimator updates to an EventHandler: each update calls the handler with this
 * listener as sender and the animator, so its current value can be read.
 */
using System;

using Android.Animation;

namespace CustomControls.AldevanLib
{
    public class AnimatorUpdateListener : Java.Lang.Object, ValueAnimator.IAnimatorUpdateListener
    {
        private EventHandler<ValueAnimator> Handler;

        public AnimatorUpdateListener(EventHandler<ValueAnimator> eventHandler)
        {
            Handler = eventHandler;
        }

        public void OnAnimationUpdate(ValueAnimator animation)
        {
            Handler(this, animation);
        }
    }
}
