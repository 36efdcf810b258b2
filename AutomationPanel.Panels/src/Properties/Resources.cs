namespace Console.Panels.Properties
{
    /// <summary>
    ///   The panels' strings under the name the Simple*Panel designers and MessagesPanel use:
    ///   the same resource store as Console.PanelsResources.
    /// </summary>
    public class Resources
    {
        internal Resources() { }

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get { return global::Console.PanelsResources.ResourceManager; }
        }
    }
}
