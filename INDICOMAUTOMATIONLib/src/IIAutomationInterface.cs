namespace INDICOMAUTOMATIONLib {
    /// <summary>
    /// IIAutomationInterface (dispid 20000 region): the test entry of the automation server.
    /// </summary>
    public interface IIAutomationInterface {
        bool SetString(string sTemp);
    }
}
