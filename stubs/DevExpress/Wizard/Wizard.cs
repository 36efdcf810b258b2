// Stand-in for DevExpress WinForms (XtraWizard: only its Controls namespace is named by the suite), written from the suite's callers.
namespace DevExpress.XtraWizard.Controls { internal static class NamespaceAnchor { } }
