/*
 * Builds a debug URL for an HTML document in an ASP.NET Core project. It reads the project's
 * ProjectUrl property, finds the page path under the project directory and applies the project's
 * redirect rules. Any step that yields null makes the whole result null, which lets
 * Properties.GetUrl fall back to ASPX and then to CustomProject.
 */
using System;
using EnvDTE;

namespace HTML11.WebServer
{
    //
    // ASPCore
    //
    // Abilities to query stuff related to ASP.NET 5 (ASP.NET Core)
    //
    class ASPCore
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
            // Core.PageUrl.InASPCore maps the document path to a page within the project
            // directory, and returns null when it cannot.
            string page = Core.PageUrl.InASPCore(projectDirectory, document.FullName);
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
                // Any exception from the property lookup, and a blank value, both end as null.
                string projectUrl = Utils.ProjectProperty(document.ProjectItem.ContainingProject, "ProjectUrl");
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
