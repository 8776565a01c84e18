/*
 * Drives the app from the console as a phone user would. Main launches, through Device, the
 * assembly that holds MainActivity and prints the screen. It then reads standard input one line at
 * a time, echoes the line, turns it into a Device call through Act and prints the screen again.
 * Act, Drag and Pinch build the taps, activity results, intents and motion events. Find and Print
 * map between view ids and the field names of Resource.Id by reflection. Every step reads
 * Device.Top, so none of it works until Launch has put an activity on the stack.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

using CustomControls.AldevanFragments;
using ImageZoom;
using VelnoTor;

namespace Example
{
    /// <summary>
    /// Does what the phone would do: launches the app on the stand-in device, then reads one user
    /// action a line and prints the top screen after each.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // Launch also empties the activity stack and forgets any outside intent, pending
            // answer and dialog, so each run starts from the launcher activity alone.
            Device.Launch(typeof(MainActivity).Assembly);
            Print();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                    continue;
                Console.WriteLine("> " + line);
                // A missing argument ("tap" alone) throws IndexOutOfRangeException, a bad number
                // throws FormatException, and an unknown id or an answer with nothing waiting
                // throws InvalidOperationException; these print a message and skip the screen
                // print, while any other exception ends the program.
                try
                {
                    Act(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
                    Print();
                }
                catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is InvalidOperationException)
                {
                    Console.WriteLine("cannot do that: " + e.Message);
                }
            }
        }

        private static void Act(string[] words)
        {
            switch (words[0])
            {
                case "tap":
                    Device.Tap(Find(words[1]));
                    break;
                case "pick":
                    // Plays the system picker returning a file: the reply goes to the callback
                    // Device kept when an intent that no app activity takes was started for a
                    // result.
                    Device.Answer(Result.Ok, new Intent().SetDataAndType(FileUri(words[1]), "image/*"));
                    break;
                case "drag":
                    Drag(Find(words[1]), float.Parse(words[2]), float.Parse(words[3]));
                    break;
                case "pinch":
                    View view = Find(words[1]);
                    Pinch(view, float.Parse(words[2]), view.Width / 2f, view.Height / 2f);
                    break;
                case "view":
                    // The MIME type comes from the extension, so "cat.png" sends image/png; Device
                    // starts the app activity whose intent filter takes a VIEW of that type, or
                    // keeps the intent as Outside when none does.
                    Device.Start(new Intent(Intent.ActionView).SetDataAndType(FileUri(words[1]), "image/" + Path.GetExtension(words[1]).TrimStart('.')));
                    break;
                default:
                    throw new FormatException("the actions are tap, pick, drag, pinch and view");
            }
        }

        /// <summary>
        /// One finger down on the view's centre, moved by dx, dy, lifted.
        /// </summary>
        public static void Drag(View view, float dx, float dy)
        {
            // Coordinates are the view's own: with dx 30 and dy -10 on a 400x300 view, the finger
            // goes from 200,150 to 230,140 in a single move.
            PointF start = new PointF(view.Width / 2f, view.Height / 2f);
            PointF end = new PointF(start.X + dx, start.Y + dy);
            Device.Touch(view, MotionEvent.Obtain(0, 0, MotionEventActions.Down, start));
            Device.Touch(view, MotionEvent.Obtain(0, 10, MotionEventActions.Move, end));
            Device.Touch(view, MotionEvent.Obtain(0, 20, MotionEventActions.Up, end));
        }

        /// <summary>
        /// Two fingers 200 pixels apart around x, y, spread in ten moves until their distance is
        /// factor times the first, then lifted.
        /// </summary>
        public static void Pinch(View view, float factor, float x, float y)
        {
            // Pointer index 1 shifted into the action's pointer-index bits, which start at bit 8
            // in Android, so PointerDown and PointerUp name the second finger.
            MotionEventActions secondFinger = (MotionEventActions)(1 << 8);
            float half = 100;
            Device.Touch(view, MotionEvent.Obtain(0, 0, MotionEventActions.Down, new PointF(x - half, y)));
            Device.Touch(view, MotionEvent.Obtain(0, 1, MotionEventActions.PointerDown | secondFinger, new PointF(x - half, y), new PointF(x + half, y)));
            for (int step = 1; step <= 10; step++)
            {
                // Each step multiplies the spread by the tenth root of factor: with factor 2, step
                // 5 gives half ≈ 141.4 and step 10 gives 200, so the fingers end 400 apart; factor
                // 0.5 ends them 100 apart.
                half = 100 * (float)Math.Pow(factor, step / 10.0);
                Device.Touch(view, MotionEvent.Obtain(0, 1 + step, MotionEventActions.Move, new PointF(x - half, y), new PointF(x + half, y)));
            }
            Device.Touch(view, MotionEvent.Obtain(0, 12, MotionEventActions.PointerUp | secondFinger, new PointF(x - half, y), new PointF(x + half, y)));
            Device.Touch(view, MotionEvent.Obtain(0, 13, MotionEventActions.Up, new PointF(x - half, y)));
        }

        private static Android.Net.Uri FileUri(string path)
        {
            return Android.Net.Uri.FromFile(new Java.IO.File(path));
        }

        private static View Find(string idName)
        {
            // GetField finds only a public field of Resource.Id with exactly that name; a null
            // result becomes an InvalidOperationException, which Main reports.
            FieldInfo id = typeof(Resource.Id).GetField(idName) ?? throw new InvalidOperationException("no id " + idName);
            // Only views under the top activity's decor view are searched, so a view inside a
            // shown dialog is not found.
            return Device.Top.FindViewById((int)id.GetValue(null)) ?? throw new InvalidOperationException("no " + idName + " on this screen");
        }

        private static void Print()
        {
            Console.WriteLine("== " + Device.Top.GetType().Name);
            Print(Device.Top.Window.DecorView, "");
            // A null fragment, or one of another type, fails the pattern and prints no scale line.
            if (Device.Top.FragmentManager.FindFragmentById(Resource.Id.NIZA_Zoom_NIZF) is AldevanImageZoomFragment zoom)
                Console.WriteLine("ScaleFactor " + zoom.ScaleFactor);
        }

        private static void Print(View view, string indent)
        {
            // Reverse lookup: the first Resource.Id field whose value equals view.Id names the
            // view, and "-" marks a view with no matching field.
            string idName = typeof(Resource.Id).GetFields().FirstOrDefault(f => (int)f.GetValue(null) == view.Id)?.Name ?? "-";
            string line = indent + view.GetType().Name + " " + idName + " " + view.Width + "x" + view.Height + " scroll " + view.ScrollX + "," + view.ScrollY;
            if (view is ImageView image && image.Drawable is BitmapDrawable drawable)
                line += " bitmap " + drawable.Bitmap.Width + "x" + drawable.Bitmap.Height;
            Console.WriteLine(line);
            if (view is ViewGroup group)
                for (int i = 0; i < group.ChildCount; i++)
                    Print(group.GetChildAt(i), indent + "  ");
        }
    }
}
