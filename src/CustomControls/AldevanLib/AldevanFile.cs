using System;
using System.Text;
using System.Linq;
using System.IO;

using Java.IO;
using Java.Nio;
using Java.Nio.Channels;

using Android;
using Android.App;

using Android.Graphics;
using Android.Graphics.Drawables;

using Android.OS;
using Android.Runtime;

using Android.Database;
using Android.Net;
using Android.Provider;

using Android.Views;

using Android.Content;



namespace CustomControls.AldevanLib
{
	public static class AldevanFile
	{
		/// <summary>
		/// Folder name reused by other parts of the library.
		/// </summary>
		public const string DalvaLixFolderName = "VelnoTor";
		public const int APP_SPECIFIC_REQUEST_CODE = 200;

		public static string[] PermissionsStorage = {
			Manifest.Permission.WriteExternalStorage,
			Manifest.Permission.ReadExternalStorage
		};

		/// <summary>
		/// Request codes passed to StartActivityForResult; callers compare the result code against
		/// them.
		/// </summary>
		public const int PICK_PDF = 5;
		public const int PICK_FILE = 4;
		public const int PICK_PHOTO = 3;
		public const int PICK_TEXT = 2;

		public static void PickPDFFileFromDevice(Android.App.Fragment frag)
		{
			Intent intent = new Intent(Intent.ActionGetContent);
			intent.SetType("application/pdf");
			frag.StartActivityForResult(intent, PICK_PDF);
		}
		public static void PickFileFromDevice(Android.App.Fragment frag, string type, string ext)
		{
			Intent intent = new Intent(Intent.ActionGetContent);
			intent.SetType(type+"/"+ext);
			frag.StartActivityForResult(intent, PICK_FILE);
		}
		public static void PickImageFromDevice(Android.App.Fragment frag)
		{
			Intent intent = new Intent(Intent.ActionGetContent);
			intent.SetType("image/*");
			frag.StartActivityForResult(intent, PICK_PHOTO);
		}
		public static void PickImageFromDevice(Android.App.Activity act)
		{
			Intent intent = new Intent(Intent.ActionGetContent);
			intent.SetType("image/*");
			act.StartActivityForResult(intent, PICK_PHOTO);
		}
		public static void PickTextFileFromDevice(Android.App.Fragment frag)
		{
			Intent intent = new Intent(Intent.ActionGetContent);
			intent.SetType("text/*");
			frag.StartActivityForResult(intent, PICK_TEXT);
		}

		public static void WriteTextToFile(Java.IO.File file, string text)
		{
			FileWriter writer = new FileWriter(file);
			writer.Write(text);
			writer.Close();
			writer.Dispose();
		}
		public static string GetTextFromFile(Java.IO.File file)
		{
			string result = "";
			string line = "";
			FileReader fileReader = new FileReader(file);
			BufferedReader bufferedReader = new BufferedReader(fileReader);
			line = bufferedReader.ReadLine();
			while (line != null)
			{
				// Every line, including the last one, gets "\n" added, so the result always ends
				// with a newline unless the file is empty.
				result += line+"\n";
				line = bufferedReader.ReadLine();
			}
			bufferedReader.Close();
			bufferedReader.Dispose();
			fileReader.Close();
			fileReader.Dispose();
			return result;
		}

		public static Java.IO.File GetAppFolder(Activity activity)
		{
			// Passing null returns the app's own root folder on external storage. It can be null
			// when that storage is not available.
			return activity.GetExternalFilesDir (null);
		}
		public static Java.IO.File GetTempFolder(Activity activity, string tempFolderName)
		{
			Java.IO.File appRootFolder = GetAppFolder (activity);

			Java.IO.File tempFolder = new Java.IO.File (appRootFolder.AbsolutePath, tempFolderName);
			if (tempFolder.Exists ())
				return tempFolder;
			tempFolder.Mkdirs ();
			return tempFolder;
		}
		public static void LaunchFile(Activity activity, string path)
		{
			var uri = Android.Net.Uri.FromFile(new Java.IO.File(path));
			var intent = new Intent (Intent.ActionView, uri);
			activity.StartActivity (intent);
		}
		/// <summary>
		/// Deletes the folder with everything in it, then creates it again empty.
		/// </summary>
		public static Java.IO.File RecreateTempFolder(Activity activity, string tempFolderName)
		{
			Java.IO.File appRootFolder = GetAppFolder (activity);

			Java.IO.File tempFolder = new Java.IO.File (appRootFolder.AbsolutePath, tempFolderName);
			if (tempFolder.Exists ())
			{
				AldevanFile.DeleteFileAndFolder (tempFolder);
				tempFolder.Mkdirs ();
				return tempFolder;
			}
			tempFolder.Mkdirs ();
			return tempFolder;
		}


