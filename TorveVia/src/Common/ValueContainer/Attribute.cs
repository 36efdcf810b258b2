using TorveVia.Interface.Common.ValueContainer;
using System;

namespace TorveVia.Implementation.TestBench.Common.ValueContainer
{
    public class Attribute : IAttributes
    {
        public string Description { get; set; }

        public string Name { get; set; }

        public string Unit { get; set; }
        #region ATTRIBUTES
        public string GetProperty(String name)
        {
            // Reflection by name: a property name that does not exist fails here rather than
            // returning a default; a property holding null yields null.
            return GetType().GetProperty(name).GetValue(this)?.ToString();
        }

        public void SetProperty(String name, String value)
        {
            // Only string-typed properties can be set this way; every property of this class is a
            // string.
            GetType().GetProperty(name).SetValue(this, value);
        }
        #endregion
    }
}
