/*
 * Tests the library's bitmap helpers on the simulated device. The scale dialog tests open
 * ShowImageScaleDialog over an activity started by Device.Launch, take the dialog from
 * Device.Dialog and drive it by tapping its views. Fields, mode radio buttons and position check
 * boxes are picked by index in the order Phone.Views gives them from the window's decor view, so
 * the assertions depend on that order. The file tests write a 30 by 20 bitmap under Device.Root,
 * check the first byte for each extension and decode the file to check its size.
 */
using System;
using System.IO;
using System.Linq;

using Android.App;
using Android.Graphics;
using Android.Widget;

using CustomControls.AldevanLib;
using Xunit;

using ImageScaleOptions = CustomControls.AldevanLib.AldevanBitmap.ImageScaleOptions;

namespace ImageZoom.Tests
{
    public class BitmapTests
    {
        /// <summary>
        /// Gives the positions, in Phone.Views order, of the ticked boxes; with only the ninth box
        /// ticked it gives { 8 }.
        /// </summary>
        private static int[] CheckedBoxes(Dialog dialog)
        {
            return Phone.Views<CheckBox>(dialog.Window.DecorView).Select((box, i) => box.Checked ? i : -1).Where(i => i >= 0).ToArray();
        }

        [Fact]
        public void TheScaleDialogIsFilledFromTheOptionsItsBoxesActAsOneGroupAndOkHandsOnANewOptions()
        {
            ImageScaleOptions options = new ImageScaleOptions(800, 600, ImageScaleOptions.PositionInCanvas.BotRight, ImageScaleOptions.ScaleMode.PlaceInCanvas);
            ImageScaleOptions chosen = null;

            AldevanBitmap.ShowImageScaleDialog(Device.Launch(Phone.App), options, (sender, result) => chosen = result);

            Dialog dialog = Device.Dialog;
            EditText[] fields = Phone.Views<EditText>(dialog.Window.DecorView).ToArray();
            RadioButton[] modes = Phone.Views<RadioButton>(dialog.Window.DecorView).ToArray();
            CheckBox[] boxes = Phone.Views<CheckBox>(dialog.Window.DecorView).ToArray();
            Assert.True(dialog.IsShowing);
            Assert.Equal(("800", "600"), (fields[0].Text, fields[1].Text));
            Assert.True(modes[1].Checked);
            // The options' BotRight position shows as the ninth box alone being ticked.
            Assert.Equal(new[] { 8 }, CheckedBoxes(dialog));
            Device.Tap(boxes[0]);
            // Ticking box 0 unticks box 8, so the boxes act as one choice.
            Assert.Equal(new[] { 0 }, CheckedBoxes(dialog));
            Device.Tap(modes[0]);
            // The first mode turns the position boxes off; the second, PlaceInCanvas as in the
            // options, turns them back on.
            Assert.All(boxes, box => Assert.False(box.Enabled));
            Device.Tap(modes[1]);
            Assert.All(boxes, box => Assert.True(box.Enabled));
            fields[0].Text = "1000";

            Device.Tap(Phone.Views<Button>(dialog.Window.DecorView).Single(b => b.Text == "Ok"));

            Assert.NotSame(options, chosen);
            // The width comes from the edited field and the height is kept. The position is
            // TopLeft because box 0 was ticked.
            Assert.Equal((1000, 600, ImageScaleOptions.ScaleMode.PlaceInCanvas, ImageScaleOptions.PositionInCanvas.TopLeft), (chosen.Width, chosen.Height, chosen.Mode, chosen.Postion));
            Assert.False(dialog.IsShowing);
        }

        [Fact]
        public void OkWithAnEmptyWidthKeepsTheDialogOpenAndHandsOnNothing()
        {
            bool handed = false;
            // With null options the width field starts empty, so Ok must refuse.
            AldevanBitmap.ShowImageScaleDialog(Device.Launch(Phone.App), null, (sender, result) => handed = true);

            Device.Tap(Phone.Views<Button>(Device.Dialog.Window.DecorView).Single(b => b.Text == "Ok"));

            Assert.True(Device.Dialog.IsShowing);
            Assert.False(handed);
        }

        [Theory]
        [InlineData("saved.png", 0x89)]
        [InlineData("saved.jpg", 0xFF)]
        [InlineData("saved.JPG", 0xFF)]
        public void SaveBitmapToFileWritesThePictureInTheFormatOfItsExtension(string name, byte firstByte)
        {
            Java.IO.File file = new Java.IO.File(Device.Root, name);

            Assert.True(AldevanBitmap.SaveBitmapToFile(file, Bitmap.CreateBitmap(30, 20, Bitmap.Config.Argb8888)));

            // The extension's case does not matter: saved.JPG gives the same first byte as
            // saved.jpg.
            Assert.Equal(firstByte, File.ReadAllBytes(file.AbsolutePath)[0]);
            Bitmap saved = BitmapFactory.DecodeFile(file.AbsolutePath);
            Assert.Equal((30, 20), (saved.Width, saved.Height));
        }

        [Theory]
        [InlineData("missing/saved.png")]
        [InlineData("saved.gif")]
        public void SaveBitmapToFileInAMissingFolderOrWithAnotherExtensionIsFalse(string name)
        {
            Java.IO.File file = new Java.IO.File(Device.Root, name);

            // A missing folder and an extension other than png or jpg both give false rather than
            // throwing.
            Assert.False(AldevanBitmap.SaveBitmapToFile(file, Bitmap.CreateBitmap(30, 20, Bitmap.Config.Argb8888)));
        }
    }
}
