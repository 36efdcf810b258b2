namespace NordaTec.DataLoader.Components.DataLoaderComponent
{
    /// <summary>
    /// EndPreTransferHandler デリゲート
    /// </summary>
    public delegate void EndPreTransferFunc(object sender, EndPreTransferEventArgs e);

    /// <summary>
    /// EndPlayHandler デリゲート
    /// </summary>
    public delegate void EndPlayFunc(object sender, EndPlayEventArgs e);
}
