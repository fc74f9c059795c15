/*
 * What the window shares with the controls: the name of the slide file being opened.
 */
namespace CustomControls
{
    public static class CrossAssemblyInfoShare
    {
        public static string LoadedFileName { get; set; }
    }
}
