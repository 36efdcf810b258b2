namespace TorveVia.ADXProject.ProjXfer
{
    /// <summary>
    /// Gives a definition manager access to the model it belongs to and to the namer it uses for
    /// unique names.
    /// </summary>
    internal interface IDefinitionManager
    {
        /// <summary>
        /// Gets the <see cref="ModelDefinition"/> that the definition manager belongs to.
        /// </summary>
        ModelDefinition Owner { get; }
        /// <summary>
        /// Gets the <see cref="UniqueNamer"/> that the definition manager uses.
        /// </summary>
        UniqueNamer Namer { get; set; }
    }
}
