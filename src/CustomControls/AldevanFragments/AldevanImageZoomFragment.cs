/*
 * Shows one bitmap that can be pinched to zoom and dragged to pan. A container layout that
 * intercepts all touches passes them to ScrollHandler, which pans both scroll views and feeds each
 * event to the pinch detector. Zoom works by resizing the image view to bitmap size times
 * ScaleFactor in ChangeImageViewSize and then scrolling, either to keep the pinched bitmap pixel
 * under the fingers or to center the image. The container's size, captured at its first global
 * layout, is what FitToScreen fits against; until then no fit happens.
 */
using System;
using System.Linq;

using Android.App;
using Android.OS;
using Android.Util;
using Android.Graphics;
using Android.Widget;
using Android.Views;

using CustomControls;
using CustomControls.AldevanControls;
using CustomControls.AldevanLib;

using VelnoTor;

namespace CustomControls.AldevanFragments
{
    public class AldevanImageZoomFragment : Fragment
    {
        /// <summary>
        /// Held by the fragment: the one-argument SetBitmap and CleanUpBitmap recycle it when it is
        /// replaced or dropped.
        /// </summary>
        public Bitmap CurrentBitmap;
        public ImageView Image_IV;
        public HorizontalScrollView Horizontal_SV;
        public ScrollView Vertical_SV;
        public AldevanInterceptingRelativeLayout Container_RL;
        /// <summary>
        /// Receives every touch from ScrollHandler; its listener changes ScaleFactor.
        /// </summary>
        private ScaleGestureDetector SGD;

        /// <summary>
        /// Bounds that OnScale clamps ScaleFactor to; FitToScreen sets ScaleFactor without them.
        /// </summary>
        public float MaxScaleFactor = 10.0f;
        public float MinScaleFactor = 0.1f;

        /// <summary>
        /// Screen pixels per bitmap pixel; the image view is sized to the bitmap's size times this
        /// value.
        /// </summary>
        public float ScaleFactor = 1.0f;
        /// <summary>
        /// Set when a pinch begins and cleared on touch up; while set, finger moves do not pan.
        /// </summary>
        public bool ScalingActive = false;
        /// <summary>
        /// Pinch focus as the detector reports it, stored once at pinch start.
        /// </summary>
        public PointF ScaleFocus = new PointF();
        /// <summary>
        /// Container size from its first global layout; 0x0 before that, which makes FitToScreen do
        /// nothing.
        /// </summary>
        public Size ScrollViewSize = new Size(0, 0);


        /// <summary>
        /// SmallMode means the scaled image is narrower or shorter than the container, NormalMode
        /// that it covers it on both axes; CenterMode is only the starting value.
        /// </summary>
        public enum ScaleMode
        {
            NormalMode,
            SmallMode,
            CenterMode
        }


        /// <summary>
        /// CenterBoth equals CenterHorizontal | CenterVertical; checks use a bitwise and, so either
        /// bit alone counts.
        /// </summary>
        [Flags]
        public enum CenterMode
        {
            None = 0x0,
            CenterHorizontal = 0x1,
            CenterVertical = 0x2,
            CenterBoth = 0x3
        }

        /// <summary>
        /// Mode captured when a pinch begins; ChangeImageViewSize uses it to choose between keeping
        /// the focus pixel in place and centering. ScaleMode_SM is set only to SmallMode or
        /// NormalMode after a resize, so centering lasts only until the first pinch that follows a
        /// resize.
        /// </summary>
        public ScaleMode StartScaleMode_SM = ScaleMode.CenterMode;
        public ScaleMode ScaleMode_SM = ScaleMode.CenterMode;
        public CenterMode CenterMode_SM = CenterMode.CenterBoth;

        /// <summary>
        /// Bitmap pixel under the pinch focus, computed once per pinch in OnScaleBegin and held
        /// fixed while the scale changes.
        /// </summary>
        public PointF FocusPixelOnOriginalBitmap = new PointF();

        public event EventHandler ViewDone;

