/*
 * Abstract base for signal descriptions that holds the name, comment and custom properties, and
 * leaves duration, sample-value creation and point evaluation to subclasses. Subclasses provide
 * both GetValueAt overloads, one of which also receives alias values keyed by name.
 */
using System;
using System.Collections.Generic;
using ASAM.XIL.Interfaces.Testbench.Common.MetaInfo;
using ASAM.XIL.Interfaces.Testbench.Common.Symbol;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.Error;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
using ASAM.XIL.Interfaces.Testbench.Common.Signal;

namespace NordaTec.ASAM.XIL.Server.Common.Signal
{
    public abstract class SignalDescription : global::ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescription
    {
        #region ISignalDescription Members

        public IList<IStringSymbol> AllLinks
        {
            get { throw new NotImplementedException(); }
        }

        public string Comment { get; set; }

        public IDictionary<string, string> CustomProperties { get; set; }

        public string Name { get; set; }

        public abstract double Duration { get; }

        public abstract ISignalValue CreateSignalValue(double sampleRate);

        public abstract double GetValueAt(double timestamp, IList<global::ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescriptionParameter> parameters);
        public abstract double GetValueAt(double timestamp, IList<global::ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescriptionParameter> parameters, System.Collections.Generic.IDictionary<string, double> aliasValues);
        #endregion

        protected SignalDescription()
        {
            // Starts with an empty dictionary so callers can add properties without a null check;
            // the public setter can still replace it.
            this.CustomProperties = new Dictionary<string, string>();   
        }
    }
} //namespace
