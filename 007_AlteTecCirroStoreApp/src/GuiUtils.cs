using System;
using System.Collections.Generic;
using System.Linq;
using NLog;

namespace AlteTec.CirroStore.App
{
    public static class GuiUtils
    {
        static Logger logger = LogManager.GetCurrentClassLogger();

        public static bool PerformNetworkMappingChecks(string folder, List<Common.NetworkMapping> networkMappings)
        {
            // Assumes a rooted local path at least three characters long, e.g. "Z:\data" gives
            // "Z:\"; a shorter folder throws.
            string drive = folder.Substring(0, 3);
            var volume = Common.Util.GetEffectiveVolumeNameForFolder(folder);
            
            if (Common.Util.NetworkDrives.Contains(drive))
            {
                // We need to check that there's a mapping for this network drive, and that it's valid
                using (var client = Client.ServiceInterface.NewClient())
                {
                    // Mappings are keyed by volume name, not drive letter, so a volume remounted
                    // under another letter reuses its saved credentials. NetworkMapping is a struct, so
                    // with no saved mapping FirstOrDefault gives a new, empty one.
                    var map = networkMappings.FirstOrDefault(m => m.VolumeName == volume);
                    map.LocalDrive = drive;
                    map.VolumeName = volume;
                    map.NetworkPath = Common.Util.GetPathOfMappedDrive(drive);

                    // test the mapping
                    string error = client.TestMapping(map);

                    // if there's an error, retry with the drive's current user and no password;
                    // if that also fails, show the dialog to the user to allow them to enter/update the password
                    if (!string.IsNullOrWhiteSpace(error))
                    {
                        logger.Info("Attempt to mount {0} to {1} with username {2} and {3} password returned error: {4}", map.NetworkPath, map.LocalDrive, map.Username ?? "Anonymous", string.IsNullOrWhiteSpace(map.EncryptedPassword) ? "no" : "saved", error);
                        map.Username = Common.Util.GetUsernameOfMappedDrive(drive);
                        // The saved password is cleared so the retry runs with no password.
                        map.EncryptedPassword = null;
                        map.Password = null;

                        error = client.TestMapping(map);

                        if (!string.IsNullOrWhiteSpace(error))
                        {
                            logger.Info("Attempt to mount {0} to {1} with username {2} and no password returned error: {3}", map.NetworkPath, map.LocalDrive, map.Username, error);
                            var form = new NetworkDriveConnectForm();
                            form.Username = map.Username;
                            form.LocalDrive = map.LocalDrive;
                            form.NetworkPath = map.NetworkPath;

                            do
                            {
                                var result = form.ShowDialog();

                                // Cancelling returns false and leaves networkMappings unchanged.
                                if (result != System.Windows.Forms.DialogResult.OK)
                                {
                                    form.Dispose();
                                    return false;
                                }

                                map.Username = form.Username;
                                map.Password = form.Password;

                                // try again with the supplied username/password
                                error = client.TestMapping(map);

                                // Success is logged only when the error is null; an empty or
                                // whitespace error logs "failed" with nothing after it, yet still
                                // ends the loop.
                                logger.Info("Attempt to mount {0} to {1} with username {2} and supplied password {3}{4}.", map.NetworkPath, map.LocalDrive, map.Username, error == null ? "succeeded" : "failed with error: ", error);

                                // The error is passed to the form so the next dialog can show why
                                // the last attempt failed.
                                form.Error = error;
                            } while (!string.IsNullOrWhiteSpace(error));
                            form.Dispose();
                        }
                    }

                    // delete old mapping that's for this drive
                    networkMappings.RemoveAll(m => m.VolumeName == volume);
                    
                    // add/re-add the mapping to the collection of mappings
                    networkMappings.Add(map);
                }
            }
            // Folders not on a network drive always pass without any check.
            return true;
        }
    }
}
