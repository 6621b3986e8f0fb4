using System;
using System.IO;
using Newtonsoft.Json;

namespace HTML11
{
    //
    // Storage
    //
    // Saves and loads settings as JSON: global ones under the user's local application data, project
    // ones in the project's directory
    //
    class Storage
    {
        //
        // Load the global settings (null when none were saved)
        //
        public static Options LoadGlobalSettings()
        {
            return Load<Options>(GlobalFile("Settings.json"));
        }

        //
        // Save the global settings
        //
        public static void SaveGlobalSettings(Options options)
        {
            Save(options, GlobalFile("Settings.json"));
        }

        //
        // Load the options of the project (null when it has none)
        //
        public static ProjectOptions LoadProjectOptions(ProjectInfo project)
        {
            return Load<ProjectOptions>(ProjectFile(project));
        }

        //
        // Save the options of the project
        //
        public static void SaveProjectOptions(ProjectOptions projectOptions, ProjectInfo project)
        {
            Save(projectOptions, ProjectFile(project));
        }

        //
        // Load the licence key of an earlier registration (null when there is none)
        //
        public static string LoadLicenseKey()
        {
            return Load<string>(GlobalFile("License.json"));
        }

        //
        // Save the licence key of a registration
        //
        public static void SaveLicenseKey(string key)
        {
            Save(key, GlobalFile("License.json"));
        }

        //
        // Return the path of a global file
        //
        private static string GlobalFile(string name)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "HTML11", name);
        }

        //
        // Return the path of the project options file
        //
        private static string ProjectFile(ProjectInfo project)
        {
            return Path.Combine(project.directory, "HTML11.json");
        }

        //
        // Deserialize the file (default when it does not exist)
        //
        private static T Load<T>(string file)
        {
            if (!File.Exists(file))
            {
                return default(T);
            }
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(file));
        }

        //
        // Serialize into the file
        //
        private static void Save(object value, string file)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonConvert.SerializeObject(value, Formatting.Indented));
        }
    }
}
