/*
 * Runs the sample app end to end: it launches MainActivity, picks or sends a picture, and checks
 * the zoom fragment's scale, fitted size, centring, scroll and focus pixel after Program.Pinch and
 * Program.Drag. The numbers follow from a 1080 by 1920 screen with 540,960 at its centre.
 */
using System.Reflection;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Provider;
using Android.Views;
using Android.Widget;

using CustomControls.AldevanActivity;
using CustomControls.AldevanFragments;
using Example;
using VelnoTor;
using Xunit;

using CenterMode = CustomControls.AldevanFragments.AldevanImageZoomFragment.CenterMode;

namespace ImageZoom.Tests
{
    public class ZoomScreenTests
    {
        /// <summary>
        /// Optionally registers the 400 by 200 picture in MediaStore, so the pick answer is a
        /// content URI instead of a file URI.
        /// </summary>
        private static MainActivity LaunchAndPick(bool fromMediaStore)
        {
            MainActivity main = (MainActivity)Device.Launch(Phone.App);
            string path = Phone.Picture(400, 200);
            Android.Net.Uri picture = Phone.FileUri(path);
            if (fromMediaStore)
            {
                ContentValues row = new ContentValues();
                row.Put("_data", path);
                picture = main.ContentResolver.Insert(MediaStore.Images.Media.ExternalContentUri, row);
            }
            Device.Tap(main.FindViewById(Resource.Id.ImageZoom_OpenImage_IB));
            Device.Answer(Result.Ok, new Intent().SetDataAndType(picture, "image/png"));
            return main;
        }

