// A stand-in for the Android platform's Android.Views (views, touch dispatch, the layout pass, the
// layout inflater, gesture detectors), Android.Views.Animations and Android.Views.InputMethods,
// not Android. Positions are not computed: a view's touch points are its own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
    [Flags]
    public enum GravityFlags
    {
        Left = 3,
        Right = 5,
        CenterVertical = 16,
        Center = 17,
        Top = 48
    }

    public enum WindowFeatures
    {
        NoTitle = 1
    }

    /// <summary>
    /// Android's values; a pointer's index stands in bits 8 to 15 of a PointerDown or PointerUp.
    /// </summary>
    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        PointerDown = 5,
        PointerUp = 6,
        Mask = 255
    }

    public class MotionEvent : Java.Lang.Object
    {
        private PointF[] pointers;

        public long EventTime { get; private set; }
        public MotionEventActions Action { get; private set; }
        public MotionEventActions ActionMasked => Action & MotionEventActions.Mask;
        public int ActionIndex => (int)Action >> 8;
        public int PointerCount => pointers.Length;
        /// <summary>
        /// RawX and RawY are pointer 0's own coordinates in this stub, unlike Android, where they
        /// are screen coordinates.
        /// </summary>
        public float RawX => GetX();
        public float RawY => GetY();

        /// <summary>
        /// downTime is ignored in this stub, unlike Android, which keeps it as the event's
        /// DownTime.
        /// </summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, params PointF[] pointers)
        {
            return new MotionEvent { EventTime = eventTime, Action = action, pointers = pointers };
        }

        public float GetX(int pointerIndex = 0)
        {
            return pointers[pointerIndex].X;
        }

        public float GetY(int pointerIndex = 0)
        {
            return pointers[pointerIndex].Y;
        }
    }

    public class Window : Java.Lang.Object
    {
        public View DecorView { get; internal set; }
    }

    /// <summary>
    /// One for each window, shared by all its views.
    /// </summary>
    public class ViewTreeObserver : Java.Lang.Object
    {
        private readonly List<IOnGlobalLayoutListener> listeners = new List<IOnGlobalLayoutListener>();

        public interface IOnGlobalLayoutListener
        {
            void OnGlobalLayout();
        }

        public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener listener)
        {
            listeners.Add(listener);
        }

        public void RemoveOnGlobalLayoutListener(IOnGlobalLayoutListener listener)
        {
            listeners.Remove(listener);
        }

        public void DispatchOnGlobalLayout()
        {
            foreach (IOnGlobalLayoutListener listener in listeners.ToList())
                listener.OnGlobalLayout();
        }
    }

    public class View : Java.Lang.Object
    {
        private IOnTouchListener touchListener;

        public View(Context context, IAttributeSet attrs = null)
        {
            Context = context;
        }

        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public interface IOnClickListener
        {
            void OnClick(View v);
        }

        public event EventHandler Click;

        public Context Context { get; }
        public int Id { get; set; } = -1;
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public int ScrollX { get; private set; }
        public int ScrollY { get; private set; }
        public bool Enabled { get; set; } = true;
        public Animations.Animation Animation { get; private set; }
        public ViewTreeObserver ViewTreeObserver => Context.Observer;
        internal ViewGroup Parent { get; set; }

        public virtual void ScrollTo(int x, int y)
        {
            ScrollX = x;
            ScrollY = y;
        }

        public void ScrollBy(int x, int y)
        {
            ScrollTo(ScrollX + x, ScrollY + y);
        }

        public virtual bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        public void SetOnTouchListener(IOnTouchListener l)
        {
            touchListener = l;
        }

        /// <summary>
        /// Only the touch listener is asked, even while Enabled is false, unlike Android, which
        /// skips the listener of a disabled view and then passes the event to OnTouchEvent; so here
        /// a touch never leads to a click.
        /// </summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            return touchListener != null && touchListener.OnTouch(this, e);
        }

        /// <summary>
        /// Padding is dropped in this stub, unlike Android, which keeps it and lays the content out
        /// inside it.
        /// </summary>
        public void SetPadding(int left, int top, int right, int bottom)
        {
        }

        public void StartAnimation(Animations.Animation animation)
        {
            Animation = animation;
        }

        public void Invalidate()
        {
        }

        public View FindViewById(int id)
        {
            return FindViewTraversal(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }

        internal virtual View FindViewTraversal(int id)
        {
            return Id == id ? this : null;
        }

        /// <summary>
        /// The layout pass: MATCH_PARENT takes the room given (none given: the content), a fixed
        /// size stays, WRAP_CONTENT takes the content.
        /// </summary>
        internal void Layout(int? availableWidth, int? availableHeight)
        {
            int? width = Given(LayoutParameters?.Width ?? ViewGroup.LayoutParams.MatchParent, availableWidth);
            int? height = Given(LayoutParameters?.Height ?? ViewGroup.LayoutParams.MatchParent, availableHeight);
            (int contentWidth, int contentHeight) = LayoutContent(width, height);
            Width = width ?? contentWidth;
            Height = height ?? contentHeight;
            // A scroll view keeps its scroll within its new content.
            ScrollTo(ScrollX, ScrollY);
        }

        internal virtual (int, int) LayoutContent(int? width, int? height)
        {
            return (0, 0);
        }

        private static int? Given(int size, int? available)
        {
            return size >= 0 ? size : size == ViewGroup.LayoutParams.MatchParent ? available : null;
        }
    }

    public abstract class ViewGroup : View
    {
        private readonly List<View> children = new List<View>();
        private bool disallowIntercept;

        public ViewGroup(Context context, IAttributeSet attrs = null) : base(context, attrs)
        {
        }

        public int ChildCount => children.Count;

        public View GetChildAt(int index)
        {
            return children[index];
        }

        /// <summary>
        /// A child that already has a parent is added again without complaint here, unlike Android,
        /// which throws.
        /// </summary>
        public virtual void AddView(View child)
        {
            children.Add(child);
            child.Parent = this;
        }

        public virtual bool OnInterceptTouchEvent(MotionEvent ev)
        {
            return false;
        }

        public void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
            this.disallowIntercept = disallowIntercept;
            Parent?.RequestDisallowInterceptTouchEvent(disallowIntercept);
        }

        /// <summary>
        /// A group that intercepts, and that no child asked not to, handles the event itself;
        /// else its children, last first, until one takes it.
        /// </summary>
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            if (e.ActionMasked == MotionEventActions.Down)
                disallowIntercept = false;
            // Every child is offered every event wherever the touch lies, unlike Android, which
            // hit-tests the down and sends the rest of that gesture to the child that took it.
            if (disallowIntercept || !OnInterceptTouchEvent(e))
                for (int i = children.Count - 1; i >= 0; i--)
                    if (children[i].DispatchTouchEvent(e))
                        return true;
            return base.DispatchTouchEvent(e);
        }

        internal override View FindViewTraversal(int id)
        {
            return base.FindViewTraversal(id) ?? children.Select(c => c.FindViewTraversal(id)).FirstOrDefault(v => v != null);
        }

        internal override (int, int) LayoutContent(int? width, int? height)
        {
            foreach (View child in children)
                child.Layout(width, height);
            return (children.Select(c => c.Width).DefaultIfEmpty().Max(), children.Select(c => c.Height).DefaultIfEmpty().Max());
        }

        /// <summary>
        /// As a scroll view: 0 to the child's size less its own, on both axes.
        /// </summary>
        internal void ScrollWithinChild(int x, int y)
        {
            View child = children.FirstOrDefault();
            base.ScrollTo(Math.Clamp(x, 0, Math.Max(0, (child?.Width ?? 0) - Width)), Math.Clamp(y, 0, Math.Max(0, (child?.Height ?? 0) - Height)));
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }
        }
    }

    /// <summary>
    /// Reads Resources/layout/NAME.axml beside the app's assembly, NAME being the layout's name in
    /// the app's Resource.Layout.
    /// </summary>
    public class LayoutInflater : Java.Lang.Object
    {
        private static readonly XNamespace Android = "http://schemas.android.com/apk/res/android";
        private readonly Activity activity;

        internal LayoutInflater(Activity activity)
        {
            this.activity = activity;
        }

        private Assembly App => activity.GetType().Assembly;

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            string name = ResourceClass("Layout").GetFields().First(f => (int)f.GetRawConstantValue() == resource).Name;
            string file = Path.Combine(Path.GetDirectoryName(App.Location), "Resources", "layout", name + ".axml");
            View view = Create(XElement.Load(file), root, attachToRoot);
            return attachToRoot && root != null ? root : view;
        }

        private Type ResourceClass(string name)
        {
            return App.GetTypes().First(t => t.Name == name && t.DeclaringType?.Name == "Resource");
        }

        private View Create(XElement element, ViewGroup parent, bool attach)
        {
            Fragment fragment = null;
            View view;
            if (element.Name.LocalName == "fragment")
            {
                fragment = (Fragment)Activator.CreateInstance(App.GetType((string)element.Attribute("class")));
                fragment.Activity = activity;
                fragment.OnCreate(null);
                view = fragment.OnCreateView(this, parent, null);
            }
            else
            {
                string tag = element.Name.LocalName;
                Type type = App.GetType(tag) ?? typeof(View).Assembly.GetType("Android.Widget." + tag) ?? typeof(View).Assembly.GetType("Android.Views." + tag);
                view = (View)type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) }).Invoke(new object[] { activity, null });
            }

            string id = (string)element.Attribute(Android + "id");
            int idValue = id == null ? -1 : (int)ResourceClass("Id").GetField(id.Substring(id.IndexOf('/') + 1)).GetRawConstantValue();
            if (fragment == null)
                view.Id = idValue;
            // Of the element's attributes only id, layout_width and layout_height are used, and
            // the view is built with no attribute set, so text, margins, orientation and the rest
            // are dropped, unlike Android's inflater.
            int width = Size(element, "layout_width");
            int height = Size(element, "layout_height");
            view.LayoutParameters = parent switch
            {
                RelativeLayout => new RelativeLayout.LayoutParams(width, height),
                FrameLayout => new FrameLayout.LayoutParams(width, height),
                LinearLayout => new LinearLayout.LayoutParams(width, height),
                _ => new ViewGroup.LayoutParams(width, height)
            };
            if (attach)
                parent?.AddView(view);
            if (fragment != null)
            {
                fragment.OnViewCreated(view, null);
                activity.FragmentManager.Add(idValue, fragment);
            }

            foreach (XElement child in element.Elements())
                Create(child, (ViewGroup)view, true);
            return view;
        }

        private static int Size(XElement element, string name)
        {
            string value = (string)element.Attribute(Android + name);
            // A size such as 10dp is read as 10 pixels here, unlike Android, which scales dp by
            // the screen density.
            return value switch
            {
                "match_parent" or "fill_parent" => ViewGroup.LayoutParams.MatchParent,
                "wrap_content" or null => ViewGroup.LayoutParams.WrapContent,
                _ => int.Parse(value.TrimEnd('d', 'p', 'x'))
            };
        }
    }

    /// <summary>
    /// Focus: the mean of the pointers; span: twice their mean distance from the focus. A second
    /// pointer down begins a scale, each move with two pointers scales by span / previous span, a
    /// pointer up ends it.
    /// </summary>
    public class ScaleGestureDetector : Java.Lang.Object
    {
        private readonly IOnScaleGestureListener listener;
        private bool inProgress;
        private float previousSpan;

        public ScaleGestureDetector(Context context, IOnScaleGestureListener listener)
        {
            this.listener = listener;
        }

        public interface IOnScaleGestureListener
        {
            bool OnScale(ScaleGestureDetector detector);
            bool OnScaleBegin(ScaleGestureDetector detector);
            void OnScaleEnd(ScaleGestureDetector detector);
        }

        public float FocusX { get; private set; }
        public float FocusY { get; private set; }
        public float ScaleFactor { get; private set; } = 1;

        public bool OnTouchEvent(MotionEvent e)
        {
            MotionEventActions action = e.ActionMasked;
            int lifted = action == MotionEventActions.PointerUp ? e.ActionIndex : -1;
            int[] fingers = Enumerable.Range(0, e.PointerCount).Where(i => i != lifted).ToArray();
            FocusX = fingers.Average(i => e.GetX(i));
            FocusY = fingers.Average(i => e.GetY(i));
            float span = 2 * (float)fingers.Average(i => Math.Sqrt(Math.Pow(e.GetX(i) - FocusX, 2) + Math.Pow(e.GetY(i) - FocusY, 2)));

            if (action == MotionEventActions.PointerDown && fingers.Length == 2)
            {
                previousSpan = span;
                ScaleFactor = 1;
                inProgress = listener.OnScaleBegin(this);
            }
            else if (action == MotionEventActions.Move && inProgress && fingers.Length >= 2)
            {
                ScaleFactor = span / previousSpan;
                if (listener.OnScale(this))
                    previousSpan = span;
            }
            else if ((action == MotionEventActions.PointerUp || action == MotionEventActions.Up) && inProgress)
            {
                inProgress = false;
                listener.OnScaleEnd(this);
            }
            return true;
        }
    }

    /// <summary>
    /// OnDown on each down; a down within 300 ms of the first tap's up is a double tap.
    /// </summary>
    public class GestureDetector : Java.Lang.Object
    {
        private readonly IOnGestureListener listener;
        private long? firstTapUp;
        private bool firstTap;

        public GestureDetector(Context context, IOnGestureListener listener)
        {
            this.listener = listener;
        }

        public interface IOnGestureListener
        {
            bool OnDown(MotionEvent e);
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
            void OnLongPress(MotionEvent e);
        }

        public interface IOnDoubleTapListener
        {
            bool OnDoubleTap(MotionEvent e);
            bool OnDoubleTapEvent(MotionEvent e);
        }

        public bool OnTouchEvent(MotionEvent e)
        {
            bool handled = false;
            if (e.ActionMasked == MotionEventActions.Down)
            {
                firstTap = true;
                // A second down counts as a double tap however far it lies from the first, and
                // OnFling and OnLongPress are never raised in this stub, unlike Android, which
                // also needs the taps near each other and raises those two on a fast lift and a
                // held press.
                if (e.EventTime - firstTapUp <= 300 && listener is IOnDoubleTapListener doubleTap)
                {
                    handled = doubleTap.OnDoubleTap(e) | doubleTap.OnDoubleTapEvent(e);
                    firstTap = false;
                }
                firstTapUp = null;
                handled |= listener.OnDown(e);
            }
            else if (e.ActionMasked == MotionEventActions.Up && firstTap)
                firstTapUp = e.EventTime;
            return handled;
        }

        public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener, IOnDoubleTapListener
        {
            public virtual bool OnDown(MotionEvent e)
            {
                return false;
            }

            public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
            {
                return false;
            }

            public virtual void OnLongPress(MotionEvent e)
            {
            }

            public virtual bool OnDoubleTap(MotionEvent e)
            {
                return false;
            }

            public virtual bool OnDoubleTapEvent(MotionEvent e)
            {
                return false;
            }
        }
    }
}

namespace Android.Views.Animations
{
    public class Animation : Java.Lang.Object
    {
        public long Duration { get; set; }
        public bool FillAfter { get; set; }
    }

    public class ScaleAnimation : Animation
    {
        public ScaleAnimation(float fromX, float toX, float fromY, float toY, float pivotX, float pivotY)
        {
            (FromX, ToX, FromY, ToY, PivotX, PivotY) = (fromX, toX, fromY, toY, pivotX, pivotY);
        }

        public float FromX { get; }
        public float ToX { get; }
        public float FromY { get; }
        public float ToY { get; }
        public float PivotX { get; }
        public float PivotY { get; }
    }
}

namespace Android.Views.InputMethods
{
    public class InputMethodManager : Java.Lang.Object
    {
    }
}
