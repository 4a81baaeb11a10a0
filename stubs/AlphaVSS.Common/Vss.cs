// Stand-in for Alphaleonis.Win32.Vss (AlphaVSS), the .NET wrapper of the Windows Volume Shadow Copy
// service, with only the members VolumeShadowCopy calls. This host has no shadow copies: no volume is
// supported, the calls made for a snapshot set of unsupported volumes succeed and do nothing, and the
// calls that need a snapshot throw NotSupportedException.
using System;

namespace Alphaleonis.Win32.Vss
{
	public enum VssSnapshotContext { AppRollback }

	public enum VssBackupType { Full }

	public enum VssVolumeSnapshotAttributes { ExposedLocally }

	public class VssSnapshotProperties
	{
		public string SnapshotDeviceObject { get; set; }
	}

	public interface IVssAsync : IDisposable
	{
		void Wait();
	}

	public interface IVssImplementation
	{
		IVssBackupComponents CreateVssBackupComponents();
	}

	public interface IVssBackupComponents : IDisposable
	{
		void InitializeForBackup(string xml);
		void SetContext(VssSnapshotContext context);
		Guid StartSnapshotSet();
		bool IsVolumeSupported(string volumeName);
		Guid AddToSnapshotSet(string volumeName);
		void SetBackupState(bool selectComponents, bool backupBootableSystemState, VssBackupType backupType, bool partialFileSupport);
		IVssAsync PrepareForBackup();
		IVssAsync DoSnapshotSet();
		string ExposeSnapshot(Guid snapshotId, string pathFromRoot, VssVolumeSnapshotAttributes attributes, string expose);
		VssSnapshotProperties GetSnapshotProperties(Guid snapshotId);
		void UnexposeSnapshot(Guid snapshotId);
		void DeleteSnapshotSet(Guid snapshotSetId, bool forceDelete);
	}

	public static class VssUtils
	{
		/// <summary>Neither "WinXP" nor "Win2008": not a Windows platform.</summary>
		public static string GetPlatformSpecificAssemblyShortName()
		{
			return "AlphaVSS.None";
		}

		public static IVssImplementation LoadImplementation()
		{
			return new NoShadowCopyImplementation();
		}

		private class NoShadowCopyImplementation : IVssImplementation
		{
			public IVssBackupComponents CreateVssBackupComponents()
			{
				return new NoShadowCopyBackupComponents();
			}
		}

		private class Done : IVssAsync
		{
			public void Wait() { }
			public void Dispose() { }
		}

		private class NoShadowCopyBackupComponents : IVssBackupComponents
		{
			public void InitializeForBackup(string xml) { }
			public void SetContext(VssSnapshotContext context) { }
			public Guid StartSnapshotSet() { return Guid.NewGuid(); }
			public bool IsVolumeSupported(string volumeName) { return false; }
			public void SetBackupState(bool selectComponents, bool backupBootableSystemState, VssBackupType backupType, bool partialFileSupport) { }
			public IVssAsync PrepareForBackup() { return new Done(); }
			public IVssAsync DoSnapshotSet() { return new Done(); }
			public void DeleteSnapshotSet(Guid snapshotSetId, bool forceDelete) { }
			public void Dispose() { }

			public Guid AddToSnapshotSet(string volumeName) { throw NoSnapshots(); }
			public string ExposeSnapshot(Guid snapshotId, string pathFromRoot, VssVolumeSnapshotAttributes attributes, string expose) { throw NoSnapshots(); }
			public VssSnapshotProperties GetSnapshotProperties(Guid snapshotId) { throw NoSnapshots(); }
			public void UnexposeSnapshot(Guid snapshotId) { throw NoSnapshots(); }

			private static Exception NoSnapshots()
			{
				return new NotSupportedException("No volume supports shadow copies on this host");
			}
		}
	}
}
