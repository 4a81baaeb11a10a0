/*
 * A BackupProcess variant whose rsync destination is rooted at a caller-supplied path. The path is
 * joined in front of the usual destination, and the remaining placeholders are filled by the base
 * class's standard substitutions.
 */
using AlteTec.CirroStore.Common;
using AlteTec.CirroStore.Data;
using System;

namespace AlteTec.CirroStore.Backup
{
	public class SeedProcess : BackupProcess
	{
		private string backupPath;

		public SeedProcess(ProfileConfig profileConfig, GlobalConfig globalConfig, string path) : base(profileConfig, globalConfig)
		{
			backupPath = path;
		}

		public override string ProcessName { get { return "Seed"; } }

		protected override string ConstructRsyncArgumentString(string destination, string source)
		{
			// --delete with --delete-excluded removes destination files that are missing or
			// excluded at the source. Interrupted files wait in .rsync-partial, and the "P" filter
			// protects that folder from deletion. --modify-window=2 counts times up to 2 seconds
			// apart as equal.
			string rsyncArgs = @"--recursive --relative --links --times " +
			"--delete  --protect-args --partial-dir=.rsync-partial --filter \"P .rsync-partial\" --modify-window=2 --itemize-changes --delete-excluded %CS_RSYNC_VERBOSITY% " + 
							   @"--filter="". %CS_FILETYPE_FILTERS_FILE%"" " +
							   @"--filter="". %CS_FILTERS_FILE%"" " +
							   @"%CS_CUSTOM_ARGS% " +
							   @"""%CS_BACKUP_SOURCE%"" " +
							   @"""%CS_BACKUP_PATH%/%CS_BACKUP_DESTINATION%""";
			// backupPath is inserted first. With backupPath "E:/seed", the destination becomes
			// "E:/seed/" plus whatever replaces %CS_BACKUP_DESTINATION%.
			rsyncArgs = rsyncArgs.Replace("%CS_BACKUP_PATH%", backupPath);

			// Apply the standard replacements
			rsyncArgs = PerformStandardArgumentStringSubstitutions(rsyncArgs, destination, source);

			return rsyncArgs;
		}
	}
}
