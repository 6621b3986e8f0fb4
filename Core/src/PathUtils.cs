/*
 * Case-insensitive path helpers that assume backslash separators; PageUrl uses them to turn
 * project files into relative page paths.
 */
using System;
using System.IO;

namespace Core
{
    public class PathUtils
    {
        public static bool AreFileNamesEqual(string lhs, string rhs)
        {
            // The true argument ignores case, so "Index.razor" equals "INDEX.RAZOR".
            return String.Compare(lhs, rhs, true) == 0;
        }

        public static bool AreRootsEqual(string lhs, string rhs)
        {
            return AreFileNamesEqual(System.IO.Path.GetPathRoot(lhs), System.IO.Path.GetPathRoot(rhs));
        }

        public static string GetRelativePath(string relativeTo, string path)
        {
            // The added backslash stops "C:\project\x" from matching "C:\proj". The path must also
            // be longer, so the folder itself yields null. Example: "C:\proj" and
            // "C:\proj\Pages\A.razor" give "Pages\A.razor".
            string relativeToNormalized = relativeTo + "\\";
            if ((path.Length <= relativeToNormalized.Length) ||
                !path.StartsWith(relativeToNormalized, System.StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            return path.Substring(relativeToNormalized.Length);
        }

        public static string RemoveExtension(string path)
        {
            // Keeps the directory, e.g. "Shop\Cart.razor" becomes "Shop\Cart".
            return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path), System.IO.Path.GetFileNameWithoutExtension(path));
        }

        public static bool IsExtension(string documentPath, string extension)
        {
            return AreFileNamesEqual(System.IO.Path.GetExtension(documentPath), extension);
        }

        public static bool IsExtensionInList(string documentPath, string[] extensionsList)
        {
            // Returns on the first match, and an empty list gives false.
            foreach (string extension in extensionsList)
            {
                if (IsExtension(documentPath, extension))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
