namespace HTML11
{
    //
    // ProjectInfo
    //
    // A project's name, and its directory as Visual Studio gives it (no trailing separator)
    //
    public class ProjectInfo
    {
        public string name;
        public string directory;
    }
}
