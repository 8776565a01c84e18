// A stand-in for the Android platform's small namespaces (Android, Android.OS, Android.Util,
// Android.Runtime, Android.Text, Android.Animation, Android.Database), not Android.
using Android.App;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }

    public static class Resource
    {
        public static class Attribute
        {
            public const int StatePressed = 16842919;
        }
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        internal readonly System.Collections.Generic.Dictionary<string, string> Values = new System.Collections.Generic.Dictionary<string, string>();
    }

    public enum BuildVersionCodes
    {
        Kitkat = 19
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Fixed at Kitkat in this stub, unlike Android, where SdkInt is the running device's
            /// API level.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Kitkat;
        }
    }

    public static class Environment
    {
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Device.Root);
    }
}

namespace Android.Util
{
    public interface IAttributeSet
    {
    }

    public class Size : Java.Lang.Object
    {
        public Size(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }
    }

    public static class Log
    {
        public static int Info(string tag, string message)
        {
            // Writes to the console here; Android's Log.Info writes to logcat and returns the
            // number of bytes written.
            System.Console.WriteLine(tag + ": " + message);
            return 0;
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>
        /// The app is one assembly, so its ids need no update.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.Text
{
    public enum InputTypes
    {
        ClassNumber = 2
    }
}

namespace Android.Animation
{
    public class ValueAnimator : Java.Lang.Object
    {
        public interface IAnimatorUpdateListener
        {
            void OnAnimationUpdate(ValueAnimator animation);
        }
    }
}

namespace Android.Database
{
    public interface ICursor
    {
        bool MoveToFirst();
        int GetColumnIndex(string columnName);
        int GetColumnIndexOrThrow(string columnName);
        string GetString(int columnIndex);
        void Close();
    }
}
