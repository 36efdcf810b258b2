namespace TorveVia.Interface.Common.ValueContainer
{
    /// <summary>
    /// A single value; the typed interfaces below give its Value.
    /// </summary>
    public interface IScalarValue : IBaseValue
    {
    }

    public interface IFloatValue : IScalarValue
    {
        double Value { get; set; }
    }

    public interface IIntValue : IScalarValue
    {
        long Value { get; set; }
    }

    public interface IUintValue : IScalarValue
    {
        ulong Value { get; set; }
    }
}
