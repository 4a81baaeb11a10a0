/*
 * Maps and unmaps network shares to local drive letters through the NetworkDrive class. It checks
 * Common.Util.NetworkDrives first, so mounting leaves an already-listed letter alone and
 * unmounting touches only listed letters. Each mapping is handled on its own: an exception is
 * logged as a warning and the loop moves on to the next one. TestMapping maps a share and unmaps
 * it straight away, returning the error text or null.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using aejw.Network;
using NLog;

namespace AlteTec.CirroStore.Data
{
    public class NetworkShareManager
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// A null collection is a no-op.
        /// </summary>
        public static void UnmountNetworkShares(IEnumerable<Common.NetworkMapping> networkMappings)
        {
            if (networkMappings != null)
            {
                foreach (Common.NetworkMapping networkMapping in networkMappings)
                {
                    try
                    {
                        // A letter not currently listed as a network drive is skipped, so
                        // unmounting a share that was never mounted raises no error.
                        if (Common.Util.NetworkDrives.Contains(networkMapping.LocalDrive))
                        {
                            NetworkDrive drive = new NetworkDrive();
                            drive.LocalDrive = networkMapping.LocalDrive;
                            drive.ShareName = networkMapping.NetworkPath;
                            drive.UnMapDrive();
                        }
                    }
                    catch(Exception ex)
                    {
                        logger.WarnException("Error unmounting " + networkMapping.NetworkPath + " from " + networkMapping.LocalDrive, ex);
                    }
                }
            }
        }

        /// <summary>
        /// Credentials are chosen by what the mapping holds. With no username, it maps with none.
        /// With a username but no encrypted password, it maps with the username alone. Otherwise
        /// the password is decrypted and passed with the username.
        /// </summary>
        public static void MountNetworkShares(IEnumerable<Common.NetworkMapping> networkMappings)
        {
            if (networkMappings != null)
            {
                foreach (Common.NetworkMapping networkMapping in networkMappings)
                {
                    try
                    {
                        // A letter already in use is left untouched, even if it points at a
                        // different share, and nothing is logged.
                        if (!Common.Util.NetworkDrives.Contains(networkMapping.LocalDrive))
                        {
                            NetworkDrive drive = new NetworkDrive();
                            drive.LocalDrive = networkMapping.LocalDrive;
                            drive.ShareName = networkMapping.NetworkPath;

                            if (string.IsNullOrEmpty(networkMapping.Username))
                                drive.MapDrive();
                            else if (string.IsNullOrEmpty(networkMapping.EncryptedPassword))
                                drive.MapDrive(networkMapping.Username);
                            else
                            {
                                string password = Common.Util.DecryptString(networkMapping.EncryptedPassword);
                                drive.MapDrive(networkMapping.Username, password);
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        // The warning states only whether a saved password exists, never the
                        // password itself.
                        logger.WarnException("Error mounting " + networkMapping.NetworkPath + " to " + networkMapping.LocalDrive + " with username: " + networkMapping.Username + " and " + 
                            (networkMapping.EncryptedPassword != null ? "a saved password." : "no password."), ex);
                    }
                }
            }
        }
        
        /// <summary>
        /// Returns null on success and also when the letter is already a network drive, in which
        /// case no mapping is attempted. Any exception from mapping or unmapping is returned as its
        /// message.
        /// </summary>
        public static string TestMapping(Common.NetworkMapping mapping)
        {
            try
            {
                if (Common.Util.NetworkDrives.Contains(mapping.LocalDrive))
                    return null; //Can't map as this drive is allready in use.

                NetworkDrive drive = new NetworkDrive();
                drive.LocalDrive = mapping.LocalDrive;
                drive.ShareName = mapping.NetworkPath;
                drive.Persistent = false;
                drive.SaveCredentials = false;

                // A plain-text Password that is not blank takes precedence over EncryptedPassword.
                // With a username but neither password, the username is used alone.
                if (string.IsNullOrEmpty(mapping.Username))
                    drive.MapDrive();
                else if (!string.IsNullOrWhiteSpace(mapping.Password))//Password has been supplied in plaintext so use that
                    drive.MapDrive(mapping.Username, mapping.Password);
                else if (!string.IsNullOrEmpty(mapping.EncryptedPassword))
                {
                    string password = Common.Util.DecryptString(mapping.EncryptedPassword);
                    drive.MapDrive(mapping.Username, password);
                }
                else
                    drive.MapDrive(mapping.Username);
                // Runs only after a successful map; if mapping throws, this is skipped and the
                // message is returned.
                drive.UnMapDrive();
            }
            catch (Exception ex)
            {
                return ex.Message;
            }

            return null;
        }


    }
}