		/// <summary>
		/// Takes the bitmap by ref so the caller's own variable is set to null after Recycle.
		/// </summary>
		public static void ReleaseBitmapMemory(ref Bitmap bitmap)
		{
			if (bitmap != null)
			{
				bitmap.Recycle();
				bitmap = null;
			}
		}
		public static Bitmap GetBitmapFromFile(string filePath)
		{
			return BitmapFactory.DecodeFile(filePath);
		}
		public static Bitmap GetBitmapFromFile(Java.IO.File file)
		{
			return BitmapFactory.DecodeFile(file.AbsolutePath);
		}

		public static Bitmap GetBitmapFromIntent(Activity activity, Intent data)
		{
			System.IO.Stream imageStream = activity.ContentResolver.OpenInputStream(data.Data);

			Bitmap bitmap = BitmapFactory.DecodeStream (imageStream);
			imageStream.Dispose ();
			return bitmap;
		}

		/// <summary>
		/// Deletes children before their parent, because File.Delete does not remove a directory
		/// that still has contents.
		/// </summary>
		public static void DeleteFileAndFolder(Java.IO.File fileOrDirectory)
		{
			if (fileOrDirectory.IsDirectory) {
				foreach (var child in fileOrDirectory.ListFiles()) {
					DeleteFileAndFolder(child);
				}
			}

			fileOrDirectory.Delete ();
		}
		/// <summary>
		/// Returns the display name for content and file URIs, or null for any other scheme or when
		/// the provider has no row.
		/// </summary>
		public static string GetFilenameFromIntent(Activity activity, Intent data )
		{
			Android.Net.Uri uri = data.Data;
			string s = uri.ToString ();
			Java.IO.File originalFile = new Java.IO.File (s);

			string displayName = null;
			if (s.StartsWith ("content://"))
			{
				ICursor cursor = null;
				try
				{
					cursor = activity.ContentResolver.Query (uri, null, null, null, null);
					if (cursor != null && cursor.MoveToFirst ())
					{
						displayName = cursor.GetString (cursor.GetColumnIndex ("_display_name"));
					}
				}
				finally
				{
					if (cursor != null)
						cursor.Close ();
				}
			} else if (s.StartsWith ("file://"))
			{
				displayName = originalFile.Name;
			}
			return displayName;
		}

		public static Java.IO.File GetFileFromIntent(Activity activity, Intent data)
		{
			Android.Net.Uri uri = data.Data;
			// GetFilePathFromURI can return null, for example for a secondary storage volume or
			// when there is no _data column, and then there is no file either.
			string path = GetFilePathFromURI(activity, uri);
			return (path != null) ? new Java.IO.File (path) : null;
		}

		public static Java.IO.File GetExternalStorageFolder()
		{
			return Android.OS.Environment.ExternalStorageDirectory;
		}
		public static Java.IO.File GetFolderInExternalStorageFolder(string foldername)
		{
			Java.IO.File extFolder = GetExternalStorageFolder ();
			Java.IO.File specificFolder = new Java.IO.File (extFolder, foldername);
			if (specificFolder.Exists ())
			{
				return specificFolder;
			}
			specificFolder.Mkdirs ();

			return specificFolder;
		}

		/// <summary>
		/// Returns the file, creating both the folder and an empty file if they are missing.
		/// </summary>
		public static Java.IO.File GetFileInFolder(Java.IO.File folder, string filename)
		{
			if (folder.Exists ())
			{
				Java.IO.File file = new Java.IO.File (folder, filename);
				if (file.Exists ())
				{
					return file;
				}
				file.CreateNewFile ();
				return file;
			}
			folder.Mkdirs ();
			Java.IO.File f = new Java.IO.File (folder, filename);
			f.CreateNewFile ();
			return f;
		}
		public static void DeleteFileInFolder(Java.IO.File folder, string filename)
		{
			if (folder.Exists ())
			{
				Java.IO.File file = new Java.IO.File (folder, filename);
				if (file.Exists ())
					file.Delete ();
			}
		}
		public static System.IO.Stream GetFileStream(Java.IO.File file, System.IO.FileMode mode, System.IO.FileAccess access)
		{
			return new System.IO.FileStream (file.AbsolutePath, mode, access);
		}

		public static string GetFileExtension(string fileName)
		{
			// Returns the text from the last dot onwards, dot included, for example "a.b.png"
			// gives ".png". A name with no dot gives "".
			int dot = fileName.LastIndexOf ('.');
			return (dot < 0) ? "" : fileName.Substring (dot);
		}

		public static void CopyFile(Java.IO.File source, Java.IO.File destination)
		{
			FileChannel sourceChannel = new FileInputStream (source).Channel;
			FileChannel destChannel = null;
			try
			{
				destChannel = new FileOutputStream (destination).Channel;
				// Copies the whole file in one call; an error during the transfer reaches the
				// caller once both channels are closed.
				sourceChannel.TransferTo (0, sourceChannel.Size (), destChannel);
			}
			finally
			{
				if( sourceChannel != null )
					sourceChannel.Close ();
				if( destChannel != null )
					destChannel.Close ();
			}
		}

