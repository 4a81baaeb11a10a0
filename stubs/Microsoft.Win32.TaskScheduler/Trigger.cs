// Stand-in for the triggers of Microsoft.Win32.TaskScheduler (NuGet TaskScheduler 2.12.2); see
// TaskService.cs. Each trigger only works out its next start time for Task.NextRunTime.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Microsoft.Win32.TaskScheduler
{
    [Flags]
    public enum DaysOfTheWeek : short
    {
        Sunday = 1, Monday = 2, Tuesday = 4, Wednesday = 8, Thursday = 16, Friday = 32, Saturday = 64,
        AllDays = 127
    }

    [CollectionDataContract(Namespace = "")]
    public class TriggerCollection : List<Trigger> { }

    [DataContract(Namespace = "")]
    public class RepetitionPattern
    {
        /// <summary>Time between repeated starts; zero means no repetition.</summary>
        [DataMember] public TimeSpan Interval { get; set; }
        /// <summary>How long the repetition goes on; zero means for ever.</summary>
        [DataMember] public TimeSpan Duration { get; set; }
    }

    [DataContract(Namespace = "")]
    [KnownType(typeof(DailyTrigger)), KnownType(typeof(WeeklyTrigger)), KnownType(typeof(TimeTrigger))]
    public abstract class Trigger
    {
        [DataMember] public DateTime StartBoundary { get; set; }
        [DataMember] public RepetitionPattern Repetition { get; private set; }

        protected Trigger()
        {
            StartBoundary = DateTime.Now;
            Repetition = new RepetitionPattern();
        }

        /// <summary>The first start after now, DateTime.MinValue when there is none.</summary>
        internal abstract DateTime NextRunAfter(DateTime now);
    }

    /// <summary>Every DaysInterval days at StartBoundary's time of day.</summary>
    [DataContract(Namespace = "")]
    public class DailyTrigger : Trigger
    {
        [DataMember] public short DaysInterval { get; set; }

        public DailyTrigger(short daysInterval = 1) { DaysInterval = daysInterval; }

        internal override DateTime NextRunAfter(DateTime now)
        {
            if (StartBoundary > now)
                return StartBoundary;
            int days = (now.Date - StartBoundary.Date).Days;
            DateTime next = StartBoundary.AddDays(days - days % DaysInterval);
            return next > now ? next : next.AddDays(DaysInterval);
        }
    }

    /// <summary>Every week on DaysOfWeek at StartBoundary's time of day.</summary>
    [DataContract(Namespace = "")]
    public class WeeklyTrigger : Trigger
    {
        [DataMember] public DaysOfTheWeek DaysOfWeek { get; set; }

        public WeeklyTrigger(DaysOfTheWeek daysOfWeek = DaysOfTheWeek.Sunday) { DaysOfWeek = daysOfWeek; }

        internal override DateTime NextRunAfter(DateTime now)
        {
            DateTime first = now > StartBoundary ? now.Date + StartBoundary.TimeOfDay : StartBoundary;
            for (int i = 0; i <= 7; i++)
            {
                DateTime next = first.AddDays(i);
                if (next > now && (DaysOfWeek & (DaysOfTheWeek)(1 << (int)next.DayOfWeek)) != 0)
                    return next;
            }
            return DateTime.MinValue;
        }
    }

    /// <summary>Once at StartBoundary, then every Repetition.Interval when one is set.</summary>
    [DataContract(Namespace = "")]
    public class TimeTrigger : Trigger
    {
        internal override DateTime NextRunAfter(DateTime now)
        {
            if (StartBoundary > now)
                return StartBoundary;
            TimeSpan interval = Repetition.Interval;
            if (interval <= TimeSpan.Zero)
                return DateTime.MinValue;
            DateTime next = StartBoundary.AddTicks(((now - StartBoundary).Ticks / interval.Ticks + 1) * interval.Ticks);
            bool repetitionOver = Repetition.Duration > TimeSpan.Zero && next > StartBoundary + Repetition.Duration;
            return repetitionOver ? DateTime.MinValue : next;
        }
    }
}
