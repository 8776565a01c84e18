/*
 * Static helpers for building views in code: LinearLayout parameters, a shared colour and size
 * constants, and GradientDrawable backgrounds in rounded, oval and pressed-state forms.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;


using Android.Widget;


namespace CustomControls.AldevanLib
{
	public static class AldevanLayout
	{
		/// <summary>
		/// An opaque colour, since alpha is 255.
		/// </summary>
		public static Android.Graphics.Color AldevanLightBlue = Android.Graphics.Color.Argb (255, 66, 182, 244);

		/// <summary>
		/// These are mutable static fields rather than constants, so assigning to them changes
		/// every later caller.
		/// </summary>
		public static int WrapContent = Android.Widget.LinearLayout.LayoutParams.WrapContent;
		public static int MatchParent = Android.Widget.LinearLayout.LayoutParams.MatchParent;

		/// <summary>
		/// The weight is passed straight to the LinearLayout parameters. A null gflags leaves the
		/// default gravity in place.
		/// </summary>
		public static Android.Widget.LinearLayout.LayoutParams LinearLayoutParams(int width, int height, float weight, Android.Views.GravityFlags? gflags )
		{
			var result = new Android.Widget.LinearLayout.LayoutParams (width, height, weight);
			if (gflags != null)
				result.Gravity = (Android.Views.GravityFlags) gflags;
			return result;
		}

		/// <summary>
		/// Returns the layout parameter values as stored. These can be the negative WrapContent or
		/// MatchParent constants rather than measured pixel sizes. Returns null when the view has
		/// no layout parameters yet.
		/// </summary>
		public static System.Drawing.Size? GetLayoutParamsSize(View v)
		{
			if (v.LayoutParameters != null)
				return new System.Drawing.Size(v.LayoutParameters.Width, v.LayoutParameters.Height);
			else
				return null;
		}

		/// <summary>
		/// The fill colour is converted to its int ARGB value for SetColor. The border width and
		/// corner radius are in pixels.
		/// </summary>
		public static Android.Graphics.Drawables.GradientDrawable RoundedBackground(Android.Graphics.Color border, int borderWidth, Android.Graphics.Color fill, int cornerRadius)
		{
			
			Android.Graphics.Drawables.GradientDrawable drawable = new Android.Graphics.Drawables.GradientDrawable();
			drawable.SetColor ((int)fill);
			drawable.SetCornerRadius (cornerRadius);
			drawable.SetStroke (borderWidth, border);
			return drawable;
		}
		/// <summary>
		/// GradientDrawable honours a corner radius only for rectangles, so here cornerRadius has
		/// no visible effect on the oval.
		/// </summary>
		public static Android.Graphics.Drawables.GradientDrawable OvalBackground(Android.Graphics.Color border, int borderWidth, Android.Graphics.Color fill, int cornerRadius)
		{
			Android.Graphics.Drawables.GradientDrawable drawable = new Android.Graphics.Drawables.GradientDrawable();
			drawable.SetShape (Android.Graphics.Drawables.ShapeType.Oval);
			drawable.SetColor ((int)fill);
			drawable.SetCornerRadius (cornerRadius);
			drawable.SetStroke (borderWidth, border);
			return drawable;
		}

		public static Android.Graphics.Drawables.StateListDrawable OvalBackgroundWithClick(
			Android.Graphics.Color border, int borderWidth,
			Android.Graphics.Color fill, int cornerRadius,
			Android.Graphics.Color click)
		{
			Android.Graphics.Drawables.StateListDrawable stateListDrawable = 
				new Android.Graphics.Drawables.StateListDrawable ();

			Android.Graphics.Drawables.GradientDrawable fillDrawable = new Android.Graphics.Drawables.GradientDrawable();
			fillDrawable.SetShape (Android.Graphics.Drawables.ShapeType.Oval);
			fillDrawable.SetColor ((int)fill);
			fillDrawable.SetCornerRadius (cornerRadius);
			fillDrawable.SetStroke (borderWidth, border);

			Android.Graphics.Drawables.GradientDrawable clickDrawable = new Android.Graphics.Drawables.GradientDrawable();
			clickDrawable.SetShape (Android.Graphics.Drawables.ShapeType.Oval);
			clickDrawable.SetColor ((int)click);
			clickDrawable.SetCornerRadius (cornerRadius);
			clickDrawable.SetStroke (borderWidth, border);

			// Order matters: a StateListDrawable uses the first state set that matches. The empty
			// set matches every state, so the pressed drawable must be added before it.
			stateListDrawable.AddState (new int[]{ Android.Resource.Attribute.StatePressed }, clickDrawable);
			stateListDrawable.AddState (new int[]{  }, fillDrawable);

			return stateListDrawable;
		}
	}
}
