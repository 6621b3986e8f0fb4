/*
 * Maps a project file to the relative URL it serves. Both mappers return null for unsupported
 * extensions, for names starting with "_" and for files outside the project. ApplyRedirect then
 * rewrites the relative URL through redirect rules and prefixes the project URL unless the result
 * is absolute.
 */
using System.Collections.Generic;
using System.IO;

namespace Core
{
    public class PageUrl
    {
        public static string InASPCore(string projectDirectory, string documentPath)
        {
            if (!PathUtils.IsExtensionInList(documentPath, new string[] { ".cshtml", ".razor" }))
            {
                return null;
            }

            if (System.IO.Path.GetFileName(documentPath).StartsWith("_"))
            {
                return null;
            }

            string relativeToProject = PathUtils.GetRelativePath(projectDirectory, documentPath);
            if (relativeToProject == null)
            {
                return null;
            }

            // Pages are looked up under "Pages" first and "Views" second, and a file under neither
            // yields null.
            string relativeToPagesFolder = PathUtils.GetRelativePath("Pages", relativeToProject);
            if (relativeToPagesFolder == null)
            {
                relativeToPagesFolder = PathUtils.GetRelativePath("Views", relativeToProject);
            }
            if (relativeToPagesFolder == null)
            {
                return null;
            }

            string pageUrl = PathUtils.RemoveExtension(relativeToPagesFolder);

            // Example: "Pages\Shop\Index.razor" gives "Shop/", and "Pages\Index.razor" gives ""
            // because its directory name is empty. "Pages\Shop\Cart.razor" gives "Shop/Cart".
            if (IsIndex(relativeToPagesFolder))
            {
                pageUrl = System.IO.Path.GetDirectoryName(relativeToPagesFolder);

                if (pageUrl.Length > 0)
                {
                    pageUrl = pageUrl + "/";
                }
            }

            return pageUrl.Replace('\\', '/');
        }

        public static string InASPX(string projectDirectory, string documentPath)
        {
            if (!PathUtils.IsExtensionInList(documentPath, new string[] { ".aspx", ".cshtml", ".vbhtml" }))
            {
                return null;
            }

            if (System.IO.Path.GetFileName(documentPath).StartsWith("_"))
            {
                return null;
            }

            string relativeToProject = PathUtils.GetRelativePath(projectDirectory, documentPath);
            if (relativeToProject == null)
            {
                return null;
            }

            // Only .cshtml and .vbhtml files drop a leading "Views" folder. An .aspx file, or a
            // view outside that folder, keeps its project-relative path: "Views\Home\About.cshtml"
            // becomes "Home/About", while "Default.aspx" keeps its extension.
            string relativeToViewsFolder = null;

            if (PathUtils.IsExtension(documentPath, ".cshtml") ||
                PathUtils.IsExtension(documentPath, ".vbhtml"))
            {
                relativeToViewsFolder = PathUtils.GetRelativePath("Views", relativeToProject);
            }

            if (relativeToViewsFolder == null)
            {
                relativeToViewsFolder = relativeToProject;
            }

            return (PathUtils.IsExtension(documentPath, ".aspx") ? relativeToViewsFolder : PathUtils.RemoveExtension(relativeToViewsFolder)).Replace('\\', '/');
        }

        public static string ApplyRedirect(string projectUrl, string relativeUrl, List<Redirect.Rule> rules)
        {
            if (rules != null)
              relativeUrl = Redirect.Apply(relativeUrl, rules);

            // A rewritten URL of exactly "::" yields null instead of a page URL.
            if(relativeUrl == "::")
              return null;

            // Absolute results skip the project prefix. Relative strings that the Uri constructor
            // rejects count as not absolute.
            if (RequestUtils.IsAbsolute(relativeUrl))
                return relativeUrl;

            return FullProjectUrl(projectUrl) + relativeUrl;
        }

        private static bool IsIndex(string relativePath)
        {
            // Matches only "Index.razor", ignoring case, so other index files keep their name in
            // the URL.
            return PathUtils.AreFileNamesEqual(System.IO.Path.GetFileName(relativePath), "Index.razor");
        }

        private static string FullProjectUrl(string projectUrl)
        {
            if (!projectUrl.EndsWith("/"))
            {
                projectUrl += "/";
            }

            return projectUrl;
        }
    }
}
