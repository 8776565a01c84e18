// A stand-in for the Android platform's Android.Widget, not Android.
using System;

using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context, IAttributeSet attrs = null) : base(context, attrs)
        {
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public GravityFlags Gravity { get; set; }
        }
    }

    /// <summary>
    /// Lays its children out like any group here: each child gets the whole room and the group is
    /// as big as its largest child. Android's LinearLayout stacks them along Orientation. Weight
    /// and gravity go unused.
    /// </summary>
    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context, IAttributeSet attrs = null) : base(context, attrs)
        {
        }

        public Orientation Orientation { get; set; }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(int width, int height, float weight) : base(width, height)
            {
                Weight = weight;
            }

            public GravityFlags Gravity { get; set; }
            public float Weight { get; set; }
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context, IAttributeSet attrs = null) : base(context, attrs)
        {
        }

        public RelativeLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs)
        {
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    /// <summary>
    /// Gives its child no limit in height.
    /// </summary>
    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context, IAttributeSet attrs = null) : base(context, attrs)
        {
        }

        public override void ScrollTo(int x, int y)
        {
            ScrollWithinChild(x, y);
        }

        internal override (int, int) LayoutContent(int? width, int? height)
        {
            return base.LayoutContent(width, null);
        }
    }

    /// <summary>
    /// Gives its child no limit in width.
    /// </summary>
    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context, IAttributeSet attrs = null) : base(context, attrs)
        {
        }

        public override void ScrollTo(int x, int y)
        {
            ScrollWithinChild(x, y);
        }

        internal override (int, int) LayoutContent(int? width, int? height)
        {
            return base.LayoutContent(null, height);
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context, IAttributeSet attrs = null) : base(context, attrs)
        {
        }

        public Drawable Drawable { get; private set; }

        public void SetImageBitmap(Bitmap bm)
        {
            Drawable = bm == null ? null : new BitmapDrawable(bm);
        }

        internal override (int, int) LayoutContent(int? width, int? height)
        {
            return Drawable is BitmapDrawable image ? (image.Bitmap.Width, image.Bitmap.Height) : (0, 0);
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context, IAttributeSet attrs = null) : base(context, attrs)
        {
        }
    }

    public class TextView : View
    {
        public TextView(Context context, IAttributeSet attrs = null) : base(context, attrs)
        {
        }

        public string Text { get; set; } = "";
        public float TextSize { get; set; }
        public string Hint { get; set; }
        public InputTypes InputType { get; set; }
    }

    public class EditText : TextView
    {
        public EditText(Context context, IAttributeSet attrs = null) : base(context, attrs)
        {
        }
    }

    public class Button : TextView
    {
        public Button(Context context, IAttributeSet attrs = null) : base(context, attrs)
        {
        }
    }

    public class CompoundButton : Button
    {
        private bool isChecked;
        private bool broadcasting;

        public CompoundButton(Context context, IAttributeSet attrs = null) : base(context, attrs)
        {
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        /// <summary>
        /// Raises CheckedChange when the state changes, but not again while its own CheckedChange
        /// runs.
        /// </summary>
        public virtual bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                if (broadcasting)
                    return;
                broadcasting = true;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
                broadcasting = false;
            }
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context, IAttributeSet attrs = null) : base(context, attrs)
        {
        }

        public override bool PerformClick()
        {
            Checked = !Checked;
            return base.PerformClick();
        }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context, IAttributeSet attrs = null) : base(context, attrs)
        {
        }

        public override bool Checked
        {
            get => base.Checked;
            set
            {
                base.Checked = value;
                if (value)
                    (Parent as RadioGroup)?.Check(Id);
            }
        }

        public override bool PerformClick()
        {
            Checked = true;
            return base.PerformClick();
        }
    }

    public class RadioGroup : LinearLayout
    {
        private static int nextId = 1;

        public RadioGroup(Context context, IAttributeSet attrs = null) : base(context, attrs)
        {
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public int CheckedRadioButtonId { get; private set; } = -1;

        /// <summary>
        /// Every child without an id gets one, not just radio buttons as in Android. A child that
        /// is already checked when added does not become the group's choice, which Android's
        /// RadioGroup does.
        /// </summary>
        public override void AddView(View child)
        {
            if (child.Id == -1)
                child.Id = nextId++;
            base.AddView(child);
        }

        /// <summary>
        /// Checks that child, unchecks the others.
        /// </summary>
        public void Check(int id)
        {
            if (id == CheckedRadioButtonId)
                return;
            CheckedRadioButtonId = id;
            for (int i = 0; i < ChildCount; i++)
                if (GetChildAt(i) is RadioButton button)
                    button.Checked = button.Id == id;
            CheckedChange?.Invoke(this, new CheckedChangeEventArgs(id));
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(int checkedId)
            {
                CheckedId = checkedId;
            }

            public int CheckedId { get; }
        }
    }
}
