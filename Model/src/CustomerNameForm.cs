/*
 * Edits one name in a dialog. The constructor stores the starting value in CustomerName, the Load
 * handler copies it into the text box, and OK checks the typed text with two regular expressions
 * before writing it back to CustomerName and closing with DialogResult.OK. Cancel closes with
 * DialogResult.Cancel and leaves CustomerName as it was, so callers should read it only after OK.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Model
{
    public partial class CustomerNameForm : Form
    {
        /// <summary>
        /// iTestで使用できない文字
        /// </summary>
        public const string k_invalidChar = @"[^a-zA-Z0-9_.@]";

        public string CustomerName { get; set; }

        public CustomerNameForm()
        {
            InitializeComponent();
            CustomerName = "";
        }

        public CustomerNameForm(string customerName)
        {
            InitializeComponent();
            CustomerName = customerName;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            string name = editCustomerName.Text;

            // Example: "1abc" fails here. "ab-c" passes here but fails the k_invalidChar check on
            // '-', and "a_b.c@d" passes both checks.
            if (Regex.IsMatch(name, @"^[^a-zA-Z]")) 
            { 
                MessageBox.Show(this
                    , "The first character of a channel name must be an alpha character. "
                    , this.Text
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Exclamation);
                return;
            }


            // 英数字と"_",".","@"以外の文字列が含まれている場合は
            // 警告メッセージを表示して処理を終わる
            if (Regex.Match(name, k_invalidChar).Length > 0)
            {
                MessageBox.Show(this
                    , "calneNix channel name is allowed only alphabetic or numeric character and also can include \"_\", \".\" and \"@\"."
                    , this.Text
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Exclamation);
                return;
            }

            // Empty text matches neither pattern, so an empty name is accepted and stored.
            CustomerName = name;
            this.DialogResult = DialogResult.OK;

            this.Close();
        }

        private void CustomerNameForm_Load(object sender, EventArgs e)
        {
            //CustomerNameをテキストボックスにセットする
            //フォーカスはここではセットしない
            editCustomerName.Text = CustomerName;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;

            this.Close();
        }
    }
}
