// Stand-in for the host's utility library: file access (AuthFile, AuthFileStream, LongPathFile) as
// plain System.IO calls, and GraphicsHelper.IconFromBitmap with System.Drawing.
using System.Drawing;
using System.IO;

namespace PELTELOR.ElreVia.Utilities
{
    public static class AuthFile
    {
        public static AuthFileStream Open(string path, FileMode mode, FileAccess access, FileShare share)
        {
            return new AuthFileStream(path, mode, access, share);
        }

        public static bool Exists(string path) => File.Exists(path);
    }

    public class AuthFileStream : FileStream
    {
        public AuthFileStream(string path, FileMode mode, FileAccess access, FileShare share)
            : base(path, mode, access, share)
        {
        }
    }

    public static class LongPathFile
    {
        public static bool Exists(string path) => File.Exists(path);

        // The two flags (always false at the call site) are ignored: a plain delete.
        public static void Delete(string path, bool flag1, bool flag2) => File.Delete(path);
    }

    public static class GraphicsHelper
    {
        public static Icon IconFromBitmap(Bitmap bitmap)
        {
            return Icon.FromHandle(bitmap.GetHicon());
        }
    }
}
