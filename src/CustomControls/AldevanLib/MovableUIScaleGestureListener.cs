using System;

using Android.Views;
using Android.Views.Animations;

namespace CustomControls.AldevanLib
{
    public class MovableUIScaleGestureListener : Java.Lang.Object, ScaleGestureDetector.IOnScaleGestureListener 
    {
        private View scaleParent;
        public float scale = 1.0f;

        public MovableUIScaleGestureListener(View sp)
        {
            scaleParent = sp;
        }

        /// <summary>
        /// Each pinch step multiplies scale by the step's factor, within 0.1 to 10, and starts a
        /// zero-length scale animation from the previous scale to the new one around the focus;
        /// FillAfter keeps the view at the end scale after the animation.
        /// </summary>
        public bool OnScale(ScaleGestureDetector detector)
        {
           

            float pre = scale;

            scale = scale * detector.ScaleFactor;

            if (scale < 0.1f) scale = 0.1f;
            if (scale > 10f) scale = 10f;


            ScaleAnimation scaleAnimation = new ScaleAnimation(pre, scale, pre, scale, detector.FocusX, detector.FocusY);
            scaleAnimation.Duration = 0;
            scaleAnimation.FillAfter = true;
            scaleParent.StartAnimation(scaleAnimation);

            return true;
        }

        public bool OnScaleBegin(ScaleGestureDetector detector)
        {
            return true;
        }

        public void OnScaleEnd(ScaleGestureDetector detector)
        {
        }
    }
}
