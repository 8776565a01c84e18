using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;

using CustomControls.AldevanFragments;
using VelnoTor;

namespace ImageZoom.Tests
{
    /// <summary>
    /// What the tests do as the phone's user or another app.
    /// </summary>
    static class Phone
    {
        public static readonly Assembly App = typeof(MainActivity).Assembly;

        public static AldevanImageZoomFragment Zoom => (AldevanImageZoomFragment)Device.Top.FragmentManager.FindFragmentById(Resource.Id.NIZA_Zoom_NIZF);

        /// <summary>
        /// A png picture of that size in the device's storage.
        /// </summary>
        public static string Picture(int width, int height)
        {
            string path = System.IO.Path.Combine(Device.Root, width + "x" + height + ".png");
            using (FileStream stream = File.Create(path))
                Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888).Compress(Bitmap.CompressFormat.Png, 100, stream);
            return path;
        }

        public static Android.Net.Uri FileUri(string path)
        {
            return Android.Net.Uri.FromFile(new Java.IO.File(path));
        }

        /// <summary>
        /// The views of that type in the tree, in order.
        /// </summary>
        public static List<T> Views<T>(View view) where T : View
        {
            IEnumerable<View> children = view is ViewGroup group ? Enumerable.Range(0, group.ChildCount).Select(group.GetChildAt) : Enumerable.Empty<View>();
            return children.SelectMany(Views<T>).Prepend(view as T).Where(v => v != null).ToList();
        }

        /// <summary>
        /// Another app opens the picture with a VIEW intent.
        /// </summary>
        public static AldevanImageZoomFragment View(string picture)
        {
            Device.Start(new Intent(Intent.ActionView).SetDataAndType(FileUri(picture), "image/png"));
            return Zoom;
        }
    }
}
