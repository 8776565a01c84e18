// A stand-in for the Android platform's Java.Lang, Java.IO and Java.Nio bindings, not Android:
// files work on the real disk through System.IO.
using System.IO;
using System.Linq;

namespace Java.Lang
{
    public class Object : System.IDisposable
    {
        /// <summary>
        /// Does nothing here; in Android, Dispose releases the object's handle on its Java peer.
        /// </summary>
        public void Dispose()
        {
        }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        private readonly string path;

        public File(string path)
        {
            this.path = path;
        }

        public File(string parent, string child) : this(Path.Combine(parent, child))
        {
        }

        public File(File parent, string child) : this(parent.path, child)
        {
        }

        public string AbsolutePath => Path.GetFullPath(path);
        public string Name => Path.GetFileName(path);
        public bool IsDirectory => Directory.Exists(path);

        public bool Exists()
        {
            return System.IO.File.Exists(path) || IsDirectory;
        }

        public bool Mkdirs()
        {
            if (Exists())
                return false;
            Directory.CreateDirectory(path);
            return true;
        }

        public bool CreateNewFile()
        {
            if (Exists())
                return false;
            System.IO.File.Create(path).Dispose();
            return true;
        }

        /// <summary>
        /// As Java's: a folder that still holds anything is not deleted.
        /// </summary>
        public bool Delete()
        {
            if (IsDirectory)
            {
                if (Directory.EnumerateFileSystemEntries(path).Any())
                    return false;
                Directory.Delete(path);
                return true;
            }
            if (!System.IO.File.Exists(path))
                return false;
            System.IO.File.Delete(path);
            return true;
        }

        public File[] ListFiles()
        {
            // Throws when the path is not a folder, where Java's listFiles returns null.
            return Directory.EnumerateFileSystemEntries(path).Select(p => new File(p)).ToArray();
        }

        public override string ToString()
        {
            return path;
        }
    }

    public class FileWriter : Java.Lang.Object
    {
        private readonly StreamWriter writer;

        public FileWriter(File file)
        {
            writer = new StreamWriter(file.AbsolutePath);
        }

        public void Write(string text)
        {
            writer.Write(text);
        }

        public void Close()
        {
            writer.Dispose();
        }
    }

    public class Reader : Java.Lang.Object
    {
        internal TextReader Text;

        public void Close()
        {
            Text.Dispose();
        }
    }

    public class FileReader : Reader
    {
        public FileReader(File file)
        {
            Text = new StreamReader(file.AbsolutePath);
        }
    }

    public class BufferedReader : Reader
    {
        public BufferedReader(Reader reader)
        {
            Text = reader.Text;
        }

        public string ReadLine()
        {
            return Text.ReadLine();
        }
    }

    public class FileInputStream : Java.Lang.Object
    {
        public FileInputStream(File file)
        {
            Channel = new Java.Nio.Channels.FileChannel(new FileStream(file.AbsolutePath, FileMode.Open, FileAccess.Read));
        }

        public Java.Nio.Channels.FileChannel Channel { get; }
    }

    public class FileOutputStream : Java.Lang.Object
    {
        public FileOutputStream(File file)
        {
            Channel = new Java.Nio.Channels.FileChannel(new FileStream(file.AbsolutePath, FileMode.Create, FileAccess.Write));
        }

        public Java.Nio.Channels.FileChannel Channel { get; }
    }
}

namespace Java.Nio
{
    public class ByteBuffer : Java.Lang.Object
    {
    }
}

namespace Java.Nio.Channels
{
    public class FileChannel : Java.Lang.Object
    {
        private readonly Stream stream;

        internal FileChannel(Stream stream)
        {
            this.stream = stream;
        }

        public long Size()
        {
            return stream.Length;
        }

        public long TransferTo(long position, long count, FileChannel target)
        {
            // Reads exactly count bytes and moves this stream's position, so a range past the end
            // throws; Java transfers up to count bytes and leaves the channel's position
            // unchanged.
            byte[] bytes = new byte[count];
            stream.Position = position;
            stream.ReadExactly(bytes);
            target.stream.Write(bytes);
            return count;
        }

        public void Close()
        {
            stream.Dispose();
        }
    }
}
