/*
 * Tells a real phone from the phone emulator. The Unity port always runs on a real device (there
 * is no emulator whose volume cannot be set), so DeviceType is always Device.
 */
namespace Microsoft.Devices
{
    public enum DeviceType
    {
        Device,
    }

    public static class Environment
    {
        public static DeviceType DeviceType
        {
            get { return DeviceType.Device; }
        }
    }
}
