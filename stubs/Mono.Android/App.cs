// A stand-in for the Android platform's Android.App, not Android. Device, at the end, is no
// Android API: it plays the phone's part (the activity stack, the screen, outside apps).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string[] DataMimeTypes { get; set; }

        /// <summary>
        /// Its action, and its MIME type where the filter names some ("image/*" takes "image/png").
        /// </summary>
        internal bool Takes(Intent intent)
        {
            // Categories are ignored here; Android also requires every category of the intent in
            // the filter, and DEFAULT for an implicit start.
            return Actions.Contains(intent.Action) && (DataMimeTypes == null ? intent.Type == null :
                intent.Type != null && DataMimeTypes.Any(m => m == intent.Type || m.EndsWith("/*") && intent.Type.StartsWith(m.TrimEnd('*'))));
        }
    }

    public class Activity : Context
    {
        private Result result = Result.Canceled;
        private Intent resultData;

        public Activity()
        {
            Window.DecorView = new FrameLayout(this);
        }

        public Intent Intent { get; set; }
        public Window Window { get; } = new Window();
        public FragmentManager FragmentManager { get; } = new FragmentManager();
        internal Action<Result, Intent> ReplyTo { get; set; }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public bool RequestWindowFeature(WindowFeatures featureId)
        {
            // Always true here, with the feature ignored; Android reports whether the feature is
            // enabled and throws once content has been added.
            return true;
        }

        public void SetContentView(int layoutResID)
        {
            new LayoutInflater(this).Inflate(layoutResID, (ViewGroup)Window.DecorView, true);
        }

        public View FindViewById(int id)
        {
            return Window.DecorView.FindViewById(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Device.Start(intent, (resultCode, data) => OnActivityResult(requestCode, resultCode, data));
        }

        public void SetResult(Result resultCode, Intent data)
        {
            result = resultCode;
            resultData = data;
        }

        public void Finish()
        {
            Device.Finish(this);
        }

        internal void Create()
        {
            OnCreate(null);
        }

        internal void Destroy()
        {
            OnDestroy();
            // The result reaches the caller at once, during Finish; Android delivers
            // onActivityResult later, when the caller comes back to the foreground.
            ReplyTo?.Invoke(result, resultData);
        }
    }

    public class Fragment : Java.Lang.Object
    {
        public Activity Activity { get; internal set; }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }

        public virtual void OnViewCreated(View view, Bundle savedInstanceState)
        {
        }

        public virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Device.Start(intent, (resultCode, data) => OnActivityResult(requestCode, resultCode, data));
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        private readonly Dictionary<int, Fragment> fragments = new Dictionary<int, Fragment>();

        public Fragment FindFragmentById(int id)
        {
            return fragments.TryGetValue(id, out Fragment fragment) ? fragment : null;
        }

        internal void Add(int id, Fragment fragment)
        {
            fragments[id] = fragment;
        }
    }

    public class Dialog : Java.Lang.Object
    {
        public Window Window { get; } = new Window();
        public bool IsShowing { get; private set; }

        public void Show()
        {
            // Nothing is drawn here: showing only records the dialog in Device.Dialog, and Dismiss
            // clears IsShowing but leaves it recorded.
            IsShowing = true;
            Device.Dialog = this;
        }

        public void Dismiss()
        {
            IsShowing = false;
        }
    }

    public class AlertDialog : Dialog
    {
        public class Builder : Java.Lang.Object
        {
            private View view;

            public Builder(Context context)
            {
            }

            public Builder SetView(View view)
            {
                this.view = view;
                return this;
            }

            public AlertDialog Create()
            {
                AlertDialog dialog = new AlertDialog();
                dialog.Window.DecorView = view;
                return dialog;
            }
        }
    }

    /// <summary>
    /// The phone: it starts the app's activities, keeps what no activity of the app takes (the
    /// system picker, another app's viewer) in Outside, and runs a frame (layout, global layout,
    /// layout again) after every start, tap and touch.
    /// </summary>
    public static class Device
    {
        private static readonly List<Activity> Stack = new List<Activity>();
        private static Action<Result, Intent> waiting;
        private static Assembly App;

        public static int Width { get; set; } = 1080;
        public static int Height { get; set; } = 1920;
        public static string Root { get; set; } = Directory.CreateTempSubdirectory("device-").FullName;
        public static Activity Top => Stack.LastOrDefault();
        public static Intent Outside { get; private set; }
        public static Dialog Dialog { get; internal set; }

        /// <summary>
        /// Starts the app afresh on its MainLauncher activity.
        /// </summary>
        public static Activity Launch(Assembly app)
        {
            App = app;
            Stack.Clear();
            Outside = null;
            waiting = null;
            Dialog = null;
            Start(new Intent(null, app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)));
            return Top;
        }

        /// <summary>
        /// Starts an intent as another app would, for no result.
        /// </summary>
        public static void Start(Intent intent)
        {
            Start(intent, null);
        }

        internal static void Start(Intent intent, Action<Result, Intent> replyTo)
        {
            Type type = intent.Component ?? App.GetTypes().FirstOrDefault(t => t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Takes(intent)));
            if (type == null)
            {
                // Android hands an intent that no app activity takes to another app, or throws
                // ActivityNotFoundException when none can; this stub keeps it in Outside, with its
                // reply callback, for Device.Answer.
                Outside = intent;
                waiting = replyTo;
                return;
            }
            Activity activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            activity.ReplyTo = replyTo;
            Stack.Add(activity);
            activity.Create();
            Frame();
        }

        /// <summary>
        /// The outside app's answer to the intent that waits for one.
        /// </summary>
        public static void Answer(Result result, Intent data)
        {
            Action<Result, Intent> replyTo = waiting ?? throw new InvalidOperationException("nothing waits for an answer");
            waiting = null;
            replyTo(result, data);
            Frame();
        }

        public static void Tap(View view)
        {
            view.PerformClick();
            Frame();
        }

        public static bool Touch(View view, MotionEvent e)
        {
            bool taken = view.DispatchTouchEvent(e);
            Frame();
            return taken;
        }

        internal static void Finish(Activity activity)
        {
            Stack.Remove(activity);
            activity.Destroy();
        }

        private static void Frame()
        {
            if (Top == null)
                return;
            Top.Window.DecorView.Layout(Width, Height);
            Top.Observer.DispatchOnGlobalLayout();
            Top.Window.DecorView.Layout(Width, Height);
        }
    }
}
