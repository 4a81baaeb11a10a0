/*
 * Deletes one named folder under the remote "daily" area by running the bundled Cygwin ssh.exe
 * with a remote "rm -r" command. DoProcess builds the child environment and the argument string,
 * then hands both to the base class's RunExternalCommand and throws if that reports failure.
 * Preparation and cleanup do nothing.
 */
using AlteTec.CirroStore.Common;
using AlteTec.CirroStore.Data;
using System;
using System.Collections.Specialized;
using System.IO;

namespace AlteTec.CirroStore.Backup
{
	public class DeleteTopLevelFolderProcess : CirroStoreProcess
	{
		private string target;

		public override string ProcessName { get { return "Remote Listing"; } }

		public DeleteTopLevelFolderProcess(GlobalConfig global, string directory) : base(null, global) {
			target = directory;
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
			// HOME points at the local config folder, the same folder that holds the key and
			// known_hosts files named in the command line.
			env["HOME"] = Path.Combine(Environment.CurrentDirectory, "config");
			env["CYGWIN"] = "nontsec";
			env["CWRSYNCHOME"] = Path.Combine(Environment.CurrentDirectory, "cygwin");
			string cmdLine = ConstructSshDeleteArgumentString();

			if (!RunExternalCommand("Ssh Delete", @"cygwin\bin\ssh.exe", cmdLine, false, 1, env))
				throw new Exception("Ssh Delete");
		}

		private string ConstructSshDeleteArgumentString()
		{
			string rshSettings = "-p 422 -i config\\.ssh\\sshkey -o UserKnownHostsFile=config\\.ssh\\known_hosts %CS_USERNAME%@files.provider.example rm -r \"'daily\\%CS_REMOTE_PATH%'\"";

			// Backslashes are doubled and double quotes escaped so they survive the outer double
			// quotes. A single quote becomes '\'', which closes the single-quoted remote path,
			// adds a literal quote and reopens it, so O'Brien becomes O'\''Brien.
			target = target.Replace(@"\", @"\\");
			target = target.Replace("\"", "\\\"");
			target = target.Replace("'", @"'\''");

			rshSettings = rshSettings.Replace("%CS_USERNAME%", Global.UserName);
			// Path conversion runs before the folder name is inserted, so the user-supplied name
			// is never altered by it.
			rshSettings = Util.ConvertWindowsPathsToCygwinPaths(rshSettings);
			rshSettings = rshSettings.Replace("%CS_REMOTE_PATH%", target);

			return rshSettings;
		}

		protected override void DoCleanup()
		{
		}
	}
}