        /// <summary>
        /// Calling it again does nothing, since the field is null after the first call.
        /// </summary>
        internal void CleanUpBitmap()
        {
            if (CurrentBitmap != null)
            {
                CurrentBitmap.Recycle();
                CurrentBitmap = null;
            }
        }

        /// <summary>
        /// Requires CurrentBitmap to be non-null. Sizes the image view to the scaled bitmap,
        /// records whether it is small or normal and which axes need centering, then scrolls by the
        /// rule chosen at pinch start.
        /// </summary>
        public void ChangeImageViewSize()
        {
            // Small mode applies only once the container size is known and the scaled image is
            // smaller than the container on at least one axis.
            if (ScrollViewSize.Width > 0 && ScrollViewSize.Height > 0 &&
               (
                ScaleFactor * CurrentBitmap.Width < ScrollViewSize.Width ||
                ScaleFactor * CurrentBitmap.Height < ScrollViewSize.Height
               )
               )
            {
                FrameLayout.LayoutParams parentLP = new FrameLayout.LayoutParams(FrameLayout.LayoutParams.MatchParent, FrameLayout.LayoutParams.MatchParent);
                // Example: with a 1080x1920 container, a 2160x1440 bitmap at scale 0.5 gives a
                // 1080x720 view; only the height is short, so only CenterVertical is set.
                FrameLayout.LayoutParams theLP = new FrameLayout.LayoutParams((int)(ScaleFactor * CurrentBitmap.Width), (int)(ScaleFactor * CurrentBitmap.Height));

                parentLP.Gravity = GravityFlags.Left;
                theLP.Gravity = GravityFlags.Top;

                // Reset before the checks so the flags name only the axes that are short in this
                // pass.
                CenterMode_SM = CenterMode.None;

                if (ScaleFactor * CurrentBitmap.Width < ScrollViewSize.Width)
                {
                    // A narrow image is centered by giving the vertical scroll view Center gravity
                    // in its parent.
                    parentLP.Gravity = GravityFlags.Center;
                    CenterMode_SM |= CenterMode.CenterHorizontal;
                }
                if (ScaleFactor * CurrentBitmap.Height < ScrollViewSize.Height)
                {
                    // A short image is centered through the image view's own gravity inside the
                    // vertical scroll view.
                    theLP.Gravity = GravityFlags.CenterVertical;
                    CenterMode_SM |= CenterMode.CenterVertical;
                }

                Vertical_SV.LayoutParameters = parentLP;
                Image_IV.LayoutParameters = theLP;

                ScaleMode_SM = ScaleMode.SmallMode;
            }
            else
            {
                // Make the Vertical LP the same as Horizontal LP
                FrameLayout.LayoutParams parentLP = new FrameLayout.LayoutParams(FrameLayout.LayoutParams.MatchParent, FrameLayout.LayoutParams.MatchParent);
                Vertical_SV.LayoutParameters = parentLP;

                // Change Image View Size
                FrameLayout.LayoutParams theLP = new FrameLayout.LayoutParams((int)(ScaleFactor * CurrentBitmap.Width), (int)(ScaleFactor * CurrentBitmap.Height));
                Image_IV.LayoutParameters = theLP;

                // Normal mode covers both axes, so no centering offset applies and OnScaleBegin
                // uses the plain scroll formula.
                ScaleMode_SM = ScaleMode.NormalMode;
                CenterMode_SM = CenterMode.None;
            }

            // The mode from pinch start picks the rule, so a pinch that crosses between small and
            // normal keeps one rule throughout.
            if (StartScaleMode_SM == ScaleMode.NormalMode || StartScaleMode_SM == ScaleMode.SmallMode)
            {
                // Scroll to center point
                PointF Destination = new PointF(FocusPixelOnOriginalBitmap.X * ScaleFactor - ScaleFocus.X, FocusPixelOnOriginalBitmap.Y * ScaleFactor - ScaleFocus.Y);
                Horizontal_SV.ScrollTo((int)Destination.X, (int)Destination.Y);
                Vertical_SV.ScrollTo((int)Destination.X, (int)Destination.Y);
            }
            else if (StartScaleMode_SM == ScaleMode.CenterMode)
            {
                // Scroll to center
                PointF Destination = new PointF(CurrentBitmap.Width/2*ScaleFactor - (ScrollViewSize.Width/2), CurrentBitmap.Height/2 * ScaleFactor - (ScrollViewSize.Height/2));
                Horizontal_SV.ScrollTo((int)Destination.X, (int)Destination.Y);
                Vertical_SV.ScrollTo((int)Destination.X, (int)Destination.Y);
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The view is inflated without attaching it, because the fragment manager adds it to
            // the container.
            return inflater.Inflate(Resource.Layout.aldevan_image_zoom_fragment, container, false);
        }

        /// <summary>
        /// Wires touches and pinch detection, then waits for the container's first layout to learn
        /// its size. A bitmap set before the view existed is shown here.
        /// </summary>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            Image_IV = (ImageView)view.FindViewById(Resource.Id.NIZF_Image_IV);
            Horizontal_SV = (HorizontalScrollView)view.FindViewById(Resource.Id.NIZF_Horizontal_SV);
            Vertical_SV = (ScrollView)view.FindViewById(Resource.Id.NIZF_Vertical_SV);
            Container_RL = (AldevanInterceptingRelativeLayout)view.FindViewById(Resource.Id.NIZF_Container_RL);

            // The container's intercept routes every touch to ScrollHandler, which pans and
            // forwards each event to SGD.
            Container_RL.SetOnTouchListener(new ScrollHandler(this));

            SGD = new ScaleGestureDetector(Activity, new ScaleGestureListener(this));

            // On first creation ScrollViewSize is still 0x0, so the FitToScreen call below does
            // nothing and the first fit happens in Layout_SizeReady.
            Container_RL.ViewTreeObserver.AddOnGlobalLayoutListener(new OnGlobalLayoutListener(Container_RL, Container_RL.ViewTreeObserver, Layout_SizeReady));

            if (Image_IV != null)
            {
                Image_IV.SetImageBitmap(CurrentBitmap);
                FitToScreen();
            }
        }

