/*
 * Contract the main window uses to list formatters and format text.
 */
using System;

namespace Printfer {
    public interface IFormatter {
        Guid Guid { get; }
        string DisplayName { get; }
        string Format(string format, params object[] args);
    }
}
