/*
 * Builds a debug URL for an HTML document in an ASP.NET project by taking the
 * WebApplication.IISUrl property as the base. It then locates the page under the project directory
 * and applies the project's redirect rules. Any null step returns null, and Properties.GetUrl
 * tries this class only after ASPCore has failed.
 */
using System;
using EnvDTE;

namespace HTML11.WebServer
{
    //
    // ASPX
    //
    // Abilities to query stuff related to ASP.NET 4 (ASP.NET)
    //
    class ASPX
    {
        //
        // Return the URL for debugging the specified document
        //
        public static string GetUrl(Document document, ProjectOptions projectOptions)
        {
            if (!Utils.IsHTML(document)) return null;
            string projectUrl = GetProjectUrl(document);
            if (projectUrl == null) return null;
            string projectDirectory = DocumentUtils.GetProjectInfo(document)?.directory;
            if (projectDirectory == null) return null;
            // Core.PageUrl.InASPX maps the document path to a page relative to the project
            // directory, and null means no page was found.
            string page = Core.PageUrl.InASPX(projectDirectory, document.FullName);
            if (page == null) return null;
            return Core.PageUrl.ApplyRedirect(projectUrl, page, Utils.ToCoreRules(projectOptions));
        }

        //
        // Return the project URL
        //
        private static string GetProjectUrl(Document document)
        {
            try
            {
                // An exception from reading the property, or a whitespace value, makes this method
                // return null.
                string projectUrl = Utils.ProjectProperty(document.ProjectItem.ContainingProject, "WebApplication.IISUrl");
                if (!string.IsNullOrWhiteSpace(projectUrl)) return projectUrl;
            }
            catch (Exception)
            {
                // Do nothing
            }
            return null;
        }
    }
}
