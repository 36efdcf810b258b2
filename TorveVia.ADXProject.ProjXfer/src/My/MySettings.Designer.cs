namespace TorveVia.ADXProject.ProjXfer.My
{
  [global::System.Runtime.CompilerServices.CompilerGenerated]
  [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.3.0.0")]
  [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
  internal sealed partial class MySettings : global::System.Configuration.ApplicationSettingsBase
  {
    private static MySettings defaultInstance = ((MySettings) global::System.Configuration.ApplicationSettingsBase.Synchronized((global::System.Configuration.SettingsBase) new MySettings()));

    public MySettings() { }

    public static MySettings Default
    {
      get { return defaultInstance; }
    }
  }
}
