namespace NordaTec.Components.ModelDef
{
    /// <summary>
    /// 配列の範囲を表します。
    /// </summary>
    struct IndexBounds
    {
        /// <summary>
        /// 無効なインデックスを表します。
        /// </summary>
        public const int K_INVALIDINDEX = -1;

        /// <summary>
        /// 下限の値を表します。
        /// </summary>
        private int _Lower;

        /// <summary>
        /// 上限の値を表します。
        /// </summary>
        private int _Upper;

        #region コンストラクタ
        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="lower">下限の値</param>
        /// <param name="upper">上限の値</param>
        public IndexBounds(int lower, int upper)
        {
            this._Lower = lower;
            this._Upper = upper;
        }
        #endregion

        #region プロパティ

        /// <summary>
        /// Noneの定義。
        /// ( K_INVALIDINDEX, K_INVALIDINDEX )
        /// のインスタンスを取得します。
        /// </summary>
        public static readonly IndexBounds None = new IndexBounds(K_INVALIDINDEX, K_INVALIDINDEX);

        /// <summary>
        /// 下限の値を取得または設定します。
        /// </summary>
        public int Lower
        {
            get
            {
                return this._Lower;
            }

            set
            {
                this._Lower = value;
            }
        }

        /// <summary>
        /// 上限の値を取得または設定します。
        /// </summary>
        public int Upper
        {
            get
            {
                return this._Upper;
            }

            set
            {
                this._Upper = value;
            }
        }
        
        /// <summary>
        /// 要素数を取得します。
        /// </summary>
        public int Count
        {
            get
            {
                // Bounds are inclusive, so 2..5 gives 4. None, and reversed bounds, give 0.
                int count = this._Upper - this._Lower + 1;

                if (count <= 0 || !this.IsValid)
                {
                    return 0;
                }

                return count;
            }
        }

        /// <summary>
        /// 値が有効かどうかを取得します。
        /// </summary>
        public bool IsValid
        {
            get
            {
                // This is false for None or for reversed bounds, and true for ordinary bounds such
                // as 0..3.
                return !(this._Lower == K_INVALIDINDEX && this._Upper == K_INVALIDINDEX || this._Lower > this._Upper);
            }
        }

        #endregion

    }
}
