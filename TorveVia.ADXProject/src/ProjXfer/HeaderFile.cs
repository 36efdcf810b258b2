namespace TorveVia.ADXProject.ProjXfer
{
    /// <summary>
    /// The private constructor forces every subclass to supply a model definition.
    /// </summary>
    internal class HeaderFile : ModelSourceFile
    {
        private HeaderFile() :
            base(null)
        {
        }

        public HeaderFile(ModelDefinition modelDefinition) :
            base(modelDefinition)
        {
        }

        // A header source holds nothing that this library reads: the definitions come from
        // the model definition files.
        protected override string FileExtension
        {
            get { return ".h"; }
        }

        public override void Load(SystemDefinition systemDefinition)
        {
        }

        public override void LoadInitValue(SystemDefinition systemDefinition)
        {
        }

        public override void LoadChecksum(SystemDefinition systemDefinition)
        {
        }
    }
}
