/*
 * Gives lazy access to the "LorviRa.IconResources" resources embedded in this assembly: the first
 * read of ResourceManager creates the manager, and each later read returns that same instance.
 */
namespace LorviRa {
    internal partial class IconResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Declared but never set or read here.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("LorviRa.IconResources", typeof(IconResources).Assembly);
                }
                return resourceMan;
            }
        }
    }
}
