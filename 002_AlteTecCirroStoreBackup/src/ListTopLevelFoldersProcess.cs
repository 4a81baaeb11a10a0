/*
 * Collects the names of entries directly under the remote "daily/" area by running rsync in
 * listing mode. DoProcess runs the command, throws on failure, then parses the captured output
 * into TopLevelFolders. The list is rebuilt in Initialise, so each run starts empty.
 */
using AlteTec.CirroStore.Common;
using AlteTec.CirroStore.Data;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Text.RegularExpressions;

namespace AlteTec.CirroStore.Backup
{
	public class ListTopLevelFoldersProcess : CirroStoreProcess
	{
		/// <summary>
		/// The pattern is identical to DirectoryListingProcess.regex. Only its Name group is used
		/// here.
		/// </summary>
		public static Regex regex = new Regex(@"^(?'DirectoryFlag'[d-])[rwx-]{9}\s+(?'Size'[0-9,]+)\s+(?'Year'\d\d\d\d)/(?'Month'\d\d)/(?'Day'\d\d)\s+(?'Hour'\d\d):(?'Minute'\d\d):(?'Second'\d\d)\s+(?'Name'.*)$",
											RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
		public List<string> TopLevelFolders { get; private set; }
		public override string ProcessName { get { return "List Top Level Folders"; } }

		public ListTopLevelFoldersProcess(GlobalConfig global)
			: base(null, global)
		{
		}

		protected override void Initialise()
		{
			base.Initialise();
			TopLevelFolders = new List<string>();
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
			string cmdLine = ConstructRsyncListTopLevelFoldersArgumentString();

			if (!RunExternalCommand("Rsync Top Level Folder Listing", @"cygwin\bin\rsync.exe", cmdLine, false, 1, env))
				throw new Exception("Rsync Top Level Folder Listing");

			ParseRsyncListingResponse();
		}

		private void ParseRsyncListingResponse()
		{
			//drwxrwxrwx             20 2012/07/10 14:17:31 .
			//drwxrwxrwx            127 2012/07/12 15:40:01 TestBackup1

			string rsyncListingResponse = externalCommandResponseBuilder.ToString();
			// Lines split on '\n' keep any '\r', which Trim on the name removes. Blank lines are
			// skipped.
			string[] lines = rsyncListingResponse.Split('\n');
			foreach (string line in lines)
			{
				if (!string.IsNullOrWhiteSpace(line))
				{
					Match match = regex.Match(line);
					if (match.Success)
					{
						// an item was entered on a line
						string topLevelFolderName = match.Groups["Name"].Value.Trim();
						// Every dot-name, including the "." self-entry, is skipped here regardless
						// of location.
						if (topLevelFolderName != "." && !topLevelFolderName.StartsWith("."))
						{
							// DirectoryFlag is not checked, so a plain file under "daily/" is also
							// added as a name.
							TopLevelFolders.Add(topLevelFolderName);
						}
					}
					else
					{
						// Unparsable lines are only logged. A run that yields no matches ends with
						// an empty list, not an error.
						logger.Warn("Could not parse line of output: " + line);
					}
				}
			}
		}

		private string ConstructRsyncListTopLevelFoldersArgumentString()
		{
			// The trailing slash makes rsync list the contents of "daily" rather than the entry
			// for "daily" itself.
			string rsyncArgs = @"--rsh=""cygwin\bin\ssh.exe -p 422 -i config\.ssh\sshkey -o UserKnownHostsFile=config\.ssh\known_hosts"" ""%CS_USERNAME%@files.provider.example::daily/""";
			rsyncArgs = rsyncArgs.Replace("%CS_USERNAME%", Global.UserName);
			rsyncArgs = Util.ConvertWindowsPathsToCygwinPaths(rsyncArgs);

			return rsyncArgs;
		}

		protected override void DoCleanup()
		{
		}
	}
}
