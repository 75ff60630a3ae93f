using System.Runtime.InteropServices;
using System.Text;

namespace Printfer {
    public partial class CLanguagePrintfFormatter {
        /// <summary>
        /// The C runtime's _snwprintf, called by Format through a vararg call.
        /// </summary>
        [DllImport("msvcrt.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _snwprintf(StringBuilder buffer, int count, string format, __arglist);
    }
}
