using AlteTec.CirroStore.Common;
using AlteTec.CirroStore.Data;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Text.RegularExpressions;

namespace AlteTec.CirroStore.Backup
{
	public class DirectoryListingProcess : CirroStoreProcess
	{
		/// <summary>
		/// Matches one rsync listing line such as "-rwxrwxrwx 44,206 2012/07/03 19:55:59
		/// thread-0139.jpg", giving DirectoryFlag "-", Size "44,206" and Name "thread-0139.jpg".
		/// Singleline lets Name absorb a trailing carriage return, which Trim later removes.
		/// </summary>
		public static Regex regex = new Regex(@"^(?'DirectoryFlag'[d-])[rwx-]{9}\s+(?'Size'[0-9,]+)\s+(?'Year'\d\d\d\d)/(?'Month'\d\d)/(?'Day'\d\d)\s+(?'Hour'\d\d):(?'Minute'\d\d):(?'Second'\d\d)\s+(?'Name'.*)$",
											RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
		public List<RemoteFileInfo> Listing { get; private set; }
		private string baseDirectory;
		public override string ProcessName { get { return "Remote Listing"; } }

		public DirectoryListingProcess(GlobalConfig global, string directory)
			: base(null, global)
		{
			baseDirectory = directory;
		}

		protected override void Initialise()
		{
			base.Initialise();
			// A fresh list is made on each initialisation, and ParseRsyncListingResponse only
			// appends to it.
			Listing = new List<RemoteFileInfo>();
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
			string cmdLine = ConstructRsyncListingArgumentString();

			if (!RunExternalCommand("Rsync Listing", @"cygwin\bin\rsync.exe", cmdLine, false, 1, env))
				throw new Exception("Rsync Listing");

			// Parsing runs only after rsync succeeded, and it reads the output the base class
			// collected in externalCommandResponseBuilder.
			ParseRsyncListingResponse();


		}

		private void ParseRsyncListingResponse()
		{
			//drwxrwxrwx             20 2012/07/10 14:17:31 .
			//drwxrwxrwx            127 2012/07/12 15:40:01 TestBackup1
			//-rwxrwxrwx         44,206 2012/07/03 19:55:59 thread-0139.jpg
			//-rwxrwxrwx         12,685 2012/07/03 19:55:59 thread-0140.jpg
			//-rwxrwxrwx         55,542 2012/07/03 19:55:59 thread-0141.jpg
			//-rwxrwxrwx        483,672 2012/07/03 19:55:59 thread-0142.jpg
			//-rwxrwxrwx        115,773 2012/07/03 19:55:59 thread-0143.jpg
			//-rwxrwxrwx        197,473 2012/07/03 19:55:59 thread-0143-1.jpg
			//-rwxrwxrwx        261,658 2012/07/03 19:55:59 thread-0143-2.jpg
			//-rwxrwxrwx        235,870 2012/07/03 19:55:59 thread-0143-3.jpg

			string rsyncListingResponse = externalCommandResponseBuilder.ToString();
			// Splitting on '\n' alone leaves any '\r' on each line. Lines that are empty or
			// whitespace are skipped below.
			string[] lines = rsyncListingResponse.Split('\n');
			foreach (string line in lines)
			{
				if (!string.IsNullOrWhiteSpace(line))
				{
					Match match = regex.Match(line);
					if (match.Success)
					{
						// an item was entered on a line
						RemoteFileInfo dirItem = new RemoteFileInfo();
						dirItem.IsDirectory = match.Groups["DirectoryFlag"].Value == "d";
						// Commas are thousands separators, so "483,672" becomes 483672.
						dirItem.Size = Convert.ToInt64(match.Groups["Size"].Value.Replace(",", ""));
						// An impossible date or time in the output, such as month 13, makes the
						// DateTime constructor throw and ends parsing.
						dirItem.Date = new DateTime(Convert.ToInt32(match.Groups["Year"].Value), Convert.ToInt32(match.Groups["Month"].Value), Convert.ToInt32(match.Groups["Day"].Value),
							Convert.ToInt32(match.Groups["Hour"].Value), Convert.ToInt32(match.Groups["Minute"].Value), Convert.ToInt32(match.Groups["Second"].Value));
						dirItem.Name = match.Groups["Name"].Value.Trim();
						// The "." entry for the listed directory itself is always dropped. Other
						// dot-names are dropped only when baseDirectory is the empty string, so
						// hidden entries are skipped at the root but kept in subdirectories.
						if (dirItem.Name != "." && (!dirItem.Name.StartsWith(".") || baseDirectory != ""))
						{
							Listing.Add(dirItem);
						}
					}
					else
					{
						// Lines that don't match are logged and skipped rather than failing the
						// run.
						logger.Warn("Could not parse line of output: " + line);
					}
				}
			}
		}

		private string ConstructRsyncListingArgumentString()
		{
			// Given only a source, rsync prints a listing instead of copying. The trailing slash
			// makes it list the directory's contents. With baseDirectory "" the source is "all/",
			// and with "/photos" it is "all/photos/".
			string rsyncArgs = @"--rsh=""cygwin\bin\ssh.exe -p 422 -i config\.ssh\sshkey -o UserKnownHostsFile=config\.ssh\known_hosts"" ""%CS_USERNAME%@files.provider.example::all%CS_REMOTE_PATH%/""";
			rsyncArgs = rsyncArgs.Replace("%CS_REMOTE_PATH%", baseDirectory);
			rsyncArgs = rsyncArgs.Replace("%CS_USERNAME%", Global.UserName);
			// Unlike the ssh processes, the remote path is inserted before conversion, so it
			// passes through ConvertWindowsPathsToCygwinPaths too.
			rsyncArgs = Util.ConvertWindowsPathsToCygwinPaths(rsyncArgs);

			return rsyncArgs;
		}

		protected override void DoCleanup()
		{
		}
	}
}