        private void Test()
        {
            Log.Info("Test", "-------------------------------");
            Log.Info("Test", "Scale Factor: " + ScaleFactor.ToString());
            Log.Info("Test", "Horizontal: " + Horizontal_SV.ScrollX.ToString() + ", " + Horizontal_SV.ScrollY.ToString());
            Log.Info("Test", "Vertical: " + Vertical_SV.ScrollX.ToString() + ", " + Vertical_SV.ScrollY.ToString());
            Log.Info("Test", "Image Size: " + CurrentBitmap.Width.ToString() + ", " + CurrentBitmap.Height.ToString());
            Log.Info("Test", "Image View Size: " + Image_IV.Width.ToString() + ", " + Image_IV.Height.ToString());
            Log.Info("Test", "Last Zoom Focus: " + ScaleFocus.X.ToString() + ", " + ScaleFocus.Y.ToString());
            Log.Info("Test", "Container Size: " + ScrollViewSize.Width + ", " + ScrollViewSize.Height.ToString());
            Log.Info("Test", "-------------------------------");
        }

        /// <summary>
        /// Reacts only to the container's listener: it drops the listener through Vertical_SV's
        /// observer, stores the container size that FitToScreen and ChangeImageViewSize measure
        /// against, and fits any bitmap already set.
        /// </summary>
        private void Layout_SizeReady(object sender, ViewTreeObserver e)
        {
            OnGlobalLayoutListener L = sender as OnGlobalLayoutListener;
            if (L != null)
            {
                if (Object.Equals(L.OwnerView, Container_RL))
                {
                    Vertical_SV.ViewTreeObserver.RemoveOnGlobalLayoutListener(L);
                    ScrollViewSize = new Size(Container_RL.Width, Container_RL.Height);

                    if (CurrentBitmap != null)
                    {
                        FitToScreen();
                    }
                }
            }
        }

