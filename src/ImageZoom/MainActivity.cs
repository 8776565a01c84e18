/*
 * Main screen: its button opens the image picker, and the picked image is decoded and saved
 * through AldevanImageZoomActivity. That activity is then started with the saved name. The decoded
 * bitmap is recycled when the zoom activity returns or this activity is destroyed.
 */
using Android.App;
using Android.Widget;
using Android.OS;
using Android.Graphics;
using Android.Content;
using CustomControls.AldevanLib;
using VelnoTor;

namespace ImageZoom
{
	[Activity (Label = "Image Zoom", MainLauncher = true)]
	public class MainActivity : Activity
	{
		ImageButton OpenImage_IB;

		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			// Set our view from the "main" layout resource
			SetContentView (Resource.Layout.Main);

			OpenImage_IB = FindViewById<ImageButton> (Resource.Id.ImageZoom_OpenImage_IB);
			OpenImage_IB.Click += OpenImage_IB_Click;
		}

		void OpenImage_IB_Click (object sender, System.EventArgs e)
		{
			AldevanFile.PickImageFromDevice (this);
		}

		/// <summary>
		/// Holds the picked image from decoding until the zoom activity returns.
		/// </summary>
		private Bitmap CurrentBitmap = null;

		protected override void OnDestroy ()
		{
			base.OnDestroy ();
			if( CurrentBitmap != null )
			{
				CurrentBitmap.Recycle ();
				CurrentBitmap = null;
			}
		}

		/// <summary>
		/// The zoom result code 200 has the same value as AldevanFile.APP_SPECIFIC_REQUEST_CODE,
		/// so both must stay routed to this branch.
		/// </summary>
		protected override void OnActivityResult (int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult (requestCode, resultCode, data);
			if( requestCode == AldevanFile.PICK_PHOTO )  // actual photo picked fro device
			{
				if( resultCode == Result.Ok )
				{
					Java.IO.File file = AldevanFile.GetFileFromIntent (this, data);
					CurrentBitmap = BitmapFactory.DecodeFile (file.AbsolutePath);
					// Only the returned name travels in the intent extra, not the bitmap itself.
					string bName = CustomControls.AldevanActivity.AldevanImageZoomActivity.SaveOriginalBitmapInLocalStorageAndGetName (this, CurrentBitmap);
					var intent = new Intent (this, typeof(CustomControls.AldevanActivity.AldevanImageZoomActivity));
					intent.PutExtra (CustomControls.AldevanActivity.AldevanImageZoomActivity.INTENT_BITMAP_KEY, bName);
					StartActivityForResult (intent, IMAGE_ZOOM_RESULT);
				}
			}
			else if( requestCode == IMAGE_ZOOM_RESULT )  
			{
				// The IsRecycled check avoids recycling twice.
				if( CurrentBitmap != null )
					if( !CurrentBitmap.IsRecycled )
					{
						CurrentBitmap.Recycle ();
						CurrentBitmap = null;
					}
			}
		}
		private const int IMAGE_ZOOM_RESULT = 200;
	}
}
