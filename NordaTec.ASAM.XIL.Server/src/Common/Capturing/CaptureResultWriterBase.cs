using System.Collections.Generic;
using ASAM.XIL.Interfaces.Testbench.Common.Capturing;
using ASAM.XIL.Interfaces.Testbench.Common.CaptureResult;
using ASAM.XIL.Interfaces.Testbench.Common.MetaInfo;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
using ASAM.XIL.Interfaces.Testbench.Common.VariableRef;

namespace NordaTec.ASAM.XIL.Server.Common.Capturing
{
    /// <summary>
    /// Implements basic functionality for a CaptureResultWriter.
    /// </summary>
    public abstract class CaptureResultWriterBase : ICaptureResultWriter
    {
        #region ICaptureResultWriter Members

        /// <summary>
        /// Adds a sample of the simulation.
        /// </summary>
        /// <param name="time">The time stamp.</param>
        /// <param name="values">The values for the samples to add mapped from variable reference.</param>
        public abstract void AddSample(double time, IDictionary<IVariableRef, IScalarValue> values);


        /// <summary>
        /// Creates the capture result.
        /// </summary>
        /// <returns>The capture result that was created.</returns>
        public abstract ICaptureResult CreateCaptureResult();


        /// <summary>
        /// Defines the meta information for a list of variables.
        /// For each variable a list of values is created.
        /// </summary>
        /// <param name="name">Name of the Capture Result to be created</param>
        /// <param name="variableInfos">The meta information variables for which the values are stored.</param>
        public abstract void Init(string name, IList<IVariableInfo> variableInfos);


        /// <summary>
        /// Saves the CaptureResult.
        /// </summary>
        /// <param name="captureResult">The capture result.</param>
        public abstract void Save(ICaptureResult captureResult);

        #endregion
    }
}
