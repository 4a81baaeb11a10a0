/*
 * Carries one profile's folders, filters, scripts, rsync options, network mappings and schedule
 * settings as plain read-write properties, which XmlSerializer stores and reads through
 * ConfigManager. The constructor gives every array property a non-null value and fills the other
 * set properties from Constants. XmlSerializer calls that constructor before it applies the stored
 * elements, so a property missing from a file keeps its default.
 */
using System;

using AlteTec.CirroStore.Common;

namespace AlteTec.CirroStore.Data
{
    /// <summary>
    /// One backup profile's settings, kept in config/&lt;Name&gt;.profile. A new profile takes the
    /// Default* values in Constants.
    /// </summary>
    public class ProfileConfig
    {
        public string Name { get; set; }
        public BackupFolder[] BackupFolders { get; set; }
        /// <summary>Plain folder paths kept by older versions, before folders were stored by volume.</summary>
        public string[] LegacyBackupFolders { get; set; }
        public string RestoreFolder { get; set; }
        public string FiltersFile { get; set; }
        public string FileTypeFiltersFile { get; set; }
        public string PreScriptFile { get; set; }
        public string PostScriptFile { get; set; }
        public string CustomArguments { get; set; }
        public int RsyncVerbosity { get; set; }
        public int BandwidthLimit { get; set; }
        public NetworkMapping[] NetworkMappings { get; set; }
        public bool MonitorBackupFolders { get; set; }
        /// <summary>
        /// Not set by the constructor, so a new profile holds DateTime.MinValue here.
        /// </summary>
        public DateTime BackupConfigChanged { get; set; }

        /// <summary>
        /// Not set by the constructor, so a new profile has the enum's zero value.
        /// </summary>
        public ScheduleType ScheduleType { get; set; }
        public int[] DailyScheduleHours { get; set; }
        public int DailyScheduleStopHour { get; set; }
        public bool DailyScheduleIncludeWeekends { get; set; }
        public int IdleScheduleMinutesIdleBeforeBackup { get; set; }
        public int IdleScheduleHoursBetweenBackups { get; set; }
        public int FrequentScheduleFrequency { get; set; }

        public ProfileConfig()
        {
            // Empty arrays rather than null, so a new profile's folder and mapping lists have zero
            // items and can be enumerated without a null check.
            BackupFolders = new BackupFolder[0];
            LegacyBackupFolders = new string[0];
            RestoreFolder = Constants.DefaultRestoreFolder;
            FiltersFile = Constants.DefaultFiltersFile;
            FileTypeFiltersFile = Constants.DefaultFileTypeFiltersFile;
            PreScriptFile = Constants.DefaultPreScriptFile;
            PostScriptFile = Constants.DefaultPostScriptFile;
            CustomArguments = Constants.DefaultCustomArguments;
            RsyncVerbosity = Constants.DefaultRsyncVerbosity;
            BandwidthLimit = Constants.DefaultBandwidthLimit;
            NetworkMappings = new NetworkMapping[0];
            MonitorBackupFolders = Constants.DefaultMonitorBackupFolders;
            // A one-entry array: a new profile has a single daily run, at
            // Constants.DefaultScheduleTime.
            DailyScheduleHours = new[] { Constants.DefaultScheduleTime };
            DailyScheduleStopHour = Constants.DefaultDailyStopHour;
            DailyScheduleIncludeWeekends = Constants.DefaultDailyScheduleIncludeWeekends;
            IdleScheduleMinutesIdleBeforeBackup = Constants.DefaultIdleScheduleMinutesIdleBeforeBackup;
            IdleScheduleHoursBetweenBackups = Constants.DefaultIdleScheduleHoursBetweenBackups;
            FrequentScheduleFrequency = Constants.DefaultFrequentScheduleFrequency;
        }
    }
}
