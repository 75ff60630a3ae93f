using System.Reflection;
using Xunit;

namespace Printfer.Tests {
    public class MessageBoxUtilTests {
        [Fact]
        public void AssemblyCarriesWhatTheAboutDialogReads() {
            // The about dialog shows these attributes, so each must be present and non-empty.
            var assembly = typeof(MessageBoxUtil).Assembly;

            Assert.Equal("Printfer", assembly.GetCustomAttribute<AssemblyProductAttribute>().Product);
            Assert.NotEmpty(assembly.GetCustomAttribute<AssemblyFileVersionAttribute>().Version);
            Assert.NotEmpty(assembly.GetCustomAttribute<AssemblyCopyrightAttribute>().Copyright);
        }
    }
}
