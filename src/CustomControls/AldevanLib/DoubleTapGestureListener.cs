/*
 * A gesture listener that reports every double tap as handled and does nothing else; the stored
 * view is never read.
 */
using Android.Views;

namespace CustomControls.AldevanLib
{
    public class DoubleTapGestureListener : GestureDetector.SimpleOnGestureListener
    {
        private View Owner;

        public DoubleTapGestureListener()
        {

        }
        public DoubleTapGestureListener(View v)
        {
            Owner = v;
        }

        public override bool OnDoubleTap(MotionEvent e)
        {
            return true;
        }
    }
}
