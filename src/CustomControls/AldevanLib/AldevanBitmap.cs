/*
 * Builds a scale-options dialog for an image and writes bitmaps to png or jpeg files.
 * ShowImageScaleDialog assembles its views in code, fills them from an optional ImageScaleOptions,
 * and on Ok hands a new ImageScaleOptions to the caller's handler. Two handlers keep the dialog
 * consistent: the mode radio group enables or disables the nine position boxes, and checking one
 * box clears the others. SaveBitmapToFile picks the compression format from the file extension,
 * which it gets from AldevanFile.GetFileExtension.
 */
using System;

using Android;
using Android.App;

using Android.Graphics;
using Android.Graphics.Drawables;

using Android.OS;
using Android.Runtime;

using Android.Text;

using Android.Views;
using Android.Views.InputMethods;

using Android.Widget;

using Android.Util;


namespace CustomControls.AldevanLib
{
	public static class AldevanBitmap
	{
		public class ImageScaleOptions
		{
			public enum ScaleMode { FitToSize=0, PlaceInCanvas=1 }
			public enum PositionInCanvas
			{
				TopLeft=0,  TopMid, TopRight,
				MidLeft, MidMid, MidRight,
				BotLeft, BotMid, BotRight
			}

			/// <summary>
			/// Null means no mode was chosen. A result built by the Ok button always has a mode
			/// set.
			/// </summary>
			public ScaleMode? Mode = null;
			/// <summary>
			/// Null means no position. In the dialog's result it stays null when no position box is
			/// checked.
			/// </summary>
			public PositionInCanvas? Postion = null;
			public int Width;
			public int Height;
			public  ImageScaleOptions()
			{
				
			}
			/// <summary>
			/// Stores the four values as given, without any checks; the dialog later uses pos as an
			/// index into its nine boxes.
			/// </summary>
			public  ImageScaleOptions(int width, int height, PositionInCanvas? pos, ScaleMode? mode)
			{
				this.Width = width;
				this.Height = height;
				this.Postion = pos;
				this.Mode = mode;
			}


		}

