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
        /// Each pinch step starts a zero-length scale animation from 1/pre to 1/distance around the
        /// focus, and FillAfter keeps the view at the end scale after the animation.
        /// </summary>
        public bool OnScale(ScaleGestureDetector detector)
        {
           

            // A ScaleFactor of exactly 1 makes pre zero, so 1/pre becomes infinity in float
            // arithmetic.
            float distance = 1 - detector.ScaleFactor;
            float pre = distance;

            // Doubling is clamped to 0.1 to 10 just below, but pre is not clamped; for example a
            // ScaleFactor of 0.8 gives pre 0.2 and distance 0.4.
            distance = distance + distance;
            
            if (distance < 0.1f) distance = 0.1f;
            if (distance > 10f) distance = 10f;
            

            ScaleAnimation scaleAnimation = new ScaleAnimation(1/pre, 1/distance, 1/pre, 1/distance, detector.FocusX, detector.FocusY);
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
