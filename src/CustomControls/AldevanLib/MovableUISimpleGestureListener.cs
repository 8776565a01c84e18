/*
 * A gesture listener that handles none of the gestures it overrides. Long press is ignored, and
 * down, double tap, double-tap events and fling all return false, so the GestureDetector treats
 * them as unhandled.
 */
using Android.Views;
using Android.Views.Animations;

namespace CustomControls.AldevanLib
{
    public class MovableUISimpleGestureListener : GestureDetector.SimpleOnGestureListener
    {
        private View Owner;

        public MovableUISimpleGestureListener()
        {
           
        }

        public MovableUISimpleGestureListener(View v)
        {
            Owner = v;
        }

        public override void OnLongPress(MotionEvent e)
        {
            return;
        }

        /// <summary>
        /// A false OnDown means the detector reports the down event as not consumed.
        /// </summary>
        public override bool OnDown(MotionEvent e)
        {
            return false;
        }

        public override bool OnDoubleTap(MotionEvent e)
        {
            return false;   
        }

        public override bool OnDoubleTapEvent(MotionEvent e)
        {
            return false;
        }

        public override bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {

            return false;
        }

      
    }
}
