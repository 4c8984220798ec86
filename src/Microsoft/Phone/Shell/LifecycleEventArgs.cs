/*
 * Three EventArgs subclasses with no data; they only give closing, activation and deactivation
 * events their own argument types.
 */
using System;

namespace Microsoft.Phone.Shell
{
    public class ClosingEventArgs : EventArgs
    {
        public ClosingEventArgs()
        {
        }
    }

    public class ActivatedEventArgs : EventArgs
    {
        public ActivatedEventArgs()
        {
        }
    }

    public class DeactivatedEventArgs : EventArgs
    {
        public DeactivatedEventArgs()
        {
        }
    }
}
