using System;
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

        [Fact]
        public void FormatLoadsEachArgumentAsCVarargsReadIt() {
            string text = null;
            var exception = Record.Exception(() => text = new CLanguagePrintfFormatter().Format("%llu %u %d %.1f", ulong.MaxValue, uint.MaxValue, true, 1.5f));

            // Only the .NET Framework on Windows can emit and make the vararg call; under Mono,
            // EmitCall throws once every argument has been loaded.
            if (exception is null) {
                Assert.Equal("18446744073709551615 4294967295 1 1.5", text);
            }
            else {
                Assert.IsType<InvalidOperationException>(exception);
            }
        }
    }
}
