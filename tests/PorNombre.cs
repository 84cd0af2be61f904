using System;
using System.Collections.Generic;
using System.Linq;
using Xunit.Abstractions;

[assembly: Xunit.TestCollectionOrderer("CustomFolder3.Tests.PorNombre", "CustomFolder3.Tests")]

namespace CustomFolder3.Tests
{
    /// <summary>
    /// Each test class is its own collection; they run in the order of their names (J01 … J28),
    /// since they share the program's one window.
    /// </summary>
    public class PorNombre : Xunit.ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections) =>
            testCollections.OrderBy(c => c.DisplayName, StringComparer.Ordinal);
    }
}
