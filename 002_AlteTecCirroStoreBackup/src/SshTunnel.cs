using NLog;
using AlteTec.CirroStore.Common;
using System;
using System.Diagnostics;

namespace AlteTec.CirroStore.Backup
{
	/// <summary>
	/// Runs ssh in the background for as long as this object lives, forwarding local port 873 to
	/// port 422 on the server side.
	/// </summary>
	public class SshTunnel : IDisposable
	{
		private static Logger logger = LogManager.GetCurrentClassLogger();

		private Process sshProcess;

		public SshTunnel(DataReceivedEventHandler outputDataHandler, DataReceivedEventHandler errorDataHandler)
		{
			logger.Info("SSH: Opening Secure Connection to AlteTec");
			ProcessStartInfo psi = new ProcessStartInfo();
			psi.FileName = @"cygwin\bin\ssh.exe";
			psi.Arguments = Util.ConvertWindowsPathsToCygwinPaths(@"-N -L 873:localhost:422 files.provider.example -i config\.ssh\sshkey -o UserKnownHostsFile=config\.ssh\known_hosts");
			psi.CreateNoWindow = true;
			psi.RedirectStandardError = true;
			psi.RedirectStandardOutput = true;
			psi.UseShellExecute = false;
			psi.ErrorDialog = false;
			// HOME is relative here, unlike the absolute config path the other processes use.
			psi.EnvironmentVariables["HOME"] = "config";
			logger.Info("SSH: Executing command line: " + psi.FileName + " " + psi.Arguments);

			sshProcess = new Process();
			sshProcess.StartInfo = psi;

			sshProcess.OutputDataReceived += outputDataHandler;
			sshProcess.ErrorDataReceived += errorDataHandler;

			// Asynchronous reads start only after Start and only work because output is redirected
			// with UseShellExecute off.
			sshProcess.Start();
			sshProcess.BeginOutputReadLine();
			sshProcess.BeginErrorReadLine();
		}

		public void Dispose()
		{
			// ssh runs in the foreground (no -f), so the started process is the tunnel and Kill
			// ends it. Kill throws if the process has already exited, so it is skipped then.
			if (!sshProcess.HasExited)
				sshProcess.Kill();
			sshProcess.Close();
			sshProcess.Dispose();
		}
	}
}
