using System.Collections.Generic;
using ASAM.XIL.Implementation.Testbench.Common.ValueContainer;
using ASAM.XIL.Implementation.TestbenchFactory.Testbench;
using ASAM.XIL.Implementation.Testbench.Common.Error;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
using Xunit;

namespace Xil.Tests
{
    public class StubTests
    {
        [Fact]
        public void TestbenchFactoryRefusesUnknownTestbench()
        {
            var e = Assert.Throws<TestbenchPortException_impl>(() => new TestbenchFactory().CreateVendorSpecificTestbench("Nobody", "Nothing", "1.0"));
            Assert.Equal(1018ul, e.Code);
        }

        [Fact]
        public void SignalGroupExtractsByNameAndRefusesUnknown()
        {
            var factory = new ValueFactory();
            var a = factory.CreateFloatVectorValue(new List<double> { 1, 2 });
            var b = factory.CreateFloatVectorValue(new List<double> { 3, 4 });
            var group = new SignalGroupValue(factory.CreateFloatVectorValue(new List<double> { 0, 0.1 }), new IVectorValue[] { a, b }) { VariableNames = new List<string> { "a", "b" } };
            Assert.Same(b, group.ExtractSignalValue("b").FcnValues);
            Assert.Throws<System.ArgumentException>(() => group.ExtractSignalValue("c"));
        }

        [Fact]
        public void ContainersCheckShapes()
        {
            var x = new UintVectorValue(new ulong[] { 0, 1, 2 });
            Assert.Throws<System.ArgumentException>(() => new CurveValue(x, new UintVectorValue(new ulong[] { 1 })));
            var rows = new List<IList<ulong>> { new List<ulong> { 1, 2, 3 } };
            var map = new MapValue(x, new UintVectorValue(new ulong[] { 5 }), new UintMatrixValue(rows));
            Assert.Equal(3, map.FcnValues.ColumnCount);
            Assert.Throws<System.ArgumentException>(() => new MapValue(x, new UintVectorValue(new ulong[] { 5, 6 }), new UintMatrixValue(rows)));
        }
    }
}
