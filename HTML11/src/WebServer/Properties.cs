using EnvDTE;

namespace HTML11.WebServer
{
    //
    // Properties
    //
    // Abilities to query stuff inside a document
    //
    class Properties
    {
        //
        // Check for HTML page
        //
        public static bool IsHtmlPage(Document document)
        {
            // A page counts as HTML only when some project kind can produce a URL for it.
            return GetUrl(document) != null;
        }

        //
        // Get URL of document
        //
        public static string GetUrl(Document document)
        {
            // Initialize
            var projectOptions = Utils.GetProjectOptions(DocumentUtils.GetProjectInfo(document));

            // Try to resolve as different projects
            string url = ASPCore.GetUrl(document, projectOptions);
            if (url == null)
            {
                url = ASPX.GetUrl(document, projectOptions);
            }
            if (url == null)
            {
                url = CustomProject.GetUrl(document, projectOptions);
            }

            // Return url, or null if not found
            return url;
        }
    }
}
