using System.Collections.Generic;
using System.Linq;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: Xunit.TestCaseOrderer("CustomFolder3.Tests.PorNombre", "CustomFolder3.Tests")]

namespace CustomFolder3.Tests
{
    /// <summary>
    /// The window's state is shared, so its tests run in the order of their class and method
    /// names (J01 … J28).
    /// </summary>
    public class PorNombre : ITestCaseOrderer
    {
        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase =>
            testCases.OrderBy(t => t.TestMethod.TestClass.Class.Name + "." + t.TestMethod.Method.Name, System.StringComparer.Ordinal);
    }
}