		public static void ShowImageScaleDialog(Activity activity, ImageScaleOptions options, EventHandler<ImageScaleOptions> handler)
		{
			AlertDialog.Builder alert = new AlertDialog.Builder (activity);
			TextView title_TV = new TextView(activity);
			title_TV.Text = "Scale Options";
			title_TV.TextSize = 20;
			Android.Widget.LinearLayout.LayoutParams layoutParams = 
				new Android.Widget.LinearLayout.LayoutParams(Android.Widget.LinearLayout.LayoutParams.WrapContent,Android.Widget.LinearLayout.LayoutParams.WrapContent);
			layoutParams.Gravity = GravityFlags.Center;
			title_TV.LayoutParameters = layoutParams;

			ScrollView sv = new ScrollView (activity);

			Button ok_B = new Button (activity);
			ok_B.Text = "Ok";
			ok_B.LayoutParameters = new Android.Widget.LinearLayout.LayoutParams(Android.Widget.LinearLayout.LayoutParams.WrapContent, Android.Widget.LinearLayout.LayoutParams.WrapContent);
			((Android.Widget.LinearLayout.LayoutParams)ok_B.LayoutParameters).Gravity = GravityFlags.Right;
			LinearLayout container_LL = new LinearLayout (activity);
			container_LL.Orientation = Orientation.Vertical;
			container_LL.SetPadding (10,10,10,10);

			RadioGroup RG = new RadioGroup (activity);
			RadioButton fitToSize_rb = new RadioButton (activity);
			fitToSize_rb.Text = "Fit to size";
			RadioButton placeInCanvas_rb = new RadioButton (activity);
			placeInCanvas_rb.Text = "Place in canvas";
			RG.AddView (fitToSize_rb);
			RG.AddView (placeInCanvas_rb);

			EditText width_ET = new EditText(activity);
			EditText height_ET = new EditText(activity);
			width_ET.Hint = "Width (1000)";
			height_ET.Hint = "Height (600)";
			width_ET.InputType = Android.Text.InputTypes.ClassNumber;
			height_ET.InputType = Android.Text.InputTypes.ClassNumber;

			// grid of positions
			TextView positionInCanvas_TV = new TextView(activity);
			positionInCanvas_TV.Text = "Position in Canvas";
			LinearLayout grid_LL = new LinearLayout(activity);
			grid_LL.Orientation = Orientation.Vertical;
			grid_LL.LayoutParameters = 
				AldevanLayout.LinearLayoutParams(AldevanLayout.WrapContent, AldevanLayout.WrapContent, 0, GravityFlags.Center);

			LinearLayout LL1 = new LinearLayout(activity);
			LinearLayout LL2 = new LinearLayout(activity);
			LinearLayout LL3 = new LinearLayout(activity);
			CheckBox cb1 = new CheckBox (activity);
			CheckBox cb2 = new CheckBox (activity);
			CheckBox cb3 = new CheckBox (activity);
			CheckBox cb4 = new CheckBox (activity);
			CheckBox cb5 = new CheckBox (activity);
			CheckBox cb6 = new CheckBox (activity);
			CheckBox cb7 = new CheckBox (activity);
			CheckBox cb8 = new CheckBox (activity);
			CheckBox cb9 = new CheckBox (activity);
			LL1.AddView (cb1);
			LL1.AddView (cb2);
			LL1.AddView (cb3);
			LL2.AddView (cb4);
			LL2.AddView (cb5);
			LL2.AddView (cb6);
			LL3.AddView (cb7);
			LL3.AddView (cb8);
			LL3.AddView (cb9);
			CheckBox[] positionCBs = new CheckBox[]{ cb1, cb2, cb3, cb4, cb5, cb6, cb7, cb8, cb9 };
			// Checking a box first clears every box and then re-checks the sender, so the grid
			// behaves as a single choice. An unchecking event does nothing.
			Action<object, CompoundButton.CheckedChangeEventArgs> cb_changed = (sender,args)=>
			{
				if( args.IsChecked )
				{
					foreach( CheckBox cb in positionCBs )
						cb.Checked = false;
					(sender as CheckBox).Checked = true;
				}
			};
			// Each box forwards to cb_changed, which is also called directly when the dialog is
			// prefilled.
			foreach( CheckBox cb in positionCBs )
				cb.CheckedChange += (sender, args) => 
				{
					cb_changed(sender, args);
				};
			grid_LL.AddView (LL1);
			grid_LL.AddView (LL2);
			grid_LL.AddView (LL3);

			container_LL.AddView (title_TV);
			container_LL.AddView (RG);
			container_LL.AddView (width_ET);
			container_LL.AddView (height_ET);
			container_LL.AddView (positionInCanvas_TV);
			container_LL.AddView (grid_LL);
			container_LL.AddView (ok_B);
			sv.AddView (container_LL);
			alert.SetView (sv);

			Android.App.AlertDialog dialog = alert.Create ();
			dialog.Show ();
			// This handler is attached only after the dialog is shown, and before any radio button
			// is checked, so the first Check call already enables or disables the boxes.
			RG.CheckedChange += (s, e) => 
			{
				if( e.CheckedId == placeInCanvas_rb.Id )
					foreach( CheckBox cb in positionCBs )
						cb.Enabled = true;
				else if( e.CheckedId == fitToSize_rb.Id )
					foreach( CheckBox cb in positionCBs )
						cb.Enabled = false;
			};
			// The default is checked after the CheckedChange handler is attached, so the position
			// boxes start disabled as Fit to size asks.
			RG.Check (fitToSize_rb.Id);  // first one selected by default
			if( options != null )
			{
				if( options.Postion != null )
					cb_changed(positionCBs[(int)options.Postion], new CompoundButton.CheckedChangeEventArgs(true));
				// With a default-built options object, both fields show "0" rather than the hints.
				height_ET.Text = options.Height.ToString ();
				width_ET.Text = options.Width.ToString ();
				if( options.Mode != null )
				{
					// Checking placeInCanvas here makes the handler enable the boxes; FitToSize is
					// already checked, and the boxes stay disabled.
					RG.Check( (options.Mode == ImageScaleOptions.ScaleMode.FitToSize)? fitToSize_rb.Id: placeInCanvas_rb.Id );
					if( options.Mode == ImageScaleOptions.ScaleMode.FitToSize )
						foreach( CheckBox cb in positionCBs )
							cb.Enabled = false;
				}
				// Sets the stored position again after the mode has been applied; disabling a box
				// does not clear its checked state.
				if( options.Postion != null )
					positionCBs[(int)options.Postion].Checked = true;
			}

			ok_B.Click += (o, a) => 
			{
				ImageScaleOptions result = new ImageScaleOptions();
				// An empty or too large field is no number, so Ok does nothing and the dialog stays
				// open until both numbers are filled in.
				if( !int.TryParse (width_ET.Text, out result.Width) || !int.TryParse (height_ET.Text, out result.Height) )
					return;
				result.Mode = (fitToSize_rb.Checked)? ImageScaleOptions.ScaleMode.FitToSize : ImageScaleOptions.ScaleMode.PlaceInCanvas;
				// The first checked box wins, and its index becomes the enum value; index 4 gives
				// MidMid. A box checked while disabled under Fit to size is still reported as the
				// position.
				for( int i = 0; i < positionCBs.Length; ++i )
					if( positionCBs[i].Checked )
					{
						result.Postion = (ImageScaleOptions.PositionInCanvas) i;
						break;
					}
				dialog.Dismiss ();
				// The handler gets the dialog as the sender. It is not called if Ok was rejected
				// or the dialog was closed some other way.
				if (handler != null)
					handler (dialog, result);
			};
		}

		/// <summary>
		/// Writes the bitmap at quality 100, in the format given by the file extension in any case.
		/// Returns false when the extension is neither png nor jpg/jpeg, or when an exception was
		/// thrown and logged.
		/// </summary>
		public static bool SaveBitmapToFile (Java.IO.File file, Bitmap bitmap)
		{
			System.IO.Stream stream = null;
			try
			{
				// Lower-casing lets ".PNG" or ".JPG" match the checks below.
				string ext = AldevanFile.GetFileExtension (file.AbsolutePath).ToLower ();
				// The delete must come first, because FileMode.CreateNew throws an IOException
				// when the file already exists.
				if (file.Exists ())
					file.Delete ();
				
				stream = new System.IO.FileStream (file.AbsolutePath, System.IO.FileMode.CreateNew);

				if( ext == ".png" )
					bitmap.Compress (Bitmap.CompressFormat.Png, 100, stream);
				else if( ext == ".jpg" || ext == ".jpeg" )
					bitmap.Compress (Bitmap.CompressFormat.Jpeg, 100, stream);
				else
					return false;

				return true;
			}
			catch(Exception ex)
			{
				Android.Util.Log.Info ("AldevanBitmap", ex.Message);
			} 
			finally
			{
				// The finally block also runs on both return paths inside the try, so the stream
				// is closed even when the method returns false for an unsupported extension.
				try
				{
					if (stream != null)
					{
						stream.Close ();
						stream.Dispose ();
					}
				}
				catch(System.IO.IOException ex)
				{
					Android.Util.Log.Info ("AldevanBitmap", ex.Message);
				}
			}

			// Reached only after an exception was caught and logged.
			return false;
		}
	}
}
