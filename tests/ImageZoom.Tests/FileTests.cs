using Android.App;
using CustomControls.AldevanLib;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ImageZoom.Tests
{
    public class FileTests
    {
        [Fact]
        public void TextWrittenToAFileReadsBackWithItsTrailingNewline()
        {
            Java.IO.File file = new Java.IO.File(AldevanFile.GetFolderInExternalStorageFolder("Texts"), "note.txt");

            AldevanFile.WriteTextToFile(file, "first\nsecond");

            Assert.Equal("first\nsecond\n", AldevanFile.GetTextFromFile(file));
        }
    }
}
