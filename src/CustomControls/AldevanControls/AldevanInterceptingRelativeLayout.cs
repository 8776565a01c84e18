/*
 * A RelativeLayout that claims every touch from its children; its own touch listener, such as the
 * zoom fragment's ScrollHandler, then handles all of them.
 */
using Android.Widget;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace CustomControls.AldevanControls
{
    public class AldevanInterceptingRelativeLayout : RelativeLayout
    {
    public AldevanInterceptingRelativeLayout(Context context, IAttributeSet attrs)
        : base(context, attrs)
    {
        Initialize();
    }

    public AldevanInterceptingRelativeLayout(Context context, IAttributeSet attrs, int defStyle)
        : base(context, attrs, defStyle)
    {
        Initialize();
    }

    private void Initialize()
    {
            
    }

        /// <summary>
        /// Returning true for every event takes each touch away from the children.
        /// </summary>
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {

            return true;
        }



    }
}
