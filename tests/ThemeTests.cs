using Xunit;

namespace Torrimex.Navsuite.Common.UI.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void LibraryLoads()
        {
            Assert.Equal("Torrimex.Navsuite.Common.UI", typeof(ButtonSector).Assembly.GetName().Name);
        }
    }
}
