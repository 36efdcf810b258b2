using System;

namespace TorveVia.Interface.MAPort
{
    public delegate void ModelAccessorModelParameterUpdatedEventHandler(int[] indexes, object[] values);

    /// <summary>
    /// The model data of the target by index: signals and parameters as values of their own types.
    /// </summary>
    public interface IADXDSPAccessor
    {
        event ModelAccessorModelParameterUpdatedEventHandler MAModelParameterUpdatedEvent;

        object[] GetCurrentData2(Array dataIndexes);
        object[] GetModelParam2(Array dataIndexes);
        void SetModelParam2(Array dataIndexes);
    }
}
