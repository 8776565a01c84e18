// A stand-in for the Android platform's Android.Graphics and Android.Graphics.Drawables, not
// Android: SkiaSharp decodes and encodes the bitmaps.
using System.Collections.Generic;
using System.IO;
using System.Linq;

using SkiaSharp;

namespace Android.Graphics
{
    public struct Color
    {
        private readonly int argb;

        private Color(int argb)
        {
            this.argb = argb;
        }

        public static Color Argb(int alpha, int red, int green, int blue)
        {
            return new Color(alpha << 24 | red << 16 | green << 8 | blue);
        }

        public static explicit operator int(Color color)
        {
            return color.argb;
        }
    }

    public class PointF : Java.Lang.Object
    {
        public float X;
        public float Y;

        public PointF()
        {
        }

        public PointF(float x, float y)
        {
            X = x;
            Y = y;
        }
    }

    public class Bitmap : Java.Lang.Object
    {
        private SKBitmap pixels;

        internal Bitmap(SKBitmap pixels)
        {
            this.pixels = pixels;
            Width = pixels.Width;
            Height = pixels.Height;
        }

        public enum CompressFormat
        {
            Png,
            Jpeg
        }

        public enum Config
        {
            Argb8888
        }

        public int Width { get; }
        public int Height { get; }
        public bool IsRecycled { get; private set; }

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            return new Bitmap(new SKBitmap(width, height));
        }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            return pixels.Encode(stream, format == CompressFormat.Png ? SKEncodedImageFormat.Png : SKEncodedImageFormat.Jpeg, quality);
        }

        public void Recycle()
        {
            pixels?.Dispose();
            pixels = null;
            IsRecycled = true;
        }
    }

    /// <summary>
    /// Gives null for what is not a picture.
    /// </summary>
    public static class BitmapFactory
    {
        public static Bitmap DecodeFile(string pathName)
        {
            return File.Exists(pathName) ? Wrap(SKBitmap.Decode(pathName)) : null;
        }

        public static Bitmap DecodeStream(Stream stream)
        {
            return Wrap(SKBitmap.Decode(stream));
        }

        private static Bitmap Wrap(SKBitmap pixels)
        {
            return pixels == null ? null : new Bitmap(pixels);
        }
    }
}

namespace Android.Graphics.Drawables
{
    public enum ShapeType
    {
        Rectangle = 0,
        Oval = 1
    }

    public class Drawable : Java.Lang.Object
    {
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }
    }

    public class GradientDrawable : Drawable
    {
        public int FillColor { get; private set; }
        public float CornerRadius { get; private set; }
        public int StrokeWidth { get; private set; }
        public int StrokeColor { get; private set; }
        public ShapeType Shape { get; private set; }

        public void SetColor(int argb)
        {
            // The GradientDrawable setters only record their values; nothing is drawn in this
            // stub.
            FillColor = argb;
        }

        public void SetCornerRadius(float radius)
        {
            CornerRadius = radius;
        }

        public void SetStroke(int width, Color color)
        {
            StrokeWidth = width;
            StrokeColor = (int)color;
        }

        public void SetShape(ShapeType shape)
        {
            Shape = shape;
        }
    }

    /// <summary>
    /// Current is the first entry whose state set the drawable's states hold; an empty set matches
    /// every state.
    /// </summary>
    public class StateListDrawable : Drawable
    {
        private readonly List<(int[] States, Drawable Drawable)> entries = new List<(int[] States, Drawable Drawable)>();
        private int[] states = new int[0];

        public Drawable Current => entries.FirstOrDefault(e => e.States.All(states.Contains)).Drawable;

        public void AddState(int[] stateSet, Drawable drawable)
        {
            entries.Add((stateSet, drawable));
        }

        public bool SetState(int[] stateSet)
        {
            states = stateSet;
            // Always true here; Android returns true only when the new state changes the
            // drawable's appearance.
            return true;
        }
    }
}
