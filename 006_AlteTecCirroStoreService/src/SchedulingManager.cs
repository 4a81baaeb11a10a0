using System;
using System.IO;
using Microsoft.Win32.TaskScheduler;
using AlteTec.CirroStore.Common;

namespace AlteTec.CirroStore.Service
{
	/// <summary>
	/// Keeps each profile's Windows scheduled tasks: the start task (StartScheduledTaskPrefix + profile)
	/// runs the backup invoker with "/start profile", and for a daily schedule the stop task
	/// (StopScheduledTaskPrefix + profile) runs it with "/stop" at the stop hour.
	/// </summary>
	public static class SchedulingManager
	{
		public static void SetDailyScheduledTask(string profile, int[] startHours, int stopHour, bool includeWeekends)
		{
			using (TaskService ts = new TaskService())
			{
				RemoveScheduledTask(ts, profile);

				TaskDefinition start = NewInvokerTask(ts, "/start \"" + profile + "\"");
				foreach (int hour in startHours)
					start.Triggers.Add(NewDailyTrigger(hour, includeWeekends));
				ts.RootFolder.RegisterTaskDefinition(Constants.StartScheduledTaskPrefix + profile, start);

				// The stop task runs every day, so that a backup started on a Friday evening is also
				// stopped on the Saturday morning when weekends are left out.
				TaskDefinition stop = NewInvokerTask(ts, "/stop");
				stop.Triggers.Add(NewDailyTrigger(stopHour, true));
				ts.RootFolder.RegisterTaskDefinition(Constants.StopScheduledTaskPrefix + profile, stop);
			}
		}

		public static void SetIdleScheduledTask(string profile, int minutesIdle, int hoursBetween)
		{
			using (TaskService ts = new TaskService())
			{
				RemoveScheduledTask(ts, profile);

				// Every hoursBetween hours the task waits (until the next repetition at most) for the
				// machine to have been idle for minutesIdle, so idle backups are hoursBetween apart.
				TaskDefinition start = NewInvokerTask(ts, "/start \"" + profile + "\"");
				start.Triggers.Add(NewRepeatingTrigger(TimeSpan.FromHours(hoursBetween)));
				start.Settings.RunOnlyIfIdle = true;
				start.Settings.IdleSettings.IdleDuration = TimeSpan.FromMinutes(minutesIdle);
				start.Settings.IdleSettings.WaitTimeout = TimeSpan.FromHours(hoursBetween);
				ts.RootFolder.RegisterTaskDefinition(Constants.StartScheduledTaskPrefix + profile, start);
			}
		}

		public static void SetFrequentScheduledTask(string profile, int minutes)
		{
			using (TaskService ts = new TaskService())
			{
				RemoveScheduledTask(ts, profile);

				TaskDefinition start = NewInvokerTask(ts, "/start \"" + profile + "\"");
				start.Triggers.Add(NewRepeatingTrigger(TimeSpan.FromMinutes(minutes)));
				ts.RootFolder.RegisterTaskDefinition(Constants.StartScheduledTaskPrefix + profile, start);
			}
		}

		public static void RemoveScheduledTask(string profile)
		{
			using (TaskService ts = new TaskService())
			{
				RemoveScheduledTask(ts, profile);
			}
		}

		/// <summary>
		/// The next time the profile's start task runs, or DateTime.MinValue when it has none.
		/// </summary>
		public static DateTime GetNextScheduleTime(string profile)
		{
			using (TaskService ts = new TaskService())
			{
				Task task = ts.GetTask(Constants.StartScheduledTaskPrefix + profile);
				return task == null ? DateTime.MinValue : task.NextRunTime;
			}
		}

		private static void RemoveScheduledTask(TaskService ts, string profile)
		{
			ts.RootFolder.DeleteTask(Constants.StartScheduledTaskPrefix + profile, false);
			ts.RootFolder.DeleteTask(Constants.StopScheduledTaskPrefix + profile, false);
		}

		private static TaskDefinition NewInvokerTask(TaskService ts, string arguments)
		{
			TaskDefinition td = ts.NewTask();
			// Scheduled backups run on a laptop's battery too.
			td.Settings.DisallowStartIfOnBatteries = false;
			td.Settings.StopIfGoingOnBatteries = false;
			// The service's working folder is the install folder, which holds the invoker.
			string installFolder = Directory.GetCurrentDirectory();
			td.Actions.Add(new ExecAction(Path.Combine(installFolder, Constants.BackupInvokerExecutable), arguments, installFolder));
			return td;
		}

		private static Trigger NewDailyTrigger(int hour, bool includeWeekends)
		{
			Trigger trigger = includeWeekends
				? (Trigger)new DailyTrigger()
				: new WeeklyTrigger(DaysOfTheWeek.Monday | DaysOfTheWeek.Tuesday | DaysOfTheWeek.Wednesday | DaysOfTheWeek.Thursday | DaysOfTheWeek.Friday);
			trigger.StartBoundary = DateTime.Today.AddHours(hour);
			return trigger;
		}

		private static Trigger NewRepeatingTrigger(TimeSpan interval)
		{
			TimeTrigger trigger = new TimeTrigger();
			trigger.StartBoundary = DateTime.Now;
			trigger.Repetition.Interval = interval;
			return trigger;
		}
	}
}
