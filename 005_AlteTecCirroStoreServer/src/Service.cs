using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Linq;
using System.ServiceProcess;
using System.ComponentModel;
using System.Configuration.Install;
using System.Net.Security;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32.TaskScheduler;
using AlteTec.CirroStore.Service;
using AlteTec.CirroStore.Client;
using AlteTec.CirroStore.Client.RemoteService;

namespace AlteTec.CirroStore.Server
{
    /// <summary>
    /// Hosts CirroStoreService over WCF, either under the service control manager or, with
    /// "-console", in a console window.
    /// </summary>
    public class Service : ServiceBase
    {   
        public static ServiceHost serviceHost = null;

        static void Main(string[] args)
        {
            // set the working directory to same directory where the EXE file is located
            Directory.SetCurrentDirectory(System.Windows.Forms.Application.StartupPath);

            // In console mode no message pump thread is started, unlike OnStart.
            if (args.Contains("-console")) {
                // used for debugging, run as a console application
                using (serviceHost = new ServiceHost(new CirroStoreService()))
                {
                    serviceHost.Open();
                    System.Console.WriteLine("Press <Enter> to terminate the Host application.");
                    System.Console.ReadLine();
                }
            } else {
                // used to run as Windows Service
                ServiceBase.Run(new Service());
            }
        }

        public Service()
        {
            // This must match the ServiceName set in ProjectInstaller and the name passed to
            // ServiceController during install.
            this.ServiceName = "CirroStore";
        }

        #region Control Methods

        protected override void OnStart(string[] args)
        {
            // serviceHost is static and survives a stop/start cycle, so any host left from an
            // earlier start is closed before a new one opens.
            if (serviceHost != null)
            {
                serviceHost.Close();
            }
            
            // create WCF service host (open its port for communication)
            serviceHost = new ServiceHost(new CirroStoreService());
            serviceHost.Open();
            // create a message pump to process Windows Forms messages, for example from FileSystemWatcher
            new Thread(new ThreadStart(RunMessagePump)).Start();
        }

        protected override void OnStop()
        {
            if (serviceHost != null)
            {
                // shutdown WCF (stop people from making requests to it)
                try
                {
                    // The host was built from a single instance, so SingletonInstance returns that
                    // same object. Any failure in Shutdown is swallowed so the host below is still
                    // closed.
                    CirroStoreService service = serviceHost.SingletonInstance as CirroStoreService;
                    service.Shutdown();
                }
                catch {
                    // keep shutting down anyway
                }
                // close the WCF port
                serviceHost.Close();
                // set to null, we shouldn't need it anymore
                serviceHost = null;
            }

            // exit application
            System.Windows.Forms.Application.Exit();
        }

        protected override void OnShutdown()
        {
            // Windows calls OnShutdown instead of OnStop at system shutdown, so the same cleanup
            // runs here.
            base.OnShutdown();
            // same as OnStop, do the same thing
            OnStop();
        }

        /// <summary>
        /// Runs Windows Forms in its own thread. Used to process events from FileSystemWatcher and just in
        /// case the WCF service needs it, too.
        /// </summary>
        private void RunMessagePump()
        {
            HiddenForm form = new HiddenForm();
            // This runs on the new thread and reads the static serviceHost, which OnStart opened
            // before starting the thread.
            form.Service = serviceHost.SingletonInstance as CirroStoreService;
            // This blocks the thread until Application.Exit in OnStop ends the message loop.
            System.Windows.Forms.Application.Run(form);
        }

        #endregion
    }

    /// <summary>
    /// Registers the service to run as LocalSystem with automatic start, and hooks the install and
    /// uninstall steps.
    /// </summary>
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        private System.ServiceProcess.ServiceProcessInstaller process;
        private System.ServiceProcess.ServiceInstaller service;

