/*
 * A touch listener that feeds each event first to a pinch detector, whose listener scales the
 * given view, and then to a gesture detector that handles no gestures; it consumes every event.
 */
using System;

using Android.Views;

namespace CustomControls.AldevanLib
{
    public class MovableUITouchListener : Java.Lang.Object, View.IOnTouchListener
    {
        public GestureDetector gestureDetector;

		public ScaleGestureDetector scaleDetector;

        public MovableUITouchListener(Android.Content.Context context, View scaleParent)
        {
            gestureDetector = new GestureDetector(context, new MovableUISimpleGestureListener());
            scaleDetector = new ScaleGestureDetector(context, new MovableUIScaleGestureListener(scaleParent));
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            scaleDetector.OnTouchEvent(e);
           
            gestureDetector.OnTouchEvent(e);

            // Returning true keeps the rest of each gesture coming here.
            return true;
        }

    }
}
