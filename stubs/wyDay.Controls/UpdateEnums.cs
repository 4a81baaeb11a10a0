// Stand-in for wyDay.Controls' UpdateType and UpdateStepOn enums (AutomaticUpdater library), with
// only the members the App and the BackupMonitor use.
namespace wyDay.Controls
{
    /// <summary>What the updater does when it finds an update. The callers only check.</summary>
    public enum UpdateType
    {
        OnlyCheck,
    }

    /// <summary>The step the updater is on.</summary>
    public enum UpdateStepOn
    {
        Nothing = 0,
        Checking = 1,
        UpdateAvailable = 2,
    }
}