		/**
		 * Get a file path from a Uri. This will get the the path for Storage Access
		 * Framework Documents, as well as the _data field for the MediaStore and
		 * other file-based ContentProviders.
		 *
		 * @param context The context.
		 * @param uri The Uri to query.
		 */

		public static string GetFilePathFromURI(Context context, Android.Net.Uri uri)
		{
			// DocumentProvider
			if (Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat 
				&& DocumentsContract.IsDocumentUri(context, uri))
			{
				// ExternalStorageProvider
				if (IsURIExternalStorageDocument(uri))
				{
					// A document id has the form "volume:relativePath"; only the "primary" volume
					// is mapped to a file path.
					string docId = DocumentsContract.GetDocumentId(uri);
					string[] split = docId.Split(':');
					string type = split[0];

					if ("primary".Equals(type.ToLower()))
					{
						return Android.OS.Environment.ExternalStorageDirectory + "/" + split[1];
					}
				}
				// DownloadsProvider
				else if (IsURIDownloadsDocument(uri))
				{
					string id = DocumentsContract.GetDocumentId(uri);
					// The document id is the row number, or on newer Android "raw:" and the file's
					// path; an id of any other form gives no path.
					if (id.StartsWith("raw:"))
						return id.Substring(4);
					long rowId;
					if (!long.TryParse(id, out rowId))
						return null;
					Android.Net.Uri contentUri = ContentUris.WithAppendedId(
						Android.Net.Uri.Parse("content://downloads/public_downloads"), rowId);

					return GetURIDataColumn(context, contentUri, null, null);
				}
				// MediaProvider
				else if (IsURIMediaDocument(uri))
				{
					string docId = DocumentsContract.GetDocumentId(uri);
					string[] split = docId.Split(':');
					string type = split[0];

					Android.Net.Uri contentUri = null;
					if ("image".Equals(type))
					{
						contentUri = MediaStore.Images.Media.ExternalContentUri;
					}
					else if ("video".Equals(type))
					{
						contentUri = MediaStore.Video.Media.ExternalContentUri;
					}
					else if ("audio".Equals(type))
					{
						contentUri = MediaStore.Audio.Media.ExternalContentUri;
					}

					// split[1] is the MediaStore row id. For types other than image, video or
					// audio, contentUri stays null and there is no path.
					string selection = "_id=?";
					string[] selectionArgs = new string[]
					{
						split[1]
					};

					return (contentUri != null) ? GetURIDataColumn(context, contentUri, selection, selectionArgs) : null;
				}
			}
			// MediaStore (and general)
			else if ("content".Equals(uri.Scheme.ToLower()))
			{
				return GetURIDataColumn(context, uri, null, null);
			}
			// File
			else if ("file".Equals(uri.Scheme.ToLower()))
			{
				return uri.Path;
			}

			return null;
		}

		/**
		 * Get the value of the data column for this Uri. This is useful for
		 * MediaStore Uris, and other file-based ContentProviders.
		 *
		 * @param context The context.
		 * @param uri The Uri to query.
		 * @param selection (Optional) Filter used in the query.
		 * @param selectionArgs (Optional) Selection arguments used in the query.
		 * @return The value of the _data column, which is typically a file path.
		 */
		public static string GetURIDataColumn(Context context, Android.Net.Uri uri, string selection, string[] selectionArgs)
		{
			ICursor cursor = null;
			// The _data column holds the file path on disk. Returns null when the query gives no
			// row.
			string column = "_data";
			string[] projection = { column };

			try
			{
				cursor = context.ContentResolver.Query (uri, projection, selection, selectionArgs,null);
				if (cursor != null && cursor.MoveToFirst ())
				{
					int index = cursor.GetColumnIndexOrThrow (column);
					return cursor.GetString (index);
				}
			}
			finally
			{
				if (cursor != null)
					cursor.Close ();
			}
			return null;
		}

		/**
		 * @param uri The Uri to check.
		 * @return Whether the Uri authority is ExternalStorageProvider.
		 */
		public static bool IsURIExternalStorageDocument(Android.Net.Uri uri)
		{
			return "com.android.externalstorage.documents".Equals(uri.Authority);
		}
		/**
		 * @param uri The Uri to check.
		 * @return Whether the Uri authority is DownloadsProvider.
		 */
		public static bool IsURIDownloadsDocument(Android.Net.Uri uri)
		{
			return "com.android.providers.downloads.documents".Equals(uri.Authority);
		}
		/**
		 * @param uri The Uri to check.
		 * @return Whether the Uri authority is MediaProvider.
		 */
		public static bool IsURIMediaDocument(Android.Net.Uri uri)
		{
			return "com.android.providers.media.documents".Equals(uri.Authority);
		}
	}
}
