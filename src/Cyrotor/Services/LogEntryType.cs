/*
 * Flags enum of log entry kinds; each value is a distinct bit, so kinds combine with OR.
 */
using System;

namespace Cyrotor.Services
{
    [Flags]
    public enum LogEntryType
    {
        Info = 1,
        Operating = 2,
        Debug = 4,
        Error = 8
    }
}
