namespace TorveVia.ADXProject.ProjXfer
{
    /// <summary>
    /// インデックス境界情報管理クラス
    /// </summary>
    internal struct IndexBounds
    {
        /// <summary>
        /// 無効インデックス
        /// </summary>
        public const int K_INVALIDINDEX = -1;

        /// <summary>
        /// 無効境界
        /// </summary>
        public static readonly IndexBounds None = new IndexBounds(K_INVALIDINDEX, K_INVALIDINDEX);

        /// <summary>
        /// 下限
        /// </summary>
        private int _Lower;

        /// <summary>
        /// 上限
        /// </summary>
        private int _Upper;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="lower">下限</param>
        /// <param name="upper">上限</param>
        public IndexBounds(int lower, int upper)
        {
            _Lower = lower;
            _Upper = upper;
        }

        /// <summary>
        /// 下限
        /// </summary>
        public int Lower
        {
            get { return _Lower; }
            set { _Lower = value; }
        }

        /// <summary>
        /// 上限
        /// </summary>
        public int Upper
        {
            get { return _Upper; }
            set { _Upper = value; }
        }

        /// <summary>
        /// 要素数
        /// </summary>
        public int Count
        {
            get
            {
                // Counts inclusive bounds, so 2..5 gives 4 elements. Reversed bounds give 0.
                int result = _Upper - _Lower + 1;
                if (result <= 0)
                {
                    return 0;
                }
                return result;
            }
        }

        /// <summary>
        /// 無効か判定
        /// </summary>
        public bool IsValid
        {
            get
            {
                // This is true for None and for reversed bounds, so its result is the opposite of
                // what the name suggests.
                return ((_Lower == K_INVALIDINDEX && _Upper == K_INVALIDINDEX) || (_Lower > _Upper));
            }
        }
    }
}
