// A stand-in for the Android platform's Android.Content, Android.Net and Android.Provider, not
// Android: one content resolver holds the device's content rows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Android.App;
using Android.Database;
using Android.OS;
using Uri = Android.Net.Uri;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        internal readonly Android.Views.ViewTreeObserver Observer = new Android.Views.ViewTreeObserver();

        public ContentResolver ContentResolver => ContentResolver.OfDevice;

        /// <summary>
        /// The app's own folder in the device's external storage, made when it is missing.
        /// </summary>
        public Java.IO.File GetExternalFilesDir(string type)
        {
            // The type argument is ignored, so every type shares one files folder; Android puts a
            // non-null type in a subfolder of it.
            var folder = new Java.IO.File(System.IO.Path.Combine(Device.Root, "Android", "data", GetType().Assembly.GetName().Name, "files"));
            folder.Mkdirs();
            return folder;
        }

        public void StartActivity(Intent intent)
        {
            Device.Start(intent);
        }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryDefault = "android.intent.category.DEFAULT";

        internal readonly Type Component;

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Uri uri) : this(action)
        {
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public string Action { get; }
        public Uri Data { get; private set; }
        public string Type { get; private set; }
        public Bundle Extras { get; private set; }

        public Intent SetType(string type)
        {
            // Data is kept here, while Android's setType clears any data set before.
            Type = type;
            return this;
        }

        public Intent SetDataAndType(Uri data, string type)
        {
            Data = data;
            return SetType(type);
        }

        public Intent PutExtra(string name, string value)
        {
            Extras ??= new Bundle();
            Extras.Values[name] = value;
            return this;
        }

        public string GetStringExtra(string name)
        {
            return Extras != null && Extras.Values.TryGetValue(name, out string value) ? value : null;
        }
    }

    public class ContentValues : Java.Lang.Object
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        internal IEnumerable<string> Keys => values.Keys;

        public void Put(string key, string value)
        {
            values[key] = value;
        }

        public string GetAsString(string key)
        {
            return values.TryGetValue(key, out string value) ? value : null;
        }
    }

    public static class ContentUris
    {
        public static Uri WithAppendedId(Uri contentUri, long id)
        {
            return Uri.Parse(contentUri + "/" + id);
        }
    }

    /// <summary>
    /// Tables of rows by their uri; a row's uri is its table's uri, a slash and its _id.
    /// </summary>
    public class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver OfDevice = new ContentResolver();

        private readonly Dictionary<string, List<ContentValues>> tables = new Dictionary<string, List<ContentValues>>();

        public Uri Insert(Uri url, ContentValues values)
        {
            if (!tables.TryGetValue(url.ToString(), out List<ContentValues> rows))
                tables[url.ToString()] = rows = new List<ContentValues>();
            if (values.GetAsString("_id") == null)
                values.Put("_id", (rows.Select(r => long.Parse(r.GetAsString("_id"))).DefaultIfEmpty().Max() + 1).ToString());
            rows.Add(values);
            return ContentUris.WithAppendedId(url, long.Parse(values.GetAsString("_id")));
        }

        /// <summary>
        /// The selection understood is "_id=?" with the id as its argument.
        /// </summary>
        public ICursor Query(Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            IEnumerable<ContentValues> rows = Rows(uri);
            // Any other selection, and sortOrder, is ignored here, so every row under the uri
            // comes back; Android hands them to the content provider.
            if (selection == "_id=?")
                rows = rows.Where(r => r.GetAsString("_id") == selectionArgs[0]);
            return new Cursor(rows.ToList(), projection);
        }

        public Stream OpenInputStream(Uri uri)
        {
            // A content uri with no row throws InvalidOperationException from First here; Android
            // throws FileNotFoundException when a uri cannot be opened.
            return File.OpenRead(uri.Scheme == "file" ? uri.Path : Rows(uri).First().GetAsString("_data"));
        }

        private IEnumerable<ContentValues> Rows(Uri uri)
        {
            string text = uri.ToString();
            if (tables.TryGetValue(text, out List<ContentValues> rows))
                return rows;
            int slash = text.LastIndexOf('/');
            if (slash > 0 && tables.TryGetValue(text.Substring(0, slash), out rows))
                return rows.Where(r => r.GetAsString("_id") == text.Substring(slash + 1));
            return Enumerable.Empty<ContentValues>();
        }

        private class Cursor : Java.Lang.Object, ICursor
        {
            private readonly List<ContentValues> rows;
            private readonly string[] columns;
            private int position = -1;

            public Cursor(List<ContentValues> rows, string[] projection)
            {
                this.rows = rows;
                columns = projection ?? rows.SelectMany(r => r.Keys).Distinct().ToArray();
            }

            public bool MoveToFirst()
            {
                position = 0;
                return rows.Count > 0;
            }

            public int GetColumnIndex(string columnName)
            {
                return Array.IndexOf(columns, columnName);
            }

            public int GetColumnIndexOrThrow(string columnName)
            {
                int index = GetColumnIndex(columnName);
                if (index < 0)
                    throw new ArgumentException("column '" + columnName + "' does not exist");
                return index;
            }

            public string GetString(int columnIndex)
            {
                return rows[position].GetAsString(columns[columnIndex]);
            }

            public void Close()
            {
            }
        }
    }
}

namespace Android.Net
{
    /// <summary>
    /// scheme:[//authority]path[?query][#fragment]; Path and PathSegments are decoded.
    /// </summary>
    public class Uri : Java.Lang.Object
    {
        private readonly string text;

        private Uri(string text)
        {
            this.text = text;
            int colon = text.IndexOf(':');
            Scheme = colon > 0 ? text.Substring(0, colon) : null;
            string rest = text.Substring(colon + 1).Split('?', '#')[0];
            if (rest.StartsWith("//"))
            {
                int slash = rest.IndexOf('/', 2);
                Authority = slash < 0 ? rest.Substring(2) : rest.Substring(2, slash - 2);
                rest = slash < 0 ? "" : rest.Substring(slash);
            }
            Path = System.Uri.UnescapeDataString(rest);
            PathSegments = rest.Split('/', StringSplitOptions.RemoveEmptyEntries).Select(System.Uri.UnescapeDataString).ToList();
        }

        public string Scheme { get; }
        public string Authority { get; }
        public string Path { get; }
        public IList<string> PathSegments { get; }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public static Uri FromFile(Java.IO.File file)
        {
            // The path goes in unencoded, while Android's fromFile percent-encodes it.
            return new Uri("file://" + file.AbsolutePath);
        }

        public override string ToString()
        {
            return text;
        }
    }
}

namespace Android.Provider
{
    public static class DocumentsContract
    {
        public static bool IsDocumentUri(Android.Content.Context context, Uri uri)
        {
            // Only the path shape counts here; Android also checks that the uri's authority
            // belongs to a documents provider.
            return uri.Scheme == "content" && uri.PathSegments.Count == 2 && uri.PathSegments[0] == "document";
        }

        public static string GetDocumentId(Uri documentUri)
        {
            return documentUri.PathSegments[1];
        }
    }

    public static class MediaStore
    {
        public static class Images
        {
            public static class Media
            {
                public static Uri ExternalContentUri => Uri.Parse("content://media/external/images/media");
            }
        }

        public static class Video
        {
            public static class Media
            {
                public static Uri ExternalContentUri => Uri.Parse("content://media/external/video/media");
            }
        }

        public static class Audio
        {
            public static class Media
            {
                public static Uri ExternalContentUri => Uri.Parse("content://media/external/audio/media");
            }
        }
    }
}
