namespace NordaTec.Components.ModelDef
{
    /// <summary>
    /// Header variant of a model source file; it adds no behaviour to its base.
    /// </summary>
    class HeaderFile : ModelSourceFile
    {
        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        private HeaderFile() : base(null)
        {
        }

        /// <summary>
        /// このクラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="modelDefinition">パッケージ情報定義クラス</param>
        public HeaderFile(ModelDefinition modelDefinition) : base(modelDefinition)
        {
        }

        // A header source holds nothing that this library reads: the definitions come from
        // the model information file.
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
