using System;

namespace Microsoft.Phone.Shell
{
    /// <summary>
    /// Empty event-argument type of the Launching event, carrying no data.
    /// </summary>
    public class LaunchingEventArgs : EventArgs
    {
        public LaunchingEventArgs()
        {
        }
    }
}
