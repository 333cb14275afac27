/*
 * An InvalidOperationException subtype created only within the assembly; both constructors simply
 * forward to the base exception.
 */
using System;
using Infragistics.Controls.Schedules;
using Infragistics.Controls.Grids;

namespace Infragistics.Controls.Schedules
{
    internal class ProjectInvalidOperationException : InvalidOperationException
    {
        internal ProjectInvalidOperationException()
            : base()
        {
        }

        internal ProjectInvalidOperationException(string message)
            : base(message)
        {
        }
    }
}
