// Stand-in for aejw.Network.NetworkDrive, outside code that maps a Windows network share to a
// drive letter. No package serves it and this host has no drive letters, so mapping always fails
// with an exception that says so; only the members NetworkShareManager calls are here.
using System;

namespace aejw.Network
{
    public class NetworkDrive
    {
        public string LocalDrive { get; set; }
        public string ShareName { get; set; }
        public bool Persistent { get; set; }
        public bool SaveCredentials { get; set; }

        public void MapDrive()
        {
            MapDrive(null, null);
        }

        public void MapDrive(string username)
        {
            MapDrive(username, null);
        }

        public void MapDrive(string username, string password)
        {
            throw new InvalidOperationException("Cannot map " + ShareName + " to " + LocalDrive + ": this host has no drive letters");
        }

        public void UnMapDrive()
        {
            throw new InvalidOperationException("Cannot unmap " + LocalDrive + ": this host has no drive letters");
        }
    }
}
