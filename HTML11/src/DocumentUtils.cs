using EnvDTE;
using EnvDTE80;

namespace HTML11
{
    //
    // DocumentUtils
    //
    // Queries about Visual Studio documents
    //
    class DocumentUtils
    {
        //
        // Return the active document, or null
        //
        public static Document GetActiveDocument(DTE2 dte)
        {
            return dte.ActiveDocument;
        }

        //
        // Return the project that contains the document, or null when it is outside any project
        //
        public static ProjectInfo GetProjectInfo(Document document)
        {
            // Loose files belong to the Miscellaneous Files project, which has no file name
            Project project = document?.ProjectItem?.ContainingProject;
            string projectFile = project?.FullName;
            if (string.IsNullOrEmpty(projectFile))
            {
                return null;
            }

            // The directory keeps Visual Studio's backslashes, as PathUtils.GetRelativePath expects
            return new ProjectInfo()
            {
                name = project.Name,
                directory = projectFile.Substring(0, projectFile.LastIndexOf('\\'))
            };
        }
    }
}
