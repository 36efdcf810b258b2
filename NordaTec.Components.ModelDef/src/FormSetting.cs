/*
 * Stores a window's icon, icon path, location and size, and moves them between a Windows Forms
 * form and this object. GetPropertyFrom reads a form's bounds, SetPropertyTo applies the stored
 * settings to a form, and CopyFrom copies all four values from another setting. An empty location
 * or size counts as unset and leaves the form's own value in place.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace NordaTec.Components.ModelDef
{
    /// <summary>
    /// フォーム設定を表します。
    /// </summary>
    public class FormSetting
    {
        #region フィールド

        private Icon _Icon;

        private string _IconPath = string.Empty;

        private Point _Location = Point.Empty;

        private Size _Size = Size.Empty;

        #endregion フィールド

        #region コンストラクタ

        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        public FormSetting()
        {
        }

        #endregion コンストラクタ

        #region プロパティ

        /// <summary>
        /// アイコンファイルのパスを取得および設定します。
        /// </summary>
        public virtual string IconPath
        {
            get
            {
                return _IconPath;
            }
            set
            {
                _IconPath = value;
            }
        }

        /// <summary>
        /// アイコンを取得および設定します。
        /// </summary>
        public virtual Icon Icon
        {
            get
            {
                return _Icon;
            }
            set
            {
                _Icon = value;
            }
        }

        /// <summary>
        /// フォームの位置を取得および設定します。
        /// </summary>
        public virtual Point Location
        {
            get
            {
                return _Location;
            }
            set
            {
                _Location = value;
            }
        }

        /// <summary>
        /// フォームサイズを取得および設定します。
        /// </summary>
        public virtual Size Size
        {
            get
            {
                return _Size;
            }
            set
            {
                _Size = value;
            }
        }

        #endregion プロパティ

        #region メソッド

        /// <summary>
        /// インスタンスへ、指定されたフォーム設定の内容をコピーします。
        /// </summary>
        /// <param name="setting">コピー元のフォーム設定</param>
        public virtual void CopyFrom(FormSetting setting)
        {
            if (setting == null)
            {
                return;
            }

            // The Icon reference is shared with the source, not duplicated.
            this.Icon = setting.Icon;
            this.IconPath = setting.IconPath;
            this.Location = setting.Location;
            this.Size = setting.Size;
        }

        /// <summary>
        /// 指定されたフォームから、フォーム設定を取得します。
        /// </summary>
        /// <param name="form">フォーム</param>
        internal virtual void GetPropertyFrom(Form form)
        {
            if (form == null)
            {
                return;
            }

            // The form is restored first, so the location and size read are those of a normal
            // window rather than a maximized or minimized one. This also changes the form's state.
            form.WindowState = FormWindowState.Normal;
            this.Location = form.Location;
            this.Size = form.Size;
        }

        /// <summary>
        /// 指定されたフォームに、フォーム設定を適用します。
        /// </summary>
        /// <param name="form">フォーム</param>
        internal virtual void SetPropertyTo(Form form)
        {
            if (form == null)
            {
                return;
            }

            form.WindowState = FormWindowState.Normal;
            // Manual placement is needed for the form to use the Location assigned below instead
            // of its default start position.
            form.StartPosition = FormStartPosition.Manual;

            Icon icon = GetIcon();
            if (icon != null)
            {
                form.Icon = icon;
            }
            // When no icon is available, the form shows no icon rather than a default one.
            form.ShowIcon = (icon != null);

            // Point.Empty is (0,0), so a stored location exactly at the screen origin is treated
            // as unset and not applied.
            if (_Location != Point.Empty)
            {
                form.Location = _Location;
            }

            if (_Size != Size.Empty)
            {
                form.Size = _Size;
            }
        }

        /// <summary>
        /// アイコンを取得します。
        /// </summary>
        /// <returns>アイコン</returns>
        private Icon GetIcon()
        {
            // An icon set directly takes precedence over the path. The file is read only when no
            // icon object is held.
            if (_Icon != null)
            {
                return _Icon;
            }

            if (string.IsNullOrEmpty(_IconPath))
            {
                return null;
            }

            if (!File.Exists(_IconPath))
            {
                return null;
            }

            try
            {
                // The icon is loaded anew on each call. A file that cannot be read as an icon
                // gives null rather than an exception.
                return new Icon(_IconPath);
            }
            catch (Exception)
            {
            }

            return null;
        }
        #endregion メソッド
    }
}
