using System.Reflection;
using System.Runtime.InteropServices;
using Xunit;

namespace Printfer.Tests {
    public class CLanguagePrintfFormatterTests {
        [Fact]
        public void FormatFindsSnwprintfAsAVarargPInvokeIntoMsvcrt() {
            // The same lookup as in CLanguagePrintfFormatter.Format.
            var method = typeof(CLanguagePrintfFormatter).GetMethod("_snwprintf", BindingFlags.NonPublic | BindingFlags.Static);

            Assert.NotNull(method);
            Assert.Equal(CallingConventions.VarArgs, method.CallingConvention & CallingConventions.VarArgs);
            Assert.Equal("msvcrt.dll", method.GetCustomAttribute<DllImportAttribute>().Value);
        }
    }
}
