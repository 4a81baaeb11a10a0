/*
 * Drives the control panel's WinForms pages from xUnit by loading their types by name from the App
 * assembly and reaching them through dynamic, with reflection for the non-public
 * HasUnsavedChanges. The schedule-page tests pair a page with FakeService, a remoting proxy in
 * place of the service client: it logs each call as method name and arguments, and getters answer
 * from a fixed table. Those tests then check the last logged call or the page's unsaved state. The
 * start-up test instead runs the real main form on its own STA thread against a running ServerCopy
 * and cancels every modal dialog it opens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using System.Windows.Forms;
using AlteTec.CirroStore.Client.RemoteService;
using AlteTec.CirroStore.Common;
using Xunit;

namespace AlteTec.CirroStore.Tests
{
    /// <summary>
    /// The control panel's start and page rules. The pages are WinForms controls, used here through
    /// dynamic; they need a display (xvfb-run).
    /// </summary>
    public class AppTests
    {
        /// <summary>A service client that records the calls made to it and answers a daily schedule at 20.</summary>
        class FakeService : RealProxy
        {
            /// <summary>
            /// Each entry reads Method(arg arg ...), with int arrays joined by commas; arguments
            /// "default", {20}, 6 and true give SetDailySchedule(default 20 6 True).
            /// </summary>
            public readonly List<string> Calls = new List<string>();
            readonly Dictionary<string, object> answers = new Dictionary<string, object>
            {
                { "GetScheduleType", ScheduleType.Daily },
                { "GetDailyScheduleHours", new[] { 20 } },
                { "GetDailyScheduleStopHour", 8 },
                { "GetDailyScheduleIncludeWeekends", true },
                { "GetIdleScheduleMinutesIdleBeforeBackup", 15 },
                { "GetIdleScheduleHoursBetweenBackups", 4 },
                { "GetFrequentScheduleFrequency", 30 },
            };

            public FakeService() : base(typeof(ICirroStoreService)) { }

            /// <summary>
            /// Calls made on this interface reference are routed to Invoke below.
            /// </summary>
            public ICirroStoreService Client { get { return (ICirroStoreService)GetTransparentProxy(); } }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                Calls.Add(call.MethodName + "(" + string.Join(" ", call.InArgs.Select(a => a is int[] ? string.Join(",", (int[])a) : a.ToString())) + ")");
                object answer;
                // Methods not in the table, such as the Set calls, are answered with null.
                answers.TryGetValue(call.MethodName, out answer);
                // Hands the answer back through the transparent proxy as the call's return value,
                // with no out arguments.
                return new ReturnMessage(answer, null, 0, call.LogicalCallContext, call);
            }
        }

        static dynamic NewPage(string name)
        {
            // The true argument makes a missing type throw, so a renamed page fails the test at
            // once instead of giving null.
            return Activator.CreateInstance(Type.GetType("AlteTec.CirroStore.App." + name + ", AlteTec.CirroStore.App", true));
        }

        static dynamic Find(dynamic page, string name)
        {
            // Searches all nested controls; the [0] throws when no control has that name.
            return page.Controls.Find(name, true)[0];
        }

        static bool HasUnsavedChanges(object page)
        {
            // Reached by reflection because it is non-public, and dynamic only binds to members
            // the calling code could access.
            return (bool)page.GetType().GetMethod("HasUnsavedChanges", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, null);
        }

        [Fact]
        public void CancellingTheQuickInstallOfANewUserClosesTheControlPanel()
        {
            using (var server = new ServiceTests.ServerCopy())
            {
                server.Start();
                var shown = new List<string>();
                var ui = new Thread(() =>
                {
                    WindowsFormsSynchronizationContext.AutoInstall = false;
                    // Cancels each dialog the control panel shows.
                    var timer = new System.Windows.Forms.Timer { Interval = 200 };
                    timer.Tick += (s, e) =>
                    {
                        // ToList copies the modal forms first, since setting DialogResult closes a
                        // modal form and can change Application.OpenForms during the loop.
                        foreach (Form form in Application.OpenForms.Cast<Form>().Where(form => form.Modal).ToList())
                        {
                            shown.Add(form.GetType().Name);
                            form.DialogResult = DialogResult.Cancel;
                        }
                    };
                    timer.Start();
                    // Blocks until the main form closes, which the test expects to follow from
                    // cancelling the wizard.
                    Application.Run((Form)NewPage("DesignerGUI"));
                }) { IsBackground = true };
                // WinForms forms and dialogs need a single-threaded apartment.
                ui.SetApartmentState(ApartmentState.STA);
                ui.Start();
                // Waits up to 60 seconds, so a panel that stays open fails here; IsBackground
                // keeps that thread from holding the process open.
                Assert.True(ui.Join(60000));
                // Distinct because the timer can catch the same dialog on more than one tick
                // before it closes; the wizard must be the only dialog seen.
                Assert.Equal(new[] { "EasyConfigWizardForm" }, shown.Distinct());
            }
        }

        [Fact]
        public void SchedulePageHasUnsavedChangesFromAnEditUntilItIsSaved()
        {
            var service = new FakeService();
            var page = NewPage("SchedulePage");
            page.LoadSchedule(service.Client);
            Assert.False(HasUnsavedChanges(page));

            // Index 6 shows up as stop hour 6 in the saved call, against the 8 the fake loaded.
            Find(page, "stopHourComboBox").SelectedIndex = 6;
            Assert.True(HasUnsavedChanges(page));

            page.SaveSchedule(service.Client);
            // Hour 20 and weekends True are the fake's loaded answers, left unchanged.
            Assert.Equal("SetDailySchedule(default 20 6 True)", service.Calls.Last());
            Assert.False(HasUnsavedChanges(page));
        }

        [Theory]
        [InlineData("disabledRadioButton", "SetNoSchedule(default)")]
        [InlineData("idleRadioButton", "SetIdleSchedule(default 15 4)")]
        [InlineData("frequentRadioButton", "SetFrequentSchedule(default 30)")]
        public void SchedulePageSavesTheChosenTypeWithItsValues(string radioButton, string call)
        {
            var service = new FakeService();
            var page = NewPage("SchedulePage");
            page.LoadSchedule(service.Client);

            // The values in each expected call are the fake's loaded answers (15 and 4 for idle,
            // 30 for frequent), so only the type differs.
            Find(page, radioButton).Checked = true;
            Assert.True(HasUnsavedChanges(page));

            page.SaveSchedule(service.Client);
            Assert.Equal(call, service.Calls.Last());
        }

        [Fact]
        public void NavigateToShowsTheInnerPageOfThatName()
        {
            // Hidden, the page switches without entering the inner page, which would ask the service.
            var page = NewPage("ConfigurationPage");
            page.Visible = false;
            page.NavigateTo("Volumes");

            // Shown again first, because a WinForms child's Visible reads false while its parent
            // is hidden.
            page.Visible = true;
            Assert.True(Find(page, "volumesPage").Visible);
            Assert.False(Find(page, "schedulePage").Visible);
        }
    }
}
