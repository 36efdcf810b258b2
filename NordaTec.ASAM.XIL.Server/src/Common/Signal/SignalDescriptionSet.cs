/*
 * Keeps an ordered list of signal descriptions and offers lookup, insertion and removal by index
 * or by name, plus the comment, custom properties and parameter list that belong to the set.
 * Name-based operations build the Names list afresh and use a name's position in it as the index
 * into the description list. They therefore rely on both lists having the same order. When names
 * repeat, the first match wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ASAM.XIL.Interfaces.Testbench.Common.Signal;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
using ASAM.XIL.Interfaces.Testbench.Common.Error;
using NordaTec.ASAM.XIL.Server.Common.SignalGenerator;
using TorveVia.Interface.Common;

namespace NordaTec.ASAM.XIL.Server.Common.Signal
{
    public class SignalDescriptionSet : global::ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescriptionSet
    {

        private ILog m_log;
        private IList<ISignalDescription> m_signalDescriptions;

        public SignalDescriptionSet()
        {
            // Takes the logger that the signal generator holds in a static field, read once when
            // the set is built.
            m_log = SignalGenerator.SignalGenerator.m_log;
            m_signalDescriptions = new List<ISignalDescription>();
            this.CustomProperties = new Dictionary<string, string>();
            this.Parameters = new List<ISignalDescriptionParameter>();
        }

        #region ISignalDescriptionSet Members

        public string Comment { get; set; }

        public ulong Count
        {
            get { return (ulong)m_signalDescriptions.Count; }
        }

        public IDictionary<string, string> CustomProperties { get; set; }

        public IList<string> Names
        {
            get
            {
                // Built anew on each read, in list order; editing the returned list does not
                // change the set.
                List<string> names = new List<string>();
                foreach (var signalDescription in m_signalDescriptions)
                {
                    names.Add(signalDescription.Name);
                }
                return names;
            }
        }

        public IList<global::ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescriptionParameter> Parameters { get; set; }

        public void Add(global::ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescription signal)
        {
            // Neither null nor a repeated name is rejected; a second description with an existing
            // name stays unreachable by name while the first remains.
            m_signalDescriptions.Add(signal);
        }

        public IErrorInfo CheckConsistency()
        {
            throw new NotImplementedException();
        }

        public bool Contains(string name)
        {
            return (this.Names.Contains(name));
        }

        public ISignalGroupValue CreateSignalGroupValue(double sampleRate)
        {
            throw new NotImplementedException();
        }

        public ISignalDescription GetByIndex(ulong index)
        {
            return m_signalDescriptions[(int)index];
        }

        public ISignalDescription GetByName(string name)
        {
            // When the name is missing, IndexOf yields -1 and the list indexer throws
            // ArgumentOutOfRangeException.
            return m_signalDescriptions[this.Names.IndexOf(name)];
        }

        public IEnumerator<ISignalDescription> GetEnumerator()
        {
            // Hands out the list's own enumerator, so adding or removing items during a foreach
            // makes the next MoveNext throw.
            return m_signalDescriptions.GetEnumerator();
        }

        public void Insert(ISignalDescription item, ulong index)
        {
            // Inserting at Count appends; otherwise the item takes the given position and later
            // items shift up by one.
            m_signalDescriptions.Insert((int)index, item);
        }

        public void Load(ISignalDescriptionSetReader reader)
        {
            throw new NotImplementedException();
        }

        public void RemoveAll()
        {
            m_signalDescriptions.Clear();
        }

        public ISignalDescription RemoveByIndex(ulong index)
        {
            // The item is read before removal so it can be returned to the caller.
            ISignalDescription result = m_signalDescriptions[(int)index];
            m_signalDescriptions.RemoveAt((int)index);
            return result;
        }

        public ISignalDescription RemoveByName(string name)
        {
            // A missing name gives -1, which this cast turns into ulong.MaxValue, so the call ends
            // in an exception rather than removing anything.
            return RemoveByIndex((ulong)this.Names.IndexOf(name));
        }

        public void Save(ISignalDescriptionSetWriter writer)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Non-generic enumeration forwards to the typed enumerator above.
            return this.GetEnumerator();
        }

        #endregion
    }
} //namespace
