using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.DeviceObject.DeviceDescriptionBuilder;

namespace PELTELOR.ElreVia.EdsDeviceDescriptionConverter
{
    /// <summary>
    /// The plug-in's link to its host: the engine the host handed over and new description builders.
    /// </summary>
    internal static class APEnvironment
    {
        /// <summary>
        /// The host engine (OEM customization and resources), as the host set it in Engine.Current.
        /// </summary>
        public static IEngine Engine
        {
            get { return Core.Engine.Current; }
        }

        /// <summary>
        /// Returns a new, empty device description builder of the host.
        /// </summary>
        public static IBuilder7 CreateDeviceDescriptionBuilder()
        {
            return new DeviceDescriptionBuilder();
        }
    }
}
