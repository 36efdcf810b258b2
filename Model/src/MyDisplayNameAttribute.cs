/*
 * Looks up the display name through MyLocalizer once, when the attribute is constructed, and
 * stores it as DisplayNameValue. An unknown resource name leaves the display name null.
 */
using System.ComponentModel;
using System.Resources;

namespace Model
{
    /// <summary>
    /// MyLocalizerを使用して、表示名を登録することができるクラス。
    /// </summary>
    public class MyDisplayNameAttribute : DisplayNameAttribute
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="resourceName">リソースファイルで指定されている名称を使用してください</param>
        public MyDisplayNameAttribute(string resourceName)
        {
            DisplayNameValue = MyLocalizer.GetLocalizedString(resourceName);
        }
    }
}
