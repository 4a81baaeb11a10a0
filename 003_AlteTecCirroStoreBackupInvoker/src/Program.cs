/*
 * Command-line entry point that opens a CirroStore service client and either starts a backup for a
 * named profile or aborts the active process. It returns 0 once the call completes and -1 for bad
 * arguments, an unreachable service or any other exception.
 */
using System;
using System.ServiceModel;
using AlteTec.CirroStore.Client;

namespace AlteTec.CirroStore.BackupInvoker {
    internal class Program {

        private static int Main(string[] args)
        {
            try
            {
                // The client is disposed when the block exits, including through the early
                // returns.
                using (var ctr = ServiceInterface.NewClient())
                {
                    // Matching is exact and case-sensitive, so "/START" or extra arguments fall
                    // through to the usage message.
                    if (args.Length == 2 && args[0] == "/start")
                    {
                        var profile = args[1];
                        ctr.StartBackup(profile);
                        return 0;
                    }
                    else if (args.Length == 1 && args[0] == "/stop")
                    {
                        ctr.AbortActiveProcess("Process stopped by scheduler");
                        return 0;
                    }
                    else
                    {
                        Console.Error.WriteLine(
"Usage: AlteTec.CirroStore.BackupInvoker.exe /start [ProfileName]\nor\nAlteTec.CirroStore.BackupInvoker.exe /stop");
                        return -1;
                    }
                }
            }
            catch (Exception ex) when (ex is CommunicationObjectFaultedException || ex is EndpointNotFoundException)
            {
                // A faulted channel, or under Mono (HTTP) no service listening, is taken to mean the
                // service is not running.
                Console.Error.WriteLine(
                    "Unable to contact CirroStore service, please ensure it is running and try again");
                return -1;
            }
            catch (Exception ex)
            {
                // Only the message is printed; the stack trace is dropped.
                Console.Error.WriteLine("Unhandled exception: " + ex.Message);
                return -1;
            }
        }
    }
}
