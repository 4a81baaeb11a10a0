namespace AlteTec.CirroStore.Data
{
    /// <summary>
    /// Starts a backup of the named profile; FileSystemMonitor calls it once changes settle.
    /// </summary>
    public delegate void BackupStarter(string profileName);
}
