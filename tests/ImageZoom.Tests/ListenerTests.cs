/*
 * Feeds synthetic motion events to the touch listeners: a pinch on one view that scales another, a
 * drag that moves a view through its margins and counts small presses as clicks, and a gesture
 * listener that takes double taps.
 */
using Android.Animation;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

using CustomControls.AldevanLib;
using Example;
using Xunit;

namespace ImageZoom.Tests
{
    public class ListenerTests
    {
        [Fact]
        public void APinchOnAMovableViewGivesItsScaleParentTheScaleAnimationOfTheListener()
        {
            Activity activity = Device.Launch(Phone.App);
            View scaleParent = new RelativeLayout(activity);
            View view = new View(activity);
            view.SetOnTouchListener(new MovableUITouchListener(activity, scaleParent));

            // Two fingers 200 apart come to 100 apart: ScaleFactor 0.5, so from 1 to 0.5; then back to 200 apart: from 0.5 to 1.
            Device.Touch(view, MotionEvent.Obtain(0, 0, MotionEventActions.Down, new PointF(0, 50)));
            // Pointer index 1 is shifted left by 8 into the action's pointer-index bits, as
            // Android encodes a second finger going down.
            Device.Touch(view, MotionEvent.Obtain(0, 1, MotionEventActions.PointerDown | (MotionEventActions)(1 << 8), new PointF(0, 50), new PointF(200, 50)));
            Device.Touch(view, MotionEvent.Obtain(0, 2, MotionEventActions.Move, new PointF(50, 50), new PointF(150, 50)));

            ScaleAnimation animation = Assert.IsType<ScaleAnimation>(scaleParent.Animation);
            // The pivot 100,50 is the midpoint of both finger pairs; zero duration with FillAfter
            // applies the scale at once and keeps it.
            Assert.Equal((1f, 0.5f, 1f, 0.5f, 100f, 50f), (animation.FromX, animation.ToX, animation.FromY, animation.ToY, animation.PivotX, animation.PivotY));
            Assert.Equal((0L, true), (animation.Duration, animation.FillAfter));
            // The new animation starts from the last scale, 0.5, so scales accumulate across moves
            // rather than restarting from 1.
            Device.Touch(view, MotionEvent.Obtain(0, 3, MotionEventActions.Move, new PointF(0, 50), new PointF(200, 50)));
            animation = (ScaleAnimation)scaleParent.Animation;
            Assert.Equal((0.5f, 1f, 0.5f, 1f), (animation.FromX, animation.ToX, animation.FromY, animation.ToY));
        }

        [Fact]
        public void ADragMovesAViewByItsMarginsAndOnlyAPressThatHardlyMovesIsAClick()
        {
            Activity activity = Device.Launch(Phone.App);
            RelativeLayout parent = new RelativeLayout(activity);
            RelativeLayout.LayoutParams margins = new RelativeLayout.LayoutParams(50, 50) { LeftMargin = 10, TopMargin = 20, RightMargin = 5, BottomMargin = 5 };
            View view = new View(activity) { LayoutParameters = margins };
            parent.AddView(view);
            MovableViewUITouchListener listener = new MovableViewUITouchListener(parent, new ViewGroup[] { parent }, view);
            int clicks = 0;
            listener.ClickHandler += (sender, clicked) => clicks++;
            view.SetOnTouchListener(listener);

            // Left and top grow by the drag, 10+30=40 and 20+40=60, while the right and bottom
            // margins are set to 0; the later 3 by -2 drag still counts as a click.
            Program.Drag(view, 30, 40);

            Assert.Equal((40, 60, 0, 0), (margins.LeftMargin, margins.TopMargin, margins.RightMargin, margins.BottomMargin));
            Assert.Equal(0, clicks);
            Program.Drag(view, 3, -2);
            Assert.Equal(1, clicks);
        }

        [Fact]
        public void DoubleTapsAreTakenAndAnimatorUpdatesAreHandedOn()
        {
            GestureDetector detector = new GestureDetector(Device.Launch(Phone.App), new DoubleTapGestureListener());
            bool[] taken = new bool[2];
            for (int tap = 0; tap < 2; tap++)
            {
                // Two taps at one point 100 ms apart: only the second down is taken, as a double
                // tap.
                taken[tap] = detector.OnTouchEvent(MotionEvent.Obtain(tap * 100, tap * 100, MotionEventActions.Down, new PointF(5, 5)));
                detector.OnTouchEvent(MotionEvent.Obtain(tap * 100, tap * 100 + 10, MotionEventActions.Up, new PointF(5, 5)));
            }
            ValueAnimator animator = new ValueAnimator();
            ValueAnimator updated = null;

            // The listener passes the animator it is called with to the delegate as its animation
            // argument.
            new AnimatorUpdateListener((sender, animation) => updated = animation).OnAnimationUpdate(animator);

            Assert.Equal(new[] { false, true }, taken);
            Assert.Same(animator, updated);
        }
    }
}
