using EnvDTE;

namespace HTML11.WebServer
{
    //
    // CustomProject
    //
    // Abilities to query stuff inside a project where the structure is known; all files are accessible from the web server local root path
    //
    class CustomProject
    {
        //
        // Get URL of document
        //
        public static string GetUrl(Document document, ProjectOptions projectOptions)
        {
            // Prepare url
            var coreRules = Utils.ToCoreRules(projectOptions);
            // ToCoreRules never returns null, so with no rules this check passes and the raw
            // relative path reaches the absolute-URL test below.
            if (coreRules == null)
            {
                return null;
            }

            // Validate
            if (string.IsNullOrWhiteSpace(document?.FullName))
            {
                return null;
            }

            // Get local url
            string projectDirectory = DocumentUtils.GetProjectInfo(document)?.directory;
            if (projectDirectory == null)
            {
                return null;
            }
            // The relative path is only a local URL; the redirect rules must turn it into an
            // absolute one.
            string localUrl = Core.PathUtils.GetRelativePath(projectDirectory, document.FullName);
            if (localUrl == null)
            {
                return null;
            }

            // Apply redirect
            string url = Core.Redirect.Apply(localUrl, coreRules);
            // With no rule producing an absolute URL, the document is treated as not servable.
            if (!Core.RequestUtils.IsAbsolute(url))
            {
                return null;
            }

            // Return url
            return url;
        }
    }
}
