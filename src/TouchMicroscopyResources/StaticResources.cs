/*
 * App-wide flags read by the window and the builders.
 */
namespace TouchMicroscopyResources
{
    public static class StaticResources
    {
        public static bool IsPro { get; set; }
    }
}
