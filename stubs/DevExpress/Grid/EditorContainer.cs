// Stand-in for DevExpress WinForms (XtraEditors.Container.EditorContainer, the base of controls holding
// in-place editors), written from the suite's callers.
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Container
{
    public class EditorContainer : UserControl
    {
        public RepositoryItemCollection RepositoryItems { get; protected set; }
    }
}
