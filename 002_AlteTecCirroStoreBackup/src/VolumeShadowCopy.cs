/*
 * Takes VSS snapshots of a set of volumes and records in VolumeMappings where each one can be
 * read. The constructor runs the VSS sequence in order: initialise, set context, start the set,
 * add volumes, set state, prepare, snapshot. It then exposes each snapshot as a folder, maps it to
 * a free drive letter, or maps an unsupported volume to itself. Dispose undoes the exposure or
 * drive mappings, deletes the snapshot set and releases the backup components.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Alphaleonis.Win32.Vss;
using NLog;
using AlteTec.CirroStore.Common;

namespace AlteTec.CirroStore.Backup
{
	public class VolumeShadowCopy : IDisposable
	{
		private static Logger logger = LogManager.GetCurrentClassLogger();
		/// <summary>
		/// Flag passed to DefineDosDevice in Dispose to remove a drive mapping instead of creating
		/// one.
		/// </summary>
		private const uint DDD_REMOVE_DEFINITION = 0x00000002;

		/// <summary>
		/// SetLastError lets the Win32Exception created after a failed call read this call's error
		/// code.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern bool DefineDosDevice(
			uint dwFlags,
			string lpDeviceName,
			string lpTargetPath);

		private IVssBackupComponents backup;
		private Guid snapshotSet;
		/// <summary>
		/// Parallel to the constructor's volumes array. Guid.Empty marks a volume that was not
		/// snapshotted.
		/// </summary>
		private Guid[] snapshotIDs;
		private bool exposeSnapshotSupported;
		private bool unexposeSnapshotSupported;
		
		public IDictionary<string, string> VolumeMappings { get; private set; }

		/// <summary>
		/// "C:" becomes "C:\" before the checks. Network drives report false even if VSS would
		/// accept them.
		/// </summary>
		public static bool VolumeSupportsShadowCopy(string volume)
		{
			if (!volume.EndsWith("\\"))
			{
				volume += "\\";
			}

			var implementation = VssUtils.LoadImplementation();
			using (var backupComponents = implementation.CreateVssBackupComponents())
			{
				// don't attempt to use shadow copy on network drives as this will cause issues.
				return !Util.NetworkDrives.Contains(volume) && backupComponents.IsVolumeSupported(volume);
			}
		}

		public VolumeShadowCopy(string[] volumes)
		{
			// Exposing counts as supported unless the platform assembly name contains "WinXP", and
			// unexposing only when it contains "Win2008". The second flag decides which cleanup
			// branch Dispose takes.
			exposeSnapshotSupported = VolumeShadowCopy.CheckExposeSnapshotSupported();
			unexposeSnapshotSupported = VolumeShadowCopy.CheckUnexposeSnapshotSupported();
			snapshotIDs = new Guid[volumes.Length];

			logger.Trace("Loading VSS Implementation");
			var vssImplementation = VssUtils.LoadImplementation();

			logger.Trace("Creating VSS Backup Components");
			backup = vssImplementation.CreateVssBackupComponents();

			logger.Trace("Initializing for backup (null)");
			// null means no saved backup components document is loaded.
			backup.InitializeForBackup(null);

			if (exposeSnapshotSupported)
			{
				logger.Trace("Setting Context for AppRollback");
				// ExposeSnapshot needs a persistent snapshot, which the AppRollback context
				// provides.
				backup.SetContext(VssSnapshotContext.AppRollback);
			}

			logger.Trace("Starting SnapshotSet");
			snapshotSet = backup.StartSnapshotSet();

			logger.Trace("Adding snapshot sets");

			for (var i = 0; i < volumes.Length; i++)
			{
				// These are the same tests as in VolumeSupportsShadowCopy, but the volume strings
				// are used exactly as passed, without adding a trailing backslash.
				if (!Util.NetworkDrives.Contains(volumes[i]) && backup.IsVolumeSupported(volumes[i]))
				{
					logger.Trace("Adding {0} to the volume snapshot set", volumes[i]);
					snapshotIDs[i] = backup.AddToSnapshotSet(volumes[i]);
				}
				else
				{
					logger.Warn("Volume {0} does not support snapshots. Files in use may not be backed up.", volumes[i]);
					snapshotIDs[i] = Guid.Empty;
				}
			}

			logger.Trace("Setting Backup State");
			// Arguments: no component selection, bootable system state, full backup type, no
			// partial file support.
			backup.SetBackupState(false, true, VssBackupType.Full, false);

			logger.Trace("Preparing for Backup");
			using (var async = backup.PrepareForBackup())
			{
				// Each asynchronous VSS step is waited on before the next starts, because
				// DoSnapshotSet must follow a finished PrepareForBackup.
				async.Wait();
			}

			logger.Trace("Doing Snapshot Set");
			using (var async = backup.DoSnapshotSet())
			{
				async.Wait();
			}

			logger.Trace("Exposing Snapshots");
			VolumeMappings = new Dictionary<string, string>();
			exposeSnapshotSupported = VolumeShadowCopy.CheckExposeSnapshotSupported();

			for (var i = 0; i < volumes.Length; i++)
			{
				if (snapshotIDs[i] == Guid.Empty)
				{
					// Self-mapping lets callers look up every volume in VolumeMappings. Dispose
					// skips entries equal to their key.
					VolumeMappings[volumes[i]] = volumes[i];
					logger.Trace("Mapped volume {0} to itself as no snapshotting was supported", volumes[i]);
				}
				else if (exposeSnapshotSupported)
				{
					// The folder is named after the volume's first character, so "C:\" is exposed
					// under ShadowCopyRoot\C\.
					var shadowCopyLocalFolder = Path.Combine(Constants.ShadowCopyRoot, volumes[i][0].ToString()) + "\\";
					// An existing folder must be removed and recreated because exposing needs an
					// empty directory.
					CreateOrClearExposePath(shadowCopyLocalFolder);
					string path;
					try
					{
						path = backup.ExposeSnapshot(snapshotIDs[i], null, VssVolumeSnapshotAttributes.ExposedLocally, shadowCopyLocalFolder);
					}
					catch (Exception ex)
					{
						// The caller gets no object to dispose, so the snapshot set goes now.
						this.Dispose();
						// The original error is kept as the inner exception.
						throw new Exception("Error exposing snapshot " + volumes[i] + " to " + shadowCopyLocalFolder + " : " + ex.Message, ex);
					}
					VolumeMappings[volumes[i]] = path;

					logger.Trace("Mapped shadow of volume {0} to path {1}", volumes[i], path);
				}
				else
				{
					// where exposing is not supported, map the snapshot device to a drive letter
					var driveMapping = Util.FindFreeDriveLetter() + ":";
					var snapshotProperties = backup.GetSnapshotProperties(snapshotIDs[i]);

					if (!DefineDosDevice(0, driveMapping, snapshotProperties.SnapshotDeviceObject))
					{
						// The exception is created before Dispose so it holds this call's error
						// code, not one left by the cleanup calls.
						var exception = new Win32Exception();
						this.Dispose();
						throw new Exception("Error mapping shadow volume to drive: " + exception.Message);
					}
					VolumeMappings[volumes[i]] = driveMapping + "\\";

					logger.Trace("Mapped shadow of volume {0} to drive {1}", volumes[i], driveMapping + @"\");
				}
			}
		}

		/// <summary>
		/// Directory.Delete here is not recursive, so a folder that still has contents is reported
		/// as an error rather than emptied.
		/// </summary>
		private void CreateOrClearExposePath(string exposedPath)
		{
			if (Directory.Exists(exposedPath))
			{
				try
				{
					Directory.Delete(exposedPath);
				}
				catch (Exception ex)
				{
					throw new Exception("Could not remove existing expose path: " + exposedPath + ", Details: " + ex.Message);
				}
			}

			try
			{
				Directory.CreateDirectory(exposedPath);
			}
			catch (Exception ex)
			{
				throw new Exception("Could not create exposed path: " + exposedPath + ", Details: " + ex.Message);
			}
		}

		private static bool CheckExposeSnapshotSupported()
		{
			return !VssUtils.GetPlatformSpecificAssemblyShortName().Contains("WinXP");
		}

		private static bool CheckUnexposeSnapshotSupported()
		{
			var platform = VssUtils.GetPlatformSpecificAssemblyShortName();
			return platform.Contains("Win2008");
		}

		// Disposes of any resources (i.e. to shut down resources)
		public void Dispose()
		{
			// The Win2008 branch unexposes each snapshot through VSS. The other branch removes
			// each DOS device created for a volume mapped to something other than itself.
			if (unexposeSnapshotSupported)
			{
				if (snapshotIDs != null)
				{
					foreach (var snapshotID in snapshotIDs)
					{
						if (snapshotID != Guid.Empty)
						{
							try
							{
								backup.UnexposeSnapshot(snapshotID);
							}
							catch (Exception ex)
							{
								// Errors are only logged, so one failure does not stop the
								// remaining cleanup.
								logger.DebugException("Unexpected error unexposing a snapshot", ex);
							}
						}
					}
				}
			}
			else
			{
				// use DDD to remove the mapped drive
				if (VolumeMappings != null)
				{
					foreach (var originalVolume in VolumeMappings.Keys)
					{
						if (VolumeMappings[originalVolume] != originalVolume)
						{
							// "Q:\" becomes "Q:", the device name form that was passed when the
							// mapping was defined.
							string dosDevice = VolumeMappings[originalVolume].TrimEnd('\\');
							if (DefineDosDevice(DDD_REMOVE_DEFINITION, dosDevice, null))
								logger.Trace("Drive {0} unmapped", originalVolume);
							else
								logger.Debug("Unexpected error removing dos device {0} for snapshot of {1}", dosDevice, originalVolume);
						}
					}
				}

			}

			// When no snapshot set was started, this step is skipped.
			if (snapshotSet != Guid.Empty)
			{
				try
				{
					// The second argument forces deletion of the whole set.
					backup.DeleteSnapshotSet(snapshotSet, true);
				}
				catch (Exception ex)
				{
					logger.DebugException("Unexpected error deleting the snapshot set", ex);
				}
			}

			try
			{
				// The components are released last because every earlier step uses them.
				backup.Dispose();
			}
			catch (Exception ex)
			{
				logger.DebugException("Unexpected error disposing backup components", ex);
			}
		}
	}
}
