using EnvDTE;
using System;
using System.Collections.Generic;

namespace HTML11.WebServer
{
    //
    // Utils
    //
    class Utils
    {
        //
        // Return the named EnvDTE project property
        //
        public static string ProjectProperty(Project project, string name)
        {
            // Throws when the property is missing or its value is null; callers catch this.
            return project.Properties.Item(name).Value.ToString();
        }

        //
        // Return whether the specified document is HTML
        //
        public static bool IsHTML(Document document)
        {
            // Either a known extension or an HTML editor language is enough.
            return document != null && !string.IsNullOrWhiteSpace(document.FullName) &&
                (IsHTMLExtension(document) || IsHTMLLanguage(document));
        }

        //
        // Return the project options
        //
        public static ProjectOptions GetProjectOptions(ProjectInfo project)
        {
            // Defaults stand in whenever there is no project or the options file is missing or
            // unreadable.
            var projectOptions = new ProjectOptions(); // default
            if (project != null)
            {
                try
                {
                    var projectOptionsFile = Storage.LoadProjectOptions(project);
                    if (projectOptionsFile != null)
                        projectOptions = projectOptionsFile; // custom read from project file
                }
                catch (Exception) { }
            }
            return projectOptions;
        }

        //
        // Convert to core Rules
        //
        public static List<Core.Redirect.Rule> ToCoreRules(ProjectOptions projectOptions)
        {
            // Never returns null; no options or no rules give an empty list.
            var rules = new List<Core.Redirect.Rule>();
            if (projectOptions?.redirectRules != null)
            {
                foreach (var rule in projectOptions.redirectRules)
                {
                    rules.Add(new Core.Redirect.Rule(rule.pattern, rule.target, rule.stopProcessing));
                }
            }
            return rules;
        }

        //
        // Return whether the extension is a known HTML extension
        //
        private static bool IsHTMLExtension(Document document)
        {
            // The list includes server-side templates such as Razor and ASPX, which still render
            // to HTML pages.
            return Core.PathUtils.IsExtensionInList(document.FullName, new[] { ".htm", ".html", ".aspx", ".cshtml", ".vbhtml", ".razor" });
        }

        //
        // Return whether the language is HTML or HTML editor
        //
        private static bool IsHTMLLanguage(Document document)
        {
            // The comparison is exact and case-sensitive.
            return (document.Language == "HTML" || document.Language == "HTMLX");
        }
    }
}