        [Fact]
        public void LaunchOpensTheMainLayoutWithItsOpenButton()
        {
            Activity top = Device.Launch(Phone.App);

            Assert.IsType<MainActivity>(top);
            Assert.NotNull(top.FindViewById<ImageButton>(Resource.Id.ImageZoom_OpenImage_IB));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void APickedPictureIsSavedAndOpensFittedToTheScreen(bool fromMediaStore)
        {
            MainActivity main = LaunchAndPick(fromMediaStore);

            Assert.Equal(Intent.ActionGetContent, Device.Outside.Action);
            Assert.Equal("image/*", Device.Outside.Type);
            Assert.IsType<AldevanImageZoomActivity>(Device.Top);
            // The pick is saved at full size as original.png in the app's NIZA_WKSP folder.
            Bitmap saved = BitmapFactory.DecodeFile(main.GetExternalFilesDir(null) + "/NIZA_WKSP/original.png");
            Assert.Equal((400, 200), (saved.Width, saved.Height));
            AldevanImageZoomFragment zoom = Phone.Zoom;
            // The fit ratio is min(1080/400, 1920/200) = 2.7, giving 1080 by 540, which is shorter
            // than the screen and so centred vertically.
            Assert.Equal(1080f / 400, zoom.ScaleFactor);
            Assert.Equal((1080, 540), (zoom.Image_IV.Width, zoom.Image_IV.Height));
            Assert.Equal(GravityFlags.CenterVertical, ((FrameLayout.LayoutParams)zoom.Image_IV.LayoutParameters).Gravity);
        }

        [Fact]
        public void BackFinishesTheZoomScreenAndTheLauncherRecyclesItsBitmap()
        {
            MainActivity main = LaunchAndPick(false);
            // CurrentBitmap is private, so reflection reads it to check that it is recycled once
            // the zoom screen closes.
            Bitmap picked = (Bitmap)typeof(MainActivity).GetField("CurrentBitmap", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);

            Device.Tap(Device.Top.FindViewById(Resource.Id.NIZA_Back_IB));

            Assert.Same(main, Device.Top);
            Assert.True(picked.IsRecycled);
        }

        /// <summary>
        /// 2160 by 1080 fits by min(0.5, 1.78) = 0.5 to 1080 by 540, centred vertically; 540 by
        /// 3840 fits by min(2, 0.5) = 0.5 to 270 by 1920, centred horizontally.
        /// </summary>
        [Theory]
        [InlineData(2160, 1080, 1080, 540, CenterMode.CenterVertical)]
        [InlineData(540, 3840, 270, 1920, CenterMode.CenterHorizontal)]
        public void AViewIntentOpensTheZoomScreenWithThePictureFittedByTheSmallerRatio(int width, int height, int fittedWidth, int fittedHeight, CenterMode centred)
        {
            Device.Launch(Phone.App);

            AldevanImageZoomFragment zoom = Phone.View(Phone.Picture(width, height));

            Assert.IsType<AldevanImageZoomActivity>(Device.Top);
            Assert.Equal((width, height), (zoom.CurrentBitmap.Width, zoom.CurrentBitmap.Height));
            Assert.Equal(0.5f, zoom.ScaleFactor);
            Assert.Equal((fittedWidth, fittedHeight), (zoom.Image_IV.Width, zoom.Image_IV.Height));
            Assert.Equal(centred, zoom.CenterMode_SM);
        }

        [Fact]
        public void AViewIntentWhosePictureResolvesToNoFileOpensAnEmptyZoomScreenThatAPinchLeavesAlone()
        {
            Device.Launch(Phone.App);

            // The document id names a volume other than primary, so no path is found; the screen
            // still opens without a bitmap, and a pinch leaves the scale at 1.
            Device.Start(new Intent(Intent.ActionView).SetDataAndType(Android.Net.Uri.Parse("content://com.android.externalstorage.documents/document/1234-ABCD%3Aa.png"), "image/png"));
            Program.Pinch(Phone.Zoom.Container_RL, 2, 540, 960);

            Assert.IsType<AldevanImageZoomActivity>(Device.Top);
            Assert.Null(Phone.Zoom.CurrentBitmap);
            Assert.Equal(1f, Phone.Zoom.ScaleFactor);
        }

        [Fact]
        public void APinchScalesByItsRatioAroundItsFocusAndADragScrollsWithinTheContent()
        {
            Device.Launch(Phone.App);
            AldevanImageZoomFragment zoom = Phone.View(Phone.Picture(400, 200));

            // A pinch of 2 at the centre doubles the fitted 2.7 to 5.4.
            Program.Pinch(zoom.Container_RL, 2, 540, 960);

            Assert.Equal(2.7f * 2, zoom.ScaleFactor, 3);
            // The picture's centre stays under the fingers: 200 * 5.4 - 540.
            Assert.InRange(zoom.Horizontal_SV.ScrollX, 539, 540);
            int scrolled = zoom.Horizontal_SV.ScrollX;
            // Dragging right by 100 scrolls left by 100; drags far past either end clamp the
            // scroll between 0 and the image width minus 1080.
            Program.Drag(zoom.Container_RL, 100, 0);
            Assert.Equal(scrolled - 100, zoom.Horizontal_SV.ScrollX);
            Program.Drag(zoom.Container_RL, -5000, 0);
            Assert.Equal(zoom.Image_IV.Width - 1080, zoom.Horizontal_SV.ScrollX);
            Program.Drag(zoom.Container_RL, 5000, 0);
            Assert.Equal(0, zoom.Horizontal_SV.ScrollX);
        }

        /// <summary>
        /// Pinches of 100 and 0.001 clamp to 10 and 0.1. At fit the 540 tall picture spans y 690 to
        /// 1230, so focus y 960 is on its middle row 100, while y 100 lies above it and gives the
        /// nearest edge row 0; x 540 is column 200.
        /// </summary>
        [Theory]
        [InlineData(100, 960, 10, 100)]
        [InlineData(0.001f, 100, 0.1f, 0)]
        public void APinchKeepsTheScaleFactorInRangeAndAnchorsOnThePixelUnderItsFocusOrTheNearestEdge(float pinch, float focusY, float scaleFactor, float pixelY)
        {
            Device.Launch(Phone.App);
            AldevanImageZoomFragment zoom = Phone.View(Phone.Picture(400, 200));

            Program.Pinch(zoom.Container_RL, pinch, 540, focusY);

            Assert.Equal(scaleFactor, zoom.ScaleFactor, 5);
            Assert.Equal(200, zoom.FocusPixelOnOriginalBitmap.X, 3);
            Assert.Equal(pixelY, zoom.FocusPixelOnOriginalBitmap.Y, 3);
        }
    }
}