        /// <summary>
        /// Recycles the previous bitmap before taking the new one, so callers must not keep using
        /// the old one. If the view exists, the new bitmap is shown and fitted at once; otherwise
        /// OnViewCreated does it.
        /// </summary>
        public void SetBitmap(Bitmap bitmap)
        {
            if (CurrentBitmap != null)
            {
                CurrentBitmap.Recycle();
                CurrentBitmap = null;
            }
            CurrentBitmap = bitmap;

            if (Image_IV != null)
            {
                Image_IV.SetImageBitmap(CurrentBitmap);
                FitToScreen();
                
            }
        }

        /// <summary>
        /// Same as the one-argument form, except that the previous bitmap is recycled only when
        /// recycle is true, so a caller still using it passes false.
        /// </summary>
        public void SetBitmap(Bitmap bitmap, bool recycle)
        {
            if (recycle)
            {
                if (CurrentBitmap != null)
                {
                    CurrentBitmap.Recycle();
                    CurrentBitmap = null;
                }
            }
            CurrentBitmap = bitmap;

            if (Image_IV != null)
            {
                Image_IV.SetImageBitmap(CurrentBitmap);
                FitToScreen();
            }
        }

        /// <summary>
        /// Sets ScaleFactor to the largest scale at which the whole bitmap fits in the container,
        /// then resizes. Example: a 1080x1920 container and a 2160x1440 bitmap give min(0.5, 1.333)
        /// = 0.5. Nothing happens without a bitmap or before the container size is known.
        /// </summary>
        public void FitToScreen()
        {
            if (CurrentBitmap != null && ScrollViewSize != null)
            {
                if ((ScrollViewSize.Width != 0) && (ScrollViewSize.Height != 0))
                {
                    // Fit To Screen, Calculate Ratio
                    float Ratio = Math.Min((float)ScrollViewSize.Width / (float)CurrentBitmap.Width,
                                           (float)ScrollViewSize.Height / (float)CurrentBitmap.Height);

                    ScaleFactor = Ratio;

                    ChangeImageViewSize();
                }
            }
        }



        /// <summary>
        /// Turns pinch steps into ScaleFactor changes on the owner, and at pinch start records
        /// which bitmap pixel lies under the fingers.
        /// </summary>
        public class ScaleGestureListener : Java.Lang.Object, ScaleGestureDetector.IOnScaleGestureListener
        {
            AldevanImageZoomFragment Owner;

            public ScaleGestureListener(AldevanImageZoomFragment owner)
            {
                Owner = owner;
            }

            public bool OnScale(ScaleGestureDetector detector)
            {
                // Each step multiplies the scale rather than setting it: 0.5 times a step factor
                // of 1.1 gives 0.55, which is then clamped to MinScaleFactor..MaxScaleFactor.
                Owner.ScaleFactor *= detector.ScaleFactor;
                Owner.ScaleFactor = Math.Max(Owner.MinScaleFactor, Math.Min(Owner.MaxScaleFactor, Owner.ScaleFactor)); // Cap the Scale Factor 

                // Change Size of Image View
                Owner.ChangeImageViewSize();

                return true;
            }

