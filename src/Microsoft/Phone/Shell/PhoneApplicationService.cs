/*
 * Stands in for the phone application service: one shared instance, reached through Current, holds
 * a State dictionary and, on the first Update call from Game.Update, raises Activated and then
 * Launching with a null sender. Closing and Deactivated are never raised here, and StartService
 * and StopService do nothing.
 */
namespace Microsoft.Phone.Shell
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    public class PhoneApplicationService
    {
        private bool isActivated;
        private bool isLaunching;
        /// <summary>
        /// Shared instance filled on first read of Current; the public constructor can still make
        /// separate instances that Game.Update does not use.
        /// </summary>
        protected static PhoneApplicationService _self;

        public PhoneApplicationService()
        {
            this.State = new Dictionary<string, object>();
        }

        public event EventHandler<ActivatedEventArgs> Activated;

        public event EventHandler<ClosingEventArgs> Closing;

        public event EventHandler<DeactivatedEventArgs> Deactivated;

        public event EventHandler<LaunchingEventArgs> Launching;

        public static PhoneApplicationService Current
        {
            get
            {
                if (_self == null)
                {
                    _self = new PhoneApplicationService();
                }
                return _self;
            }
        }

        public IdleDetectionMode ApplicationIdleDetectionMode { get; set; }

        public StartupMode StartupMode;

        public Dictionary<string, object> State;

        public IdleDetectionMode UserIdleDetectionMode { get; set; }


        public void StartService(ApplicationServiceContext context)
        {

        }

        public void StopService()
        {
            
        }

        public void Update()
        {
            // Each flag is set even when no handler is attached, so a handler added after the
            // first Update never receives that event.
            if (!this.isActivated)
            {
                if (this.Activated != null)
                {
                    this.Activated(null, new ActivatedEventArgs());
                }
                this.isActivated = true;
            }
            if (!this.isLaunching)
            {
                if (this.Launching != null)
                {
                    this.Launching(null, new LaunchingEventArgs());
                }
                this.isLaunching = true;
            }
        }
    }

}
