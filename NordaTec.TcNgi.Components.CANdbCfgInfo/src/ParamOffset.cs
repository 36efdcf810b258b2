/*
 * Base class for parameter classes that carry a parameter offset. CANMsgInfo and CANSigInfo chain
 * their copy constructors to the protected one here and override Clone.
 */
using System;

namespace NordaTec.TcNgi.Components.CANdbCfgInfo
{
    // 本クラスを継承したクラスは、コピー前のコンストラクタ側でメンバを定義し、
    // コピーコンストラクタでコピー実行をする。
    //
    // Clone処理は子クラス側で実装し、Cloneの中でコピー処理を行うこと。
    public class ParamOffset : ICloneable
    {
        // パラメータオフセット
        private int prmOffset;

        public int PrmOffset
        {
            set { prmOffset = value; }
            get { return prmOffset; }
        }

        // コンストラクタ。
        public ParamOffset()
        {
        }

        // For Clone Constructor（子クラス側は、継承した Cloneで参照して初期化）
        protected ParamOffset(ParamOffset obj)
        {
            this.PrmOffset = obj.PrmOffset;
        }

        // 複製要求
        // Cloneにより、子クラスのタイプが変更される事は考慮しない。
        // 子クラスで、チェック処理や項目変更等が必要な時は、子クラスの要求メソッド末尾で、
        // 必要なチェックを行って下さい。
        virtual public object Clone()
        {
            // Returns a plain ParamOffset, so a subclass without its own Clone override would lose
            // its type and its fields.
            return new ParamOffset(this);
        }
    }
}
