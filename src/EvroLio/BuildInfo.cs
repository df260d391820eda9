/*
 * The build's version tag. Preboot compares it with the one saved at the last launch and uses it
 * to name the remote version file (v_<buildTag>.json).
 */
namespace EvroLio.BuildInfo
{
    public static class BuildInfo
    {
        public static string buildTag = "1.0.0";
    }
}
