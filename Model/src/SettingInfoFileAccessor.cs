namespace Model
{
    /// <summary>
    /// Accessor of the setting file (Model.setting) that Core holds. Core reads and writes the file itself
    /// (LoadSettingInfoList, WriteSettingInfo); nothing is called on the accessor.
    /// </summary>
    internal class SettingInfoFileAccessor
    {
    }
}