        public ProjectInstaller()
        {
            process = new System.ServiceProcess.ServiceProcessInstaller();
            process.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            service = new System.ServiceProcess.ServiceInstaller();
            service.ServiceName = "CirroStore";
            service.Description = "Backup utility for use with AlteTec backup hosting";
            service.DisplayName = "AlteTec CirroStore";
            service.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            service.Committed += service_Committed;
            service.BeforeUninstall += service_BeforeUninstall;
            service.AfterUninstall += service_AfterUninstall;
            Installers.Add(process);
            Installers.Add(service);
        }

        // uninstall: remove CirroStore backup tasks
        void service_AfterUninstall(object sender, InstallEventArgs e)
        {
            try
            {
                using (TaskService tService = new TaskService())
                {
                    // Collect the names first and delete in a second pass, because deleting inside
                    // the foreach would change the task collection while it is being enumerated.
                    List<string> toDelete = new List<string>();
                    foreach (Microsoft.Win32.TaskScheduler.Task task in tService.RootFolder.Tasks)
                    {
                        // Only root-folder tasks whose names start with "CirroStore." are removed.
                        // Tasks in subfolders are not touched.
                        if (task.Name.StartsWith("CirroStore."))
                        {
                            toDelete.Add(task.Name);
                        }
                    }

                    foreach (string taskName in toDelete)
                    {
                        tService.RootFolder.DeleteTask(taskName);
                    }
                }
            }
            catch { 
                // don't worry about if it fails here, the worst that could happen is the daily backup doesn't
                // run. Not worth the installer failing.
            }
        }

        // install: reconstruct scheduled tasks, launch client app
        void service_Committed(object sender, EventArgs e)
        {           
            // start service since Windows will not after install
            try
            {
                using (System.ServiceProcess.ServiceController sc = new System.ServiceProcess.ServiceController("CirroStore"))
                {
                    sc.Start();
                    // If Running is not reached within 100 seconds this throws, which the catch
                    // below reports and rethrows.
                    sc.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Running, TimeSpan.FromSeconds(100.0));
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Error starting service: "+ex.Message+"\n\n"+ex.StackTrace);
                // Rethrowing fails the install, since the later steps need a running service.
                throw;
            }

            // Install step (after the service is created): fixup any scheduled backup tasks
            try
            {
                using (CirroStoreServiceClient service = ServiceInterface.NewClient())
                {
                    service.ReconstructScheduledTasks();
                }
            }
            catch (Exception ex)
            {
                // There is no rethrow here, so the install still completes and only the schedule
                // needs reconfiguring.
                System.Windows.Forms.MessageBox.Show("Error reconstructing scheduled tasks: "+ex.Message+"\n\nYou will need to reconfigure your backup schedule!\n\n" + ex.StackTrace);
            }

            // start client application
            Directory.SetCurrentDirectory(Context.Parameters["targ"]);
            // Start app in unelevated mode, even if they install it, we still want unelevated privileges
            ProcessStartInfo startInfo = new ProcessStartInfo("unelevate.exe", "AlteTec.CirroStore.App.exe");
            // The window is hidden, so only the app started through unelevate.exe is seen.
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            Process.Start(startInfo);
        }

        // uninstall: shutdown proxy, kill client process
        void service_BeforeUninstall(object sender, EventArgs e)
        {
            // tell service to shutdown on host-side (stop the proxy application which may prevent clean uninstall)
            try
            {
                using (CirroStoreServiceClient service = ServiceInterface.NewClient())
                {
                    service.Shutdown();
                }
            }
            catch { }

            // kill client app
            IEnumerable<Process> processes = Process.GetProcessesByName("AlteTec.CirroStore.App");
            // Both the desktop app and the backup monitor are killed before uninstall.
            processes = processes.Concat(Process.GetProcessesByName("AlteTec.CirroStore.BackupMonitor"));
            foreach (Process process in processes)
            {
                try
                {
                    // Kill can throw if the process has already exited or access is denied. Each
                    // failure is ignored so the remaining processes are still tried.
                    process.Kill();
                }
                catch { }
            }
        }
    }
}
