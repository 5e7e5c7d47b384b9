// Stand-in for the charging bench (a device): serves the app's commands over HTTP on a loopback
// address and prints one line for each command it receives.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace EthCord.Bench
{
    public class Bench
    {
        // When each outlet's countdown ends, by its time command (2 to 5).
        readonly Dictionary<int, DateTime> ends = new Dictionary<int, DateTime>();

        static void Main(string[] args)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(args.Length > 0 ? args[0] : "http://127.0.0.1:8080/");
            listener.Start();
            Console.WriteLine("Bench on " + string.Join(" ", listener.Prefixes));
            new Bench().Serve(listener, Console.WriteLine);
        }

        /// <summary>
        /// Answers requests until the listener stops.
        /// </summary>
        public void Serve(HttpListener listener, Action<string> log)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                string cmd = context.Request.QueryString["cmd"];
                string value = context.Request.QueryString["value"];
                log("cmd=" + cmd + " value=" + value);
                string answer = Answer(cmd, value);
                context.Response.StatusCode = answer == null ? 400 : 200;
                byte[] body = Encoding.UTF8.GetBytes(answer ?? "unknown command");
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        string Answer(string cmd, string value)
        {
            int.TryParse(cmd, out int command);
            if (command == 1)
                return "OK";
            if (command >= 2 && command <= 5 && int.TryParse(value, out int seconds))
            {
                ends[command] = DateTime.Now.AddSeconds(seconds);
                return "OK";
            }
            if (command >= 22 && command <= 25)
            {
                ends.TryGetValue(command - 20, out DateTime end);
                return ((int)Math.Max(0, (end - DateTime.Now).TotalSeconds)).ToString();
            }
            return null;
        }
    }
}
