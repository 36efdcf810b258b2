namespace NordaTec.VSATesting.Components.CommonDef
{
    /// <summary>
    /// Development environment a model was built for, taken from the BuildDirSuffix of its info file.
    /// </summary>
    public enum DevEnvVersion
    {
        Unknown = 0,
        AD5410,
        AD5435,
        AD5436,
        AD5440,
        AD5445,
        AD5454,
        WinPC,
        HELIOS
    }
}
