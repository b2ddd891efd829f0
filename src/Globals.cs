public static class Globals
{
    /// <summary>
    /// While true, ButtonManager sends no pointer events.
    /// </summary>
    public static bool inputPaused;
}
