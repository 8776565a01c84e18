/*
 * Shows one image full screen in a zoom fragment and closes with Result.Ok when the back button is
 * pressed or the fragment raises ViewDone. The image comes from one of two sources. If the
 * starting intent carries INTENT_BITMAP_KEY, the bitmap is read from original.png in a temp
 * workspace folder, so a caller must first write it with
 * SaveOriginalBitmapInLocalStorageAndGetName. Otherwise a view intent for any image type is
 * resolved to a file and decoded. The fragment holds the bitmap and recycles it when the activity
 * is destroyed.
 */
using System;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Graphics;
using Android.Content;


using Java.IO;

using VelnoTor;


namespace CustomControls.AldevanActivity
{
    [Activity(Label = "Image Zoom by Dalvalix LLC")]
	[IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.CategoryDefault }, DataMimeTypes = new[] { "image/*" })]
    public class AldevanImageZoomActivity : Activity
    {
        // Temp subfolder holding the single original.png that both the save and load helpers below
        // use.
        public const string WORKSPACE_FOLDER = "NIZA_WKSP";
        // Only the presence of this extra matters: OnCreate checks it for null and then loads
        // original.png, ignoring the value.
        public const string INTENT_BITMAP_KEY = "AldevanImageZoomActivity_INTENT_BITMAP_KEY";

        private AldevanFragments.AldevanImageZoomFragment Zoom_NIZF;
        private ImageButton Back_IB;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            RequestWindowFeature(WindowFeatures.NoTitle);

            SetContentView(Resource.Layout.aldevan_image_zoom_activity);

            Zoom_NIZF = (AldevanFragments.AldevanImageZoomFragment)FragmentManager.FindFragmentById(Resource.Id.NIZA_Zoom_NIZF);
            Zoom_NIZF.ViewDone += Zoom_NIZF_ViewDone;

            Back_IB = (ImageButton)FindViewById(Resource.Id.NIZA_Back_IB);
            Back_IB.Click += Back_IB_Click;


            if (Intent != null)
            {
                string Key = Intent.GetStringExtra(INTENT_BITMAP_KEY);
                if (Key != null)
                {
                    Bitmap OriginalBitmap = GetOriginalBitmapInLocalStorage(this);
                    if (OriginalBitmap != null)
                    {
                        Zoom_NIZF.SetBitmap(OriginalBitmap);
                    }
                }
				else if (Intent.Action != null)
				{
					if (Intent.Action == Intent.ActionView)
					{
						// If no file can be resolved this is null, and the screen opens empty.
						File file = AldevanLib.AldevanFile.GetFileFromIntent(this, Intent);

						// DecodeFile gives null for a file it cannot decode, which also leaves the
						// screen empty.
						Bitmap mBitmap = (file != null) ? BitmapFactory.DecodeFile(file.AbsolutePath) : null;
						if (mBitmap != null)
						{
							Zoom_NIZF.SetBitmap(mBitmap);
						}
					}
				}
			}

        }

        // Recycles the fragment's bitmap after the base teardown; the null check covers a fragment
        // that was never found.
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (Zoom_NIZF != null)
            {
                Zoom_NIZF.CleanUpBitmap();
            }

        }

        void Back_IB_Click(object sender, EventArgs e)
        {
            // Reuses the finish path, whose handler ignores its arguments, so nulls are passed.
            Zoom_NIZF_ViewDone(null, null);
        }


        // Writes to the same path on every call, replacing any earlier image, and returns that
        // absolute path.
        public static string SaveOriginalBitmapInLocalStorageAndGetName(Activity activity, Bitmap bitmap)
        {
            File Wksp = AldevanLib.AldevanFile.GetTempFolder(activity, WORKSPACE_FOLDER);
            File OriginalImage = new File(Wksp, "original.png");

            AldevanLib.AldevanBitmap.SaveBitmapToFile(OriginalImage, bitmap);

            return OriginalImage.AbsolutePath;
        }

        // Returns null when no image has been saved to the workspace yet.
        public static Bitmap GetOriginalBitmapInLocalStorage(Activity activity)
        {
            File Wksp = AldevanLib.AldevanFile.GetTempFolder(activity, WORKSPACE_FOLDER);
            File OriginalImage = new File(Wksp, "original.png");

            if (OriginalImage.Exists())
            {
                return BitmapFactory.DecodeFile(OriginalImage.AbsolutePath);
            }

            return null;
        }

        private void Zoom_NIZF_ViewDone(object sender, EventArgs e)
        {
            // Pass Back Intent here
            Intent ReturnIntent = new Intent();

            // The returned intent carries no extras, so the caller only learns that the screen
            // closed with Ok.
            SetResult(Result.Ok, ReturnIntent);
            Finish();
        }
    }
}