            public bool OnScaleBegin(ScaleGestureDetector detector)
            {
                // With no bitmap there is nothing to scale, and false makes the detector skip this
                // pinch.
                if (Owner.CurrentBitmap == null)
                    return false;
                // ScrollHandler stops panning from here until the touch ends.
                Owner.ScalingActive = true;
                Owner.ScaleFocus = new PointF(detector.FocusX, detector.FocusY);
                // Translate Focus into Original Bitmap Coordinates

                if (Owner.CenterMode_SM == CenterMode.None)
                {
                    // Uncentered, bitmap pixel = (scroll offset + focus) / scale: scroll 600 plus
                    // focus 200 at scale 2 gives 400. The horizontal offset comes from
                    // Horizontal_SV and the vertical one from Vertical_SV.
                    Owner.FocusPixelOnOriginalBitmap = new PointF(
                        (Owner.Horizontal_SV.ScrollX + Owner.ScaleFocus.X) / Owner.ScaleFactor,
                        (Owner.Vertical_SV.ScrollY + Owner.ScaleFocus.Y) / Owner.ScaleFactor
                        );
                }
                else
                {
                    // A centered image starts half the spare container space in, so that margin is
                    // subtracted first; it floors at 0 on an axis where the view is larger.
                    // Example: container height 1920 and view height 720 give 600, and focus Y 900
                    // with scroll 0 at scale 0.5 maps to (0 - 600 + 900) / 0.5 = 600.
                    int DiffOfHeight = 0;
                    int DiffOfWidth = 0;

                    if ((Owner.CenterMode_SM & CenterMode.CenterVertical) > 0)
                    {
                       DiffOfHeight = (Owner.ScrollViewSize.Height - Owner.Image_IV.Height) / 2;
                        if (DiffOfHeight < 0)
                            DiffOfHeight = 0;
                    }
                    if ((Owner.CenterMode_SM & CenterMode.CenterHorizontal) > 0)
                    {
                        DiffOfWidth = (Owner.ScrollViewSize.Width - Owner.Image_IV.Width) / 2;
                        if (DiffOfWidth < 0)
                            DiffOfWidth = 0;
                    }

                    // Translate
                    float CurrentX = (Owner.Horizontal_SV.ScrollX - DiffOfWidth + Owner.ScaleFocus.X) / Owner.ScaleFactor;
                    float CurrentY = (Owner.Vertical_SV.ScrollY - DiffOfHeight + Owner.ScaleFocus.Y) / Owner.ScaleFactor;

                    // Clamped to the bitmap, so a focus on the empty margin maps to the nearest
                    // edge.
                    Owner.FocusPixelOnOriginalBitmap = new PointF(Math.Max(0, Math.Min(CurrentX, Owner.CurrentBitmap.Width)),
                                                                  Math.Max(0, Math.Min(CurrentY, Owner.CurrentBitmap.Height))
                    );
                }
                    
                // Fixes the scroll rule ChangeImageViewSize uses for the rest of this pinch.
                Owner.StartScaleMode_SM = Owner.ScaleMode_SM;
                return true;
            }

            /// <summary>
            /// ScalingActive is cleared by ScrollHandler on touch up, not here.
            /// </summary>
            public void OnScaleEnd(ScaleGestureDetector detector)
            {
                
            }
        }

        /// <summary>
        /// Pans by the finger's movement since the previous event and passes every event on to the
        /// owner's pinch detector.
        /// </summary>
        public class ScrollHandler : Java.Lang.Object, View.IOnTouchListener
        {
            // Scrolling
            float mx;
            float my;

            float curX;
            float curY;

            AldevanImageZoomFragment Owner;

            public ScrollHandler(AldevanImageZoomFragment owner)
            {
                Owner = owner;
            }

            public bool OnTouch(View v, MotionEvent e)
            {
                switch (e.Action)
                {
                    case MotionEventActions.Down:
                    {
                        mx = e.GetX();
                        my = e.GetY();
                    }
                    break;
                    case MotionEventActions.Move:
                    {
                        // Once a pinch has begun, moves stop panning until the last finger lifts.
                        if (Owner.ScalingActive)
                        {
                            break;
                        }

                        curX = e.GetX();
                        curY = e.GetY();
                        // The content follows the finger: moving right by 30 px gives a scroll of
                        // -30. Both scroll views get the same pair.
                        Owner.Vertical_SV.ScrollBy((int)(mx - curX), (int)(my - curY));
                        Owner.Horizontal_SV.ScrollBy((int)(mx - curX), (int)(my - curY));

                        // Stored so the next move scrolls only by the new delta; the int cast
                        // drops any fraction at each step.
                        mx = curX;
                        my = curY;
                    }
                    break;
                    case MotionEventActions.Up: // Touch Up
                    {
                        Owner.ScalingActive = false;
                    }
                    break;
                }

                // Zooming
                Owner.SGD.OnTouchEvent(e);
               
                // Consuming every event keeps the rest of each gesture coming to this listener.
                return true;
            }
        }

    }
}
