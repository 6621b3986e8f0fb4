namespace Core
{
    /// <summary>
    /// Diagnostics shared by the package's classes, which import it with "using static".
    /// </summary>
    public static class Diagnostics
    {
    }
}
