using System.IO;
using System.Reflection;

namespace HTML11
{
    //
    // Utils
    //
    // A collection of classless utility functions
    //
    class Utils
    {
        //
        // Load resource by name (for example; "Resources.Controller.js")
        //
        public static string LoadResource(string resource)
        {
            // Load resource
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("HTML11." + resource))
            {
                // The resource name is prefixed with the root namespace; an unknown name gives a
                // null stream and the reader constructor throws.
                using (StreamReader reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        //
        // Execute the specified shell command
        //
        public static void StartShellCommand(string command)
        {
            // Win32Exception, such as no program associated with the command, is swallowed; other
            // exception types still propagate.
            try
            {
                System.Diagnostics.Process.Start(command);
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // Do nothing
            }
        }
    }
}
