namespace NordaTec.Components.ModelDef
{
    /// <summary>
    /// 定義情報管理クラスに対するインターフェース
    /// </summary>
    interface IDefinitionManager
    {
        /// <summary>
        /// 所有者となるクラスを取得します
        /// </summary>
        ModelDefinition Owner
        {
            get;
        }
        /// <summary>
        /// 重複のない文字列を生成するクラスを取得・設定します
        /// </summary>
        UniqueNamer Namer
        {
            // Owner is read-only, while Namer can be replaced after the manager is created.
            get;
            set;
        }
    }
}
