namespace TorveVia.ADXProject.ProjXfer
{
    /// <summary>
    /// The private constructor forces every subclass to supply a model definition.
    /// </summary>
    internal abstract class HeaderFile : ModelSourceFile
    {
        private HeaderFile() :
            base(null)
        {
        }

        public HeaderFile(ModelDefinition modelDefinition) :
            base(modelDefinition)
        {
        }
    }
}
