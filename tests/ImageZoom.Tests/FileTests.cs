/*
 * Exercises the AldevanFile helpers on the test device: text round trips, temp folders, copying
 * and appending, extensions, loading and releasing bitmaps, resolving file, content and document
 * URIs to paths, display names, picker intents and launching a file. Results are checked through
 * return values, the file system, or the intent that Device.Outside reports as sent. The assembly
 * attribute turns off parallel runs, so tests that drive the static Device do not interleave.
 */
using System.IO;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Provider;

using CustomControls.AldevanLib;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ImageZoom.Tests
{
    public class FileTests
    {
        /// <summary>
        /// Records the request code of the last result delivered to it, so a test can see which
        /// code a picker started with.
        /// </summary>
        private class PickingFragment : Fragment
        {
            public int RequestCode = -1;

            public override void OnActivityResult(int requestCode, Result resultCode, Intent data)
            {
                RequestCode = requestCode;
            }
        }

        /// <summary>
        /// Inserts a one-column row into the given content table and returns its URI, whose last
        /// segment the tests use as the row id.
        /// </summary>
        private static Android.Net.Uri Row(Activity activity, Android.Net.Uri table, string column, string value)
        {
            ContentValues row = new ContentValues();
            row.Put(column, value);
            return activity.ContentResolver.Insert(table, row);
        }

        [Fact]
        public void TextWrittenToAFileReadsBackWithItsTrailingNewline()
        {
            Java.IO.File file = new Java.IO.File(AldevanFile.GetFolderInExternalStorageFolder("Texts"), "note.txt");

            AldevanFile.WriteTextToFile(file, "first\nsecond");

            // The text is written without a trailing newline and read back with one after the last
            // line; the append test below shows the same.
            Assert.Equal("first\nsecond\n", AldevanFile.GetTextFromFile(file));
        }

        [Fact]
        public void FilesInTempFoldersAreMadeCopiedStreamedAndDeletedAndRecreatingEmptiesTheFolder()
        {
            Activity activity = Device.Launch(Phone.App);
            Java.IO.File temp = AldevanFile.GetTempFolder(activity, "Work");
            Java.IO.File file = AldevanFile.GetFileInFolder(new Java.IO.File(temp, "sub"), "a.txt");
            AldevanFile.WriteTextToFile(file, "data");
            Java.IO.File copy = new Java.IO.File(temp, "b.txt");

            AldevanFile.CopyFile(file, copy);
            using (Stream stream = AldevanFile.GetFileStream(copy, FileMode.Append, FileAccess.Write))
                stream.WriteByte((byte)'!');

            // The copy holds "data!" once the byte is appended, so the newline is added when
            // reading.
            Assert.Equal("data!\n", AldevanFile.GetTextFromFile(copy));
            // The extension starts at the last dot, and a name with no dot gives an empty string.
            Assert.Equal((".png", ""), (AldevanFile.GetFileExtension("a.b.png"), AldevanFile.GetFileExtension("README")));
            AldevanFile.DeleteFileInFolder(temp, "b.txt");
            Assert.False(copy.Exists());
            Assert.Empty(AldevanFile.RecreateTempFolder(activity, "Work").ListFiles());
        }

        [Fact]
        public void BitmapsComeFromAFileOrAnIntentsContentUriAndAreReleased()
        {
            Activity activity = Device.Launch(Phone.App);
            string path = Phone.Picture(12, 8);
            Android.Net.Uri row = Row(activity, MediaStore.Images.Media.ExternalContentUri, "_data", path);

            Bitmap fromFile = AldevanFile.GetBitmapFromFile(new Java.IO.File(path));
            Bitmap fromIntent = AldevanFile.GetBitmapFromIntent(activity, new Intent(Intent.ActionView, row));

            Assert.Equal((12, 8), (fromFile.Width, fromFile.Height));
            Assert.Equal((12, 8), (fromIntent.Width, fromIntent.Height));
            // ReleaseBitmapMemory takes a ref, so a separate variable is passed: it comes back
            // null while fromFile still points at the recycled bitmap.
            Bitmap released = fromFile;
            AldevanFile.ReleaseBitmapMemory(ref released);
            Assert.Null(released);
            Assert.True(fromFile.IsRecycled);
        }

        [Fact]
        public void FileContentAndDocumentUrisGiveTheirFilesPath()
        {
            Activity activity = Device.Launch(Phone.App);
            string path = Phone.Picture(4, 4);
            // Ids of the same picture's rows in MediaStore and in the public downloads table, used
            // to build the document URIs below.
            string media = Row(activity, MediaStore.Images.Media.ExternalContentUri, "_data", path).PathSegments.Last();
            string download = Row(activity, Android.Net.Uri.Parse("content://downloads/public_downloads"), "_data", path).PathSegments.Last();

            Assert.Equal(path, AldevanFile.GetFilePathFromURI(activity, Phone.FileUri(path)));
            Assert.Equal(path, AldevanFile.GetFilePathFromURI(activity, Android.Net.Uri.Parse("content://media/external/images/media/" + media)));
            // Document ids are percent-encoded type:id pairs, so image%3A plus the row id names
            // the MediaStore row.
            Assert.Equal(path, AldevanFile.GetFilePathFromURI(activity, Android.Net.Uri.Parse("content://com.android.providers.media.documents/document/image%3A" + media)));
            Assert.Equal(path, AldevanFile.GetFilePathFromURI(activity, Android.Net.Uri.Parse("content://com.android.providers.downloads.documents/document/" + download)));
            // The primary volume maps to the device root, so primary:Pictures/a.png becomes
            // Device.Root plus /Pictures/a.png.
            Assert.Equal(Device.Root + "/Pictures/a.png", AldevanFile.GetFilePathFromURI(activity, Android.Net.Uri.Parse("content://com.android.externalstorage.documents/document/primary%3APictures%2Fa.png")));
            Assert.Equal(path, AldevanFile.GetFilePathFromURI(activity, Android.Net.Uri.Parse("content://com.android.providers.downloads.documents/document/raw%3A" + System.Uri.EscapeDataString(path))));
            // Download ids prefixed msf: and media ids prefixed document: give null, even though
            // rows with those numbers exist.
            Assert.Null(AldevanFile.GetFilePathFromURI(activity, Android.Net.Uri.Parse("content://com.android.providers.downloads.documents/document/msf%3A" + download)));
            Assert.Null(AldevanFile.GetFilePathFromURI(activity, Android.Net.Uri.Parse("content://com.android.providers.media.documents/document/document%3A" + media)));
        }

        [Fact]
        public void FilenamesComeFromAContentRowsDisplayNameOrAFileUri()
        {
            Activity activity = Device.Launch(Phone.App);
            Android.Net.Uri row = Row(activity, Android.Net.Uri.Parse("content://files/external"), "_display_name", "holiday.png");

            Assert.Equal("holiday.png", AldevanFile.GetFilenameFromIntent(activity, new Intent(Intent.ActionView, row)));
            Assert.Equal("beach.jpg", AldevanFile.GetFilenameFromIntent(activity, new Intent(Intent.ActionView, Phone.FileUri("/sdcard/beach.jpg"))));
        }

        [Fact]
        public void PickersFromAFragmentStartGetContentWithTheirTypesAndRequestCodes()
        {
            Device.Launch(Phone.App);
            // Each entry gives a picker, the MIME type its GET_CONTENT intent should carry and the
            // request code it should use; PickFileFromDevice joins text and csv as text/csv.
            var pickers = new (System.Action<Fragment> Pick, string Type, int RequestCode)[]
            {
                (AldevanFile.PickPDFFileFromDevice, "application/pdf", 5),
                (fragment => AldevanFile.PickFileFromDevice(fragment, "text", "csv"), "text/csv", 4),
                (AldevanFile.PickTextFileFromDevice, "text/*", 2),
                (AldevanFile.PickImageFromDevice, "image/*", 3)
            };

            foreach (var picker in pickers)
            {
                PickingFragment fragment = new PickingFragment();
                picker.Pick(fragment);
                Assert.Equal((Intent.ActionGetContent, picker.Type), (Device.Outside.Action, Device.Outside.Type));
                // Answering delivers OnActivityResult to the fragment that started the request,
                // which records its code; null data is enough because only the code is checked.
                Device.Answer(Result.Ok, null);
                Assert.Equal(picker.RequestCode, fragment.RequestCode);
            }
        }

        [Fact]
        public void LaunchFileStartsAViewIntentForTheFilesUri()
        {
            Activity activity = Device.Launch(Phone.App);

            AldevanFile.LaunchFile(activity, "/sdcard/report.pdf");

            Assert.Equal((Intent.ActionView, "file:///sdcard/report.pdf"), (Device.Outside.Action, Device.Outside.Data.ToString()));
            // The VIEW intent is one that Device.Outside records, so the launching activity stays
            // on top.
            Assert.Same(activity, Device.Top);
        }
    }
}
