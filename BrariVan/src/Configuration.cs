/*
 * Gives the configuration class a parameterless constructor and the standard dispose pattern on
 * top of its CalneNixConfiguration base.
 */
namespace BrariVan
{
    public partial class Configuration : TorveVia.calneNixCommon.CalneNixConfiguration, System.IDisposable
    {
        #region Fields (10)



        #endregion Fields

        #region Constructors (1)

        public Configuration()
        {
        }

        #region IDisposable メンバ

        /// <summary>
        /// Component のインスタンスが廃棄され、GC による回収の対象になったときに
        /// 使用しているオブジェクトが確実に解放されるようクリーンアップ処理を実装します。
        /// </summary>
        public void Dispose()
        {
            //メソッドは複数回呼び出される可能性あり。
            Dispose(true);
            // Tells the garbage collector not to run a finalizer for this object, since disposal
            // has already happened.
            System.GC.SuppressFinalize(this);
        }
        /// <summary>
        /// オブジェクトによる通常の処理に応じてリソースを解放するか、不具合が発生したオブジェクトのファイナライザー処理を実行するために、自動的にコールされます。
        /// ファイナライザー処理をトリガするために再定義される場合があります。
        /// </summary>
        /// <param name="disposing">マネージ オブジェクト(コンポーネント)が破棄された場合は true、アンマネージ オブジェクトのファイナライザーが実行された場合は false</param>
        /// <remarks>マネージ オブジェクトは、ユーザーが定義したデストラクターからのみ破棄できます。</remarks>
        protected virtual void Dispose(bool disposing)
        {

            // m_disposed makes every Dispose call after the first do nothing; the empty
            // DisposeComponent runs only when disposing is true.
            if (!m_disposed)
            {
                if (disposing)
                {
                    // コンポーネントを破棄する
                    DisposeComponent();
                }
                m_disposed = true;
            }
        }

        /// <summary>
        /// コンポーネントを破棄する
        /// </summary>
        private void DisposeComponent()
        {

        }
        #endregion

        private bool m_disposed = false;	//リソースを開放したかどうか
        #endregion Constructors

    }
}
