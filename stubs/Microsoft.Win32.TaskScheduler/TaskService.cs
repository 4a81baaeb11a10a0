// Stand-in for Microsoft.Win32.TaskScheduler (NuGet TaskScheduler 2.12.2), the wrapper around the
// Windows Task Scheduler service, which this host lacks. Only the members that SchedulingManager
// (Service) and ProjectInstaller (Server) call are here. Registered tasks are kept in
// config/scheduled-tasks.xml under the working folder (the install folder); NextRunTime is worked
// out from each task's triggers; nothing is ever run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace Microsoft.Win32.TaskScheduler
{
    public class TaskService : IDisposable
    {
        public TaskFolder RootFolder { get { return new TaskFolder(); } }

        public TaskDefinition NewTask() { return new TaskDefinition(); }

        /// <summary>The registered task of that name, or null.</summary>
        public Task GetTask(string taskPath)
        {
            return TaskFolder.Load().FirstOrDefault(t => t.Name == taskPath.TrimStart('\\'));
        }

        /// <summary>
        /// Empty here; the library's TaskService releases its connection to the Task Scheduler
        /// service on Dispose, and this stub holds no connection.
        /// </summary>
        public void Dispose() { }
    }

    public class TaskFolder
    {
        private static readonly string StoreFile = Path.Combine("config", "scheduled-tasks.xml");
        private static readonly object storeLock = new object();

        public IEnumerable<Task> Tasks { get { return Load(); } }

        /// <summary>Registers the task, replacing one of the same name.</summary>
        public Task RegisterTaskDefinition(string path, TaskDefinition definition)
        {
            lock (storeLock)
            {
                List<Task> tasks = Load();
                tasks.RemoveAll(t => t.Name == path);
                Task task = new Task { Name = path, Definition = definition };
                tasks.Add(task);
                Save(tasks);
                return task;
            }
        }

        public void DeleteTask(string Name, bool exceptionOnNotExists = true)
        {
            lock (storeLock)
            {
                List<Task> tasks = Load();
                if (tasks.RemoveAll(t => t.Name == Name) == 0)
                {
                    if (exceptionOnNotExists)
                        throw new FileNotFoundException("The task does not exist", Name);
                    return;
                }
                Save(tasks);
            }
        }

        internal static List<Task> Load()
        {
            lock (storeLock)
            {
                if (!File.Exists(StoreFile))
                    return new List<Task>();
                using (FileStream stream = File.OpenRead(StoreFile))
                    return (List<Task>)new DataContractSerializer(typeof(List<Task>)).ReadObject(stream);
            }
        }

        private static void Save(List<Task> tasks)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(StoreFile));
            using (FileStream stream = File.Create(StoreFile))
                new DataContractSerializer(typeof(List<Task>)).WriteObject(stream, tasks);
        }
    }

    [DataContract(Namespace = "")]
    public class Task
    {
        [DataMember] public string Name { get; internal set; }
        [DataMember] public TaskDefinition Definition { get; internal set; }

        /// <summary>The earliest next time of the task's triggers, DateTime.MinValue when none has one.</summary>
        public DateTime NextRunTime
        {
            get
            {
                // The library reads this value from the Task Scheduler service; this stub works it
                // out on each read from the stored triggers against the local time of that read.
                DateTime now = DateTime.Now;
                var times = Definition.Triggers.Select(t => t.NextRunAfter(now)).Where(t => t != DateTime.MinValue);
                return times.Any() ? times.Min() : DateTime.MinValue;
            }
        }
    }

    [DataContract(Namespace = "")]
    public class TaskDefinition
    {
        [DataMember] public TriggerCollection Triggers { get; private set; }
        [DataMember] public ActionCollection Actions { get; private set; }
        [DataMember] public TaskSettings Settings { get; private set; }

        internal TaskDefinition()
        {
            Triggers = new TriggerCollection();
            Actions = new ActionCollection();
            Settings = new TaskSettings();
        }
    }

    [DataContract(Namespace = "")]
    public class TaskSettings
    {
        [DataMember] public bool DisallowStartIfOnBatteries { get; set; }
        [DataMember] public bool StopIfGoingOnBatteries { get; set; }
        [DataMember] public bool RunOnlyIfIdle { get; set; }
        [DataMember] public IdleSettings IdleSettings { get; private set; }

        internal TaskSettings()
        {
            DisallowStartIfOnBatteries = true;
            StopIfGoingOnBatteries = true;
            IdleSettings = new IdleSettings { IdleDuration = TimeSpan.FromMinutes(10), WaitTimeout = TimeSpan.FromHours(1) };
        }
    }

    [DataContract(Namespace = "")]
    public class IdleSettings
    {
        [DataMember] public TimeSpan IdleDuration { get; set; }
        [DataMember] public TimeSpan WaitTimeout { get; set; }
    }

    [CollectionDataContract(Namespace = "")]
    public class ActionCollection : List<Action> { }

    [DataContract(Namespace = "")]
    [KnownType(typeof(ExecAction))]
    public abstract class Action { }

    [DataContract(Namespace = "")]
    public class ExecAction : Action
    {
        [DataMember] public string Path { get; set; }
        [DataMember] public string Arguments { get; set; }
        [DataMember] public string WorkingDirectory { get; set; }

        public ExecAction(string path, string arguments = null, string workingDirectory = null)
        {
            Path = path;
            Arguments = arguments;
            WorkingDirectory = workingDirectory;
        }
    }
}
