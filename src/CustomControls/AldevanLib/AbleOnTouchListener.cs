/*
 * Returns the constructor's mode for every touch: true consumes each event, false lets it pass.
 */
using System;

using Android.Views;

namespace CustomControls.AldevanLib
{
    class AbleOnTouchListener : Java.Lang.Object, View.IOnTouchListener
    {
        private bool Mode = true;

        public AbleOnTouchListener(bool mode)
        {
            Mode = mode;
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            return Mode;
        }
    }
}
