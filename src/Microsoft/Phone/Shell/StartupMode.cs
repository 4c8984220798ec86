/*
 * How the application was started and whether the phone may lock while it runs.
 * PhoneApplicationService only carries these values; nothing here acts on them.
 */
namespace Microsoft.Phone.Shell
{
    public enum StartupMode
    {
        Launch,
    }

    public enum IdleDetectionMode
    {
    }
}
