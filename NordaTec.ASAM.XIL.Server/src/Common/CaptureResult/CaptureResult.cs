/*
 * Presents one captured signal group as a capture result. The constructor stores the group, its
 * recorded values and the capture start time, and the getters hand these back as stored. Lookups
 * that take a signal group name never use that name, because only one group value is held, so any
 * name reaches the same data. Reading the event list or the group name list, and loading or saving
 * through reader and writer objects, all raise the testbench not-supported error for the member
 * called.
 */
using System;
using System.Collections.Generic;
using ASAM.XIL.Interfaces.Testbench.Common.CaptureResult;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
using ASAM.XIL.Implementation.Testbench.Common.Error;
using ASAM.XIL.Interfaces.Testbench.Common.Capturing;

using System.Reflection;
using TorveVia.Interface;
using NordaTec.ASAM.XIL.Server.Common.VariableRef;


namespace NordaTec.ASAM.XIL.Server.Common.CaptureResult
{
    internal class CaptureResult : ICaptureResult
    {
        private readonly CaptureSignalGroup m_captureSignalGroup;
        private ISignalGroupValue m_signalGroupValue;
        /// <summary>
        /// Set only by the constructor; nothing in this class changes it afterwards.
        /// </summary>
        private double _captureStartTime;


        public CaptureResult(CaptureSignalGroup signalGroup, ISignalGroupValue signalGroupValue, double startTime)
        {
            this.m_captureSignalGroup = signalGroup;
            this.m_signalGroupValue = signalGroupValue;
            this._captureStartTime = startTime;
        }

        public double CaptureStartTime
        {
            get
            {
                return this._captureStartTime;
            }
        }

        public IList<ICaptureEvent> Events
        {
            get
            {
                // For a property getter the current method name is the accessor name, such as
                // get_Events, and that is the name the error reports.
                throw global::ASAM.XIL.Implementation.Testbench.Common.Error.TestbenchPortExceptionFactory.Create_eCOMMON_NOT_SUPPORTED(MethodBase.GetCurrentMethod().Name);
            }
        }

        public IDictionary<string, string> MetaData 
        { 
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public IList<string> SignalGroupNames 
        {
            get
            {
                throw global::ASAM.XIL.Implementation.Testbench.Common.Error.TestbenchPortExceptionFactory.Create_eCOMMON_NOT_SUPPORTED(MethodBase.GetCurrentMethod().Name);
            }
        }
        public CaptureSignalGroup SignalGroup
        {
            get
            {
                return this.m_captureSignalGroup;
             }
        }
        public IList<ICaptureSignalGroup> SignalGroups
        {
            get
            {
                // A new one-element list is built on each read, so adding to or removing from the
                // returned list leaves this result unchanged.
                return new List<ICaptureSignalGroup>() { this.m_captureSignalGroup };
            }
        }
        public ISignalGroupValue GetSignalGroupValue(string signalGroupName)
        {
            return m_signalGroupValue;
        }
        

        public ISignalValue ExtractSignalValue(string signalGroupName, string variableName)
        {
            ISignalValue returnSignalValue = null;

            // Any exception from the underlying extraction is replaced by the testbench
            // could-not-extract error, which carries both names; the original exception is not
            // passed on.
            try
            {
                returnSignalValue = m_signalGroupValue.ExtractSignalValue(variableName);
            }
            catch (Exception)
            {
                throw global::ASAM.XIL.Implementation.Testbench.Common.Error.TestbenchPortExceptionFactory.Create_eCOMMON_COULD_NOT_EXTRACT_SIGNALVALUE(variableName, signalGroupName);
                
            }
            return returnSignalValue;
            
        }
       
        public IList<string> GetVariableNames(string signalGroupName)
        {
            return m_signalGroupValue.VariableNames;
        }

        public void Open(ICaptureResultReader reader)
        {
            throw global::ASAM.XIL.Implementation.Testbench.Common.Error.TestbenchPortExceptionFactory.Create_eCOMMON_NOT_SUPPORTED(MethodBase.GetCurrentMethod().Name);
        }

      
        public void Save(ICaptureResultWriter writer)
        {
            throw global::ASAM.XIL.Implementation.Testbench.Common.Error.TestbenchPortExceptionFactory.Create_eCOMMON_NOT_SUPPORTED(MethodBase.GetCurrentMethod().Name);
        }



    }


}
