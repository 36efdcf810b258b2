/*
 * Creates a ResourceManager for the Model.Properties.Resources resources of this assembly on first
 * use and reuses it for later lookups by name in the current UI culture.
 */
using System.Reflection;
using System.Resources;

namespace Model
{
    /// <summary>
    /// 表示名のリソース化を支援するためのクラスです．
    /// </summary>
    public static class MyLocalizer
    {
        private static ResourceManager manager = null;

        /// <summary>
        /// リソース名を指定するとそれに対応した表示名を返却します．
        /// </summary>
        public static string GetLocalizedString(string resourceName)
        {
            if(manager == null)
            {
                manager = new ResourceManager("Model.Properties.Resources", Assembly.GetExecutingAssembly());
            }
            // ResourceManager.GetString returns null when no resource has this name.
            return manager.GetString(resourceName);
        }
    }
}
