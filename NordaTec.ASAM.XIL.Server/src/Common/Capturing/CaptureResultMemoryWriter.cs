/*
 * Buffers capture samples in memory in a single signal group and turns that group into a capture
 * result on request. Init has to run first, because it creates the group that AddSample and
 * CreateCaptureResult use. Calling Init again replaces the group, so later samples go to the new
 * one.
 */
using System.Collections.Generic;
using NordaTec.ASAM.XIL.Server.Common.CaptureResult;
using ASAM.XIL.Interfaces.Error;
using ASAM.XIL.Interfaces.Testbench.Common.Capturing;
using ASAM.XIL.Interfaces.Testbench.Common.CaptureResult;
using ASAM.XIL.Interfaces.Testbench.Common.MetaInfo;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
using ASAM.XIL.Interfaces.Testbench.Common.VariableRef;
using ASAM.XIL.Interfaces.Testbench.Common.VariableRef.Enum;

namespace NordaTec.ASAM.XIL.Server.Common.Capturing
{
    /// <summary>
    /// A simple implementation of CaptureResultMemoryWriter
    /// </summary>
    public class CaptureResultMemoryWriter : CaptureResultWriterBase, ICaptureResultMemoryWriter
    {
        private CaptureSignalGroup captureSignalGroup;

        public override void AddSample(double time, IDictionary<IVariableRef, IScalarValue> values)
        {
            captureSignalGroup.AddSample(time, values);
        }

        public override ICaptureResult CreateCaptureResult()
        {
            // The result carries no signal group value and a start time of 0; the captured data
            // lives only in the signal group.
            return new CaptureResult.CaptureResult(captureSignalGroup, null, 0);
        }

        public override void Init(string name, IList<IVariableInfo> variableInfos)
        {
            captureSignalGroup = new CaptureSignalGroup(name, variableInfos);
        }


        public override void Save(ICaptureResult captureResult)
        {
            //memory buffer, not save anywhere
        }
    }
}
