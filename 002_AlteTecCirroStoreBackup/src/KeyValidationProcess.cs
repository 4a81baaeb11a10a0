/*
 * Checks that the current key is accepted by logging in over ssh and running a harmless remote
 * echo. A failed login makes RunExternalCommand report failure, and DoProcess then throws.
 */
using AlteTec.CirroStore.Common;
using AlteTec.CirroStore.Data;
using System;
using System.Collections.Specialized;
using System.IO;

namespace AlteTec.CirroStore.Backup
{
	public class KeyValidationProcess : CirroStoreProcess
	{
		public override string ProcessName { get { return "Key Validation Test"; } }

		public KeyValidationProcess(GlobalConfig global) : base(null, global) { }

		protected override void DoPreparations()
		{

		}

		protected override void DoProcess()
		{
			StringDictionary env = new StringDictionary();
			// Only ssh runs here, so unlike the rsync processes no CWRSYNCHOME is set.
			env["HOME"] = Path.Combine(Environment.CurrentDirectory, "config");
			env["CYGWIN"] = "nontsec";
			// Conversion runs before the username is inserted, so the username reaches ssh
			// unchanged.
			var cmdLine = Util.ConvertWindowsPathsToCygwinPaths(@"-p 422 -i config\.ssh\sshkey -o UserKnownHostsFile=config\.ssh\known_hosts %CS_USERNAME%@files.provider.example echo Validating_SSH_Key");
			cmdLine = cmdLine.Replace("%CS_USERNAME%", Global.UserName);

			if (!RunExternalCommand("Ssh Key Validation Test", @"cygwin\bin\ssh.exe", cmdLine, false, 1, env))
				throw new Exception("Ssh Key Validation Test");
		}

		protected override void DoCleanup()
		{
		}
	}
}
