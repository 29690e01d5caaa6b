/*
 * Identifier, name and version passed to BepInEx, also used to name the log source.
 */
namespace REPO_OpenExtractionWithCart
{
    public static class PluginInfo
    {
        public const string PLUGIN_GUID = "selnovel.OpenExtractionWithCart";
        public const string PLUGIN_NAME = "OpenExtractionWithCart";
        public const string PLUGIN_VERSION = "1.0.0";
    }
}
