using System;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using Microsoft.Win32;
using AlteTec.CirroStore.Service;

namespace AlteTec.CirroStore.Server
{
    /// <summary>
    /// The window of the service's message pump (Service.RunMessagePump). It is never shown; it is
    /// where the service hears of the machine resuming from sleep or the network coming back, and
    /// then restarts the active process, which such a break has usually left failing.
    /// </summary>
    public class HiddenForm : Form
    {
        /// <summary>
        /// The hosted service, set by RunMessagePump before the pump starts.
        /// </summary>
        public CirroStoreService Service { get; set; }

        public HiddenForm()
        {
            this.ShowInTaskbar = false;
            SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
            NetworkChange.NetworkAvailabilityChanged += NetworkChange_NetworkAvailabilityChanged;
        }

        // Application.Run makes its form visible; this one stays hidden.
        protected override void SetVisibleCore(bool value)
        {
            if (!this.IsHandleCreated)
                this.CreateHandle();
            base.SetVisibleCore(false);
        }

        void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            if (e.Mode == PowerModes.Resume && Service != null)
                Service.RestartActiveProcess();
        }

        void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            if (e.IsAvailable && Service != null)
                Service.RestartActiveProcess();
        }

        protected override void Dispose(bool disposing)
        {
            // The events are static, so the handlers are removed to let the form go.
            SystemEvents.PowerModeChanged -= SystemEvents_PowerModeChanged;
            NetworkChange.NetworkAvailabilityChanged -= NetworkChange_NetworkAvailabilityChanged;
            base.Dispose(disposing);
        }
    }
}
