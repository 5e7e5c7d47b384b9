using EthCord.Models;
using EthCord.Views;
using System;
using System.Collections.Generic;
using System.Net;
using Xamarin.Forms;

namespace EthCord
{
    public class App : Application
    {
        /// <summary>
        /// The running App.
        /// </summary>
        public static App app;

        /// <summary>
        /// The charges running on the bench.
        /// </summary>
        public List<Charging> Chargings = new List<Charging>();

        /// <summary>
        /// Bench address that ChargeCommand sends to; Settings changes it.
        /// </summary>
        public string ServerPath { get; set; } = "http://192.168.0.102:8080/";

        public App()
        {
            app = this;
            MainPage = new NavigationPage(new ItemsPage());
        }

        /// <summary>
        /// The running charge of that type, else null.
        /// </summary>
        public Charging ChargingGet(int type)
        {
            return Chargings.Find(charging => charging.Type == type);
        }

        /// <summary>
        /// Starts a charge; one that is not Valid is neither added nor started.
        /// </summary>
        public void ChargingAdd(TimeSpan timeSpan, int type)
        {
            Charging charging = new Charging(timeSpan, type);
            if (charging.Valid)
            {
                Chargings.Add(charging);
                charging.Start();
            }
        }

        public void ChargingDel(Charging charging)
        {
            Chargings.Remove(charging);
        }

        /// <summary>
        /// HTTP GET; gives the body, or "" when the request fails.
        /// </summary>
        public static string DoHttpRequest(string url)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    return client.DownloadString(url);
                }
            }
            catch (WebException)
            {
                return "";
            }
        }

        public static void ChargeCommand(string cmd, string value)
        {
            DoHttpRequest(app.ServerPath + "?cmd=" + cmd + "&value=" + value);
        }
    }
}
