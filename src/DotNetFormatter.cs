/*
 * Formats text with .NET composite formatting and exposes the same identity and display name
 * members as the other formatter.
 */
using System;
using Printfer.Properties;

namespace Printfer {
    public class DotNetFormatter : IFormatter {
        public Guid Guid {
            get {
                return new Guid("77E26719-714F-47f8-962C-391AC5D35DD2");
            }
        }

        public string DisplayName {
            get {
                return Resources.DisplayNameDotNetFormatter;
            }
        }

        /// <summary>
        /// string.Format throws FormatException when a placeholder index is not below the argument
        /// count.
        /// </summary>
        public string Format(string format, params object[] args) {
            return string.Format(format, args);
        }
    }
}
