// Stand-in for DevExpress WinForms (small components and the namespaces the suite imports), written from the suite's callers.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.Utils.Behaviors
{
    /// <summary>Component that attaches behaviours to controls; the suite places it on forms without attaching any.</summary>
    public class BehaviorManager : Component, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        public BehaviorManager() { }
        public BehaviorManager(IContainer container) { container?.Add(this); }
    }
}

namespace DevExpress.Utils.Animation
{
    public abstract class BaseTransition { }
    public class PushTransition : BaseTransition { }
}

namespace DevExpress.Utils
{
    /// <summary>Keeps the target control and the transition used when layouts (workspaces) change.</summary>
    public class WorkspaceManager : Component
    {
        public WorkspaceManager() { }
        public WorkspaceManager(IContainer container) { container?.Add(this); }
        public Control TargetControl { get; set; }
        public Animation.BaseTransition TransitionType { get; set; }
    }
}

// namespaces the callers import without using a type from them
namespace DevExpress.Utils.ViewInfo { internal static class NamespaceAnchor { } }
namespace DevExpress.Utils.Text { internal static class NamespaceAnchor { } }
namespace DevExpress.Utils.DragDrop { internal static class NamespaceAnchor { } }
namespace DevExpress.Utils.DPI { internal static class NamespaceAnchor { } }
namespace DevExpress.Utils.Controls { internal static class NamespaceAnchor { } }
namespace DevExpress.Utils.Extensions { internal static class NamespaceAnchor { } }
namespace DevExpress.Data.Helpers { internal static class NamespaceAnchor { } }
namespace DevExpress.Data.Extensions
{
    public static class ListExtensions
    {
        /// <summary>The item at index, or false when the index is outside the list.</summary>
        public static bool TryGetValue<T>(this System.Collections.Generic.IList<T> list, int index, out T value)
        {
            bool ok = index >= 0 && index < list.Count;
            value = ok ? list[index] : default(T);
            return ok;
        }
    }
}
namespace DevExpress.Data.ExpressionEditor { internal static class NamespaceAnchor { } }
namespace DevExpress.Data.Mask { internal static class NamespaceAnchor { } }
namespace DevExpress.Data.Linq.Helpers { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraEditors.ViewInfo
{
    // the drawn state of a button edit (a grid cell's editor): one entry per button of the editor, right-side buttons apart
    public class ButtonEditViewInfo
    {
        public ButtonEditViewInfo(DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit item)
        {
            Item = item;
            foreach (DevExpress.XtraEditors.Controls.EditorButton b in item.Buttons)
                (b.IsLeft ? LeftButtons : RightButtons).Add(new EditorButtonObjectInfoArgs(b));
        }
        public DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit Item { get; }
        public System.Collections.Generic.List<EditorButtonObjectInfoArgs> LeftButtons { get; } = new System.Collections.Generic.List<EditorButtonObjectInfoArgs>();
        public System.Collections.Generic.List<EditorButtonObjectInfoArgs> RightButtons { get; } = new System.Collections.Generic.List<EditorButtonObjectInfoArgs>();
    }
    public class EditorButtonObjectInfoArgs
    {
        public EditorButtonObjectInfoArgs(DevExpress.XtraEditors.Controls.EditorButton button) { Button = button; State = button.Enabled ? DevExpress.Utils.Drawing.ObjectState.Normal : DevExpress.Utils.Drawing.ObjectState.Disabled; }
        public DevExpress.XtraEditors.Controls.EditorButton Button { get; }
        public DevExpress.Utils.Drawing.ObjectState State { get; set; }
    }
}
namespace DevExpress.XtraEditors.Container { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraEditors.Customization { internal static class NamespaceAnchor { } }
namespace DevExpress.LookAndFeel.Design { internal static class NamespaceAnchor { } }
namespace DevExpress.Export { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraPrinting { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraGauges.WinForms { internal static class NamespaceAnchor { } }
