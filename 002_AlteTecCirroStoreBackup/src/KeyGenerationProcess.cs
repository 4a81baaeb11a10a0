/*
 * Creates a new key pair without a passphrase at config\.ssh\sshkey using Cygwin ssh-keygen.
 * DoPreparations removes both old key files first so ssh-keygen finds nothing to overwrite.
 * DoProcess throws if the command fails.
 */
using AlteTec.CirroStore.Data;
using System;
using System.IO;

namespace AlteTec.CirroStore.Backup
{
	public class KeyGenerationProcess : CirroStoreProcess
	{
		public override string ProcessName { get { return "Key Generation"; } }

		public KeyGenerationProcess(GlobalConfig global) : base(null, global) { }

		protected override void DoPreparations()
		{
			if (File.Exists(@"config\.ssh\sshkey"))
				File.Delete(@"config\.ssh\sshkey");
			if (File.Exists(@"config\.ssh\sshkey.pub"))
				File.Delete(@"config\.ssh\sshkey.pub");
		}

		protected override void DoProcess()
		{
			// -N "" gives an empty passphrase, so later ssh and rsync runs can use the key without
			// a prompt.
			string cmdParameters = @"-N """" -f config\.ssh\sshkey";
			// Forward slashes give ssh-keygen a path Cygwin accepts.
			cmdParameters = cmdParameters.Replace('\\', '/');

			if (!RunExternalCommand("Generate Keys", @"cygwin\bin\ssh-keygen.exe", cmdParameters, false, 1, null))
				throw new Exception("Key Generation");
		}

		protected override void DoCleanup()
		{
		}
	}
}
