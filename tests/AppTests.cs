using EthCord.Host;
using EthCord.Models;
using EthCord.Views;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xamarin.Forms;
using Xunit;

// Forms' state is static (Application.Current, App.app, MessagingCenter): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EthCord.Tests
{
    /// <summary>
    /// Each test starts the app on the phone stand-in and works it through its pages.
    /// </summary>
    public class AppTests : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly List<string> received = new List<string>();

        public AppTests()
        {
            Platform.Init();
            // App is built while holding MainThread, the lock Screen.Do also takes, so its page
            // setup runs as main-thread work and IsInvokeRequired is false there.
            lock (Platform.MainThread)
                new App();
        }

        public void Dispose()
        {
            // Loops over a copy so the loop is not disturbed if Stop changes Chargings.
            foreach (Charging charging in App.app.Chargings.ToArray())
                charging.Stop();
            // Closing makes GetContext in Serve throw HttpListenerException, which ends the bench
            // thread.
            listener.Close();
        }

        /// <summary>
        /// Port 0 lets the system pick a free port, which is read and then released for the
        /// listener to bind.
        /// </summary>
        static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Starts the bench stand-in on loopback and gives its address.
        /// </summary>
        string StartBench()
        {
            string address = "http://127.0.0.1:" + FreePort() + "/";
            listener.Prefixes.Add(address);
            listener.Start();
            // A background thread keeps Serve from blocking the test or keeping the process alive;
            // log lines go into received under the same lock Received takes.
            new Thread(() => new Bench.Bench().Serve(listener, line => { lock (received) received.Add(line); })) { IsBackground = true }.Start();
            return address;
        }

        string[] Received()
        {
            lock (received)
                return received.ToArray();
        }

        /// <summary>
        /// Shown texts of the top page in Screen order: toolbar items, then content views, with
        /// list rows as their cells.
        /// </summary>
        static string[] Texts() => Screen.Views(Screen.Top).Select(Screen.Text).ToArray();

        /// <summary>
        /// Taps the first view with exactly this text; with no match IndexOf gives -1, so "0" is
        /// sent and Screen.Do throws ArgumentException.
        /// </summary>
        static void Tap(string text) => Screen.Do((Array.IndexOf(Texts(), text) + 1).ToString());

        /// <summary>
        /// Types into the first view of type T; with none, FindIndex gives -1 and "0 text" makes
        /// Screen.Do throw.
        /// </summary>
        static void Set<T>(string text) => Screen.Do((Screen.Views(Screen.Top).FindIndex(view => view is T) + 1) + " " + text);

        static void AddItem(string text, string description)
        {
            Tap("Add");
            Set<Entry>(text);
            Set<Editor>(description);
            Tap("Save");
        }

        /// <summary>
        /// Opens the Charge page, picks an outlet by its button text, sets the slider in minutes
        /// and taps the button whose text is Зарядить!.
        /// </summary>
        static void StartCharge(string outlet, string sliderValue)
        {
            Tap("Charge");
            Tap(outlet);
            Set<Slider>(sliderValue);
            Tap("Зарядить!");
        }

        [Fact]
        public void StartPageListsChargeAndSettingsWithAdd()
        {
            Assert.IsType<ItemsPage>(Screen.Top);
            // The toolbar's Add comes first, then the two built-in rows by their Text.
            Assert.Equal(new[] { "Add", "Charge", "Settings" }, Texts());
        }

        [Fact]
        public void SavedNewItemIsListedBackOnTheStartPage()
        {
            AddItem("Lamp", "Desk lamp");

            Assert.IsType<ItemsPage>(Screen.Top);
            // The new row follows the built-in ones, as ItemsViewModel appends each item it gets
            // through its AddItem subscription.
            Assert.Equal(new[] { "Add", "Charge", "Settings", "Lamp" }, Texts());
        }

        [Fact]
        public void ChosenItemShowsItsDetailsUnderItsTitle()
        {
            AddItem("Lamp", "Desk lamp");
            Tap("Lamp");

            Assert.IsType<ItemDetailPage>(Screen.Top);
            Assert.Equal("Lamp", Screen.Top.Title);
            // The detail page shows the item's Text, then its Description.
            Assert.Equal(new[] { "Lamp", "Desk lamp" }, Texts());
        }

        [Fact]
        public void SettingsApplySendsTheNextCommandToTheTypedAddress()
        {
            Tap("Settings");
            // The Entry starts with App's default ServerPath.
            Assert.Equal(new[] { "Srv Path:", "http://192.168.0.102:8080/", "Apply" }, Texts());
            string bench = StartBench();
            Set<Entry>(bench);
            Tap("Apply");

            // The exact single line expected below shows that Apply itself sends nothing to the
            // new address; CMD_RESET arrives as cmd 1.
            App.ChargeCommand(Charging.CMD_RESET, "1");
            Assert.Equal(new[] { "cmd=1 value=1" }, Received());
        }

        [Theory]
        [InlineData(Charging.TYPE220V, 600, true)]
        [InlineData(Charging.TYPEIC, 601, false)]
        [InlineData(Charging.TYPEMIN - 1, 10, false)]
        public void ChargingIsValidOnAnOutletForAtMostTenMinutes(int type, int seconds, bool valid)
        {
            // 600 s on TYPE220V is valid, 601 s on TYPEIC is not, and a type below TYPEMIN is not
            // even for 10 s.
            Assert.Equal(valid, new Charging(TimeSpan.FromSeconds(seconds), type).Valid);
        }

        [Fact]
        public void FailedRequestGivesEmptyText()
        {
            // Nothing listens on the probed port, so the request fails and DoHttpRequest gives "".
            Assert.Equal("", App.DoHttpRequest("http://127.0.0.1:" + FreePort() + "/"));
        }

        [Fact]
        public void TimedChargeRunsOnTheBenchAndEndsByItself()
        {
            App.app.ServerPath = StartBench();
            Tap("Charge");
            Tap("220 V");
            // 0.1 of a minute is 6 seconds, taken down to the 5-second step.
            Set<Slider>("0.1");
            Assert.Contains("00:05", Texts());
            Tap("Зарядить!");

            Assert.IsType<ItemChargingPage>(Screen.Top);
            // Every view but the second, whose text is not checked.
            Assert.Equal(new[] { "220V", "X" }, Texts().Where((text, i) => i != 1));
            ProgressBar bar = Screen.Views(Screen.Top).OfType<ProgressBar>().Single();
            // Starting sends a reset (1), outlet 220 V's timer (command 2) set to 5 s, then
            // another reset.
            Assert.Equal(new[] { "cmd=1 value=1", "cmd=2 value=5", "cmd=1 value=1" }, Received());

            Stopwatch watch = Stopwatch.StartNew();
            // Waits up to 20 s for the charge to leave the list; it must end 4 to 10 s after
            // starting, with the bar at 0.9 or more and 5 to 8 status polls, each command 22 (20
            // plus outlet command 2) with an empty value.
            while (App.app.Chargings.Count > 0 && watch.Elapsed.TotalSeconds < 20)
                Thread.Sleep(100);
            Assert.Empty(App.app.Chargings);
            Assert.InRange(watch.Elapsed.TotalSeconds, 4, 10);
            Assert.InRange(bar.Progress, 0.9, 1);
            Assert.InRange(Received().Count(line => line == "cmd=22 value="), 5, 8);
        }

        [Fact]
        public void TimedChargeEndsOnTheMainThread()
        {
            App.app.ServerPath = StartBench();
            App.app.ChargingAdd(TimeSpan.FromSeconds(1), Charging.TYPE220V);
            // While the main thread is busy (a page reading the list), the charge stays listed.
            lock (Platform.MainThread)
            {
                // Holding MainThread for 3 s, past the charge's 1 s, must keep it listed; once
                // released, 0.5 s is expected to be enough for it to leave.
                Thread.Sleep(3000);
                Assert.Single(App.app.Chargings);
            }
            Thread.Sleep(500);
            Assert.Empty(App.app.Chargings);
        }

        [Fact]
        public void ChargingOutletButtonOpensTheStatusPage()
        {
            App.app.ServerPath = StartBench();
            StartCharge("380 V", "0.5");
            // Back pops the status page to the Charge page, where the charging outlet's button
            // must open its status page again.
            Screen.Do("back");
            Tap("380 V");

            Assert.IsType<ItemChargingPage>(Screen.Top);
            Assert.Equal(new[] { "380V", "X" }, Texts().Where((text, i) => i != 1));
        }

        [Fact]
        public void RowXStopsItsCharge()
        {
            App.app.ServerPath = StartBench();
            StartCharge("USB 1", "0.5");
            // After X the list must be empty at once; 1.5 s lets any request already under way
            // land, then no new request may reach the bench for 2 s.
            Tap("X");

            Assert.Empty(App.app.Chargings);
            Thread.Sleep(1500);
            int polls = Received().Length;
            Thread.Sleep(2000);
            Assert.Equal(polls, Received().Length);
        }

        [Fact]
        public void ChargeWithNoOutletPickedStartsAndSendsNothing()
        {
            App.app.ServerPath = StartBench();
            Tap("Charge");
            // No outlet is tapped, so starting must add no charge and send no command at all, not
            // even a reset.
            Set<Slider>("0.5");
            Tap("Зарядить!");

            Assert.Empty(App.app.Chargings);
            Assert.Empty(Received());
        }
    }
}
