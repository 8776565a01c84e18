/*
 * Lets a view inside a RelativeLayout be dragged by its margins and reports a tap as a click. On
 * down it stores the finger's raw screen offset from the view's left and top margins. On each move
 * it sets the margins to the finger position minus that offset, so the view keeps its distance
 * from the finger. On up, if the finger moved no more than ClickThreshold on either axis,
 * ClickHandler fires with the view. The view's layout params must be RelativeLayout.LayoutParams.
 */
using System;

using Android.Views;
using Android.Widget;

namespace CustomControls.AldevanLib
{
    public class MovableViewUITouchListener : Java.Lang.Object, View.IOnTouchListener
    {
        private View Owner;
        public float ClickThreshold = 10f;
        private int deltaX = 0;
        private int deltaY = 0;
        private float clickStartX;
        private float clickStartY;
        private ViewGroup[] Parents;
        private View RootElement;


        public event EventHandler<View> ClickHandler;

        public MovableViewUITouchListener(View rootElement, ViewGroup[] parents, View owner)
        {
            Owner = owner;
            Parents = parents;
            RootElement = rootElement; 
        }


        public bool OnTouch(View v, MotionEvent e)
        {

            // Stops each listed parent from intercepting the rest of this gesture, so the drag
            // stays with this view.
            foreach (ViewGroup p in Parents)
            {
                p.RequestDisallowInterceptTouchEvent(true);
            }

            int X = (int)e.RawX;
            int Y = (int)e.RawY;

            switch (e.Action)
            {
                case MotionEventActions.Down: // Touch Down
                    RelativeLayout.LayoutParams p1 = (RelativeLayout.LayoutParams) v.LayoutParameters;
                    
                    // Example: a finger at raw (500, 800) on a view with margins (100, 200) gives
                    // a delta of (400, 600); moving the finger to (550, 900) then sets the margins
                    // to (150, 300).
                    deltaX = X - p1.LeftMargin;
                    deltaY = Y - p1.TopMargin;
                
                    // Raw coordinates are used for click detection too, since a dragged view stays
                    // under the finger; ClickThreshold is in pixels, so finger jitter is still a click.
                    clickStartX = e.RawX;
                    clickStartY = e.RawY;
                    break;
                case MotionEventActions.Up: // Touch Up

                    if (IsAClick(clickStartX, e.RawX, clickStartY, e.RawY))
                    {
						ClickHandler?.Invoke(this, v);
                    }

                    break;
                case MotionEventActions.Move:
                    RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)v.LayoutParameters;

                    layoutParams.LeftMargin = (X - deltaX);
                    layoutParams.TopMargin = (Y - deltaY);
                    // With the right and bottom margins zeroed, only the left and top margins
                    // place the view.
                    layoutParams.RightMargin = 0;
                    layoutParams.BottomMargin = 0;
                    v.LayoutParameters = layoutParams;
                    break;

                

            }

           

            RootElement.Invalidate();

            return true;
        }

        private bool IsAClick(float startX, float endX, float startY, float endY)
        {
            float differenceX = Math.Abs(startX - endX);
            float differenceY = Math.Abs(startY - endY);

            if (differenceX > ClickThreshold || differenceY > ClickThreshold)
            {
                return false;
            }

            

            return true;
        }

    }
}
