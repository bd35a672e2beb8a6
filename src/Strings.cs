/*
 * Looks up localized text by id through the engine's resource manager, with this type as the key.
 */
using PELTELOR.ElreVia.Core;

namespace PELTELOR.ElreVia.EdsDeviceDescriptionConverter
{
    internal static class Strings
    {
        public static string GetString(string id)
        {
            return APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), id);
        }
    }
}
