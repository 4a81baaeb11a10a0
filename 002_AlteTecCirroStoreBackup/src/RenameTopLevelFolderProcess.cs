/*
 * Renames one folder under the remote "daily" area by running the bundled ssh.exe with a remote
 * "mv" command. DoProcess builds the environment and argument string and throws if the command
 * fails.
 */
using AlteTec.CirroStore.Common;
using AlteTec.CirroStore.Data;
using System;
using System.Collections.Specialized;
using System.IO;

namespace AlteTec.CirroStore.Backup
{
	public class RenameTopLevelFolderProcess : CirroStoreProcess
	{
		private string oldName;
		private string newName;

		public override string ProcessName { get { return "Rename Top Level Folder"; } }

		public RenameTopLevelFolderProcess(GlobalConfig global, string oldName, string newName) : base(null, global) {
			this.oldName = oldName;
			this.newName = newName;
		}

		protected override void Initialise()
		{
			base.Initialise();
		}

		protected override void DoPreparations()
		{
			// nothing to do
		}

		protected override void DoProcess()
		{
			StringDictionary env = new StringDictionary();
			env["HOME"] = Path.Combine(Environment.CurrentDirectory, "config");
			env["CYGWIN"] = "nontsec";
			env["CWRSYNCHOME"] = Path.Combine(Environment.CurrentDirectory, "cygwin");
			string cmdLine = ConstructSshMoveArgumentString();

			if (!RunExternalCommand("SSH Move", @"cygwin\bin\ssh.exe", cmdLine, false, 1, env))
				throw new Exception("SSH Move");
		}

		private string ConstructSshMoveArgumentString()
		{
			// Each name sits in single quotes inside double quotes, so after escaping, the remote
			// shell receives it as a single argument even when it contains spaces.
			string rshSettings = @"-p 422 -i config\.ssh\sshkey -o UserKnownHostsFile=config\.ssh\known_hosts %CS_USERNAME%@files.provider.example mv ""'daily\%CS_OLD_NAME%'"" ""'daily\%CS_NEW_NAME%'""";

			// The same escaping as the delete process: doubled backslashes, escaped double quotes,
			// and '\'' for each single quote. For example, Tom's Files becomes Tom'\''s Files.
			oldName = oldName.Replace(@"\", @"\\");
			oldName = oldName.Replace("\"", "\\\"");
			oldName = oldName.Replace("'", @"'\''");

			newName = newName.Replace(@"\", @"\\");
			newName = newName.Replace("\"", "\\\"");
			newName = newName.Replace("'", @"'\''");

			rshSettings = rshSettings.Replace("%CS_USERNAME%", Global.UserName);
			// Conversion runs before both names are inserted, so the user-supplied names are not
			// changed by it.
			rshSettings = Util.ConvertWindowsPathsToCygwinPaths(rshSettings);
			rshSettings = rshSettings.Replace("%CS_OLD_NAME%", oldName);
			rshSettings = rshSettings.Replace("%CS_NEW_NAME%", newName);

			return rshSettings;
		}

		protected override void DoCleanup()
		{
		}
	}
}
