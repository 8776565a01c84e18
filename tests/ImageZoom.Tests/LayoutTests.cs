/*
 * Checks the AldevanLayout helpers that build linear layout parameters and shape backgrounds,
 * reading each result back through Android's own properties. The state list test sets the
 * drawable's state directly instead of touching a view.
 */
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

using CustomControls.AldevanLib;
using Xunit;

namespace ImageZoom.Tests
{
    public class LayoutTests
    {
        [Fact]
        public void LinearLayoutParamsKeepWeightAndGravityAndTheirSizeIsReadBack()
        {
            LinearLayout.LayoutParams weighted = AldevanLayout.LinearLayoutParams(10, AldevanLayout.WrapContent, 2, GravityFlags.Right);
            View view = new View(Device.Launch(Phone.App));

            // WrapContent is Android's -2, and the int weight 2 is read back as the float 2f.
            Assert.Equal((10, -2, 2f, GravityFlags.Right), (weighted.Width, weighted.Height, weighted.Weight, weighted.Gravity));
            // A null gravity leaves the gravity that a plain LinearLayout.LayoutParams gets by
            // default.
            Assert.Equal(new LinearLayout.LayoutParams(1, 1).Gravity, AldevanLayout.LinearLayoutParams(1, 1, 0, null).Gravity);
            // A view with no layout parameters yet gives null rather than a size.
            Assert.Null(AldevanLayout.GetLayoutParamsSize(view));
            view.LayoutParameters = weighted;
            Assert.Equal(new System.Drawing.Size(10, -2), AldevanLayout.GetLayoutParamsSize(view));
        }

        [Fact]
        public void BackgroundsKeepTheirColoursStrokeRadiusAndShapeAndTheClickColourShowsWhilePressed()
        {
            Color border = Color.Argb(255, 1, 2, 3);
            Color fill = Color.Argb(255, 4, 5, 6);
            Color click = Color.Argb(255, 7, 8, 9);

            GradientDrawable rounded = AldevanLayout.RoundedBackground(border, 2, fill, 8);
            GradientDrawable oval = AldevanLayout.OvalBackground(border, 3, fill, 8);
            StateListDrawable withClick = AldevanLayout.OvalBackgroundWithClick(border, 2, fill, 8, click);

            Assert.Equal(((int)fill, 2, (int)border, 8f, ShapeType.Rectangle), (rounded.FillColor, rounded.StrokeWidth, rounded.StrokeColor, rounded.CornerRadius, rounded.Shape));
            Assert.Equal(((int)fill, 3, ShapeType.Oval), (oval.FillColor, oval.StrokeWidth, oval.Shape));
            // The pressed state selects the drawable filled with the click colour; an empty state
            // set falls back to the one filled with the fill colour.
            withClick.SetState(new[] { Android.Resource.Attribute.StatePressed });
            Assert.Equal((int)click, ((GradientDrawable)withClick.Current).FillColor);
            withClick.SetState(new int[0]);
            Assert.Equal((int)fill, ((GradientDrawable)withClick.Current).FillColor);
        }
    }
}
