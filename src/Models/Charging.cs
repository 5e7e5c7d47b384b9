using EthCord.Helpers;
using System;
using System.Timers;
using Xamarin.Forms;

namespace EthCord.Models
{
    /// <summary>
    /// One timed charge on one outlet; it is usable only when Valid is true, which the constructor
    /// sets.
    /// </summary>
    public class Charging : BaseDataObject
    {
        private Timer timer = null;
        private TimeSpan timeCharging = TimeSpan.Zero;
        private DateTime timeStart = DateTime.Now;
        private int durability = 0;
        private bool valid = false;
        private int type = -1;
        private ProgressBar progressBar = null;

        public const string CMD_RESET = "1";
        public const string CMD_220V_TIME = "2";
        public const string CMD_380V_TIME = "3";
        public const string CMD_USB_TIME = "4";
        public const string CMD_IC_TIME = "5";
        public const string CMD_220V_STATE = "22";
        public const string CMD_380V_STATE = "23";
        public const string CMD_USB_STATE = "24";
        public const string CMD_IC_STATE = "25";
        public const string CMD_RGB_SET = "30";
        public const string CMD_RGB_GET = "34";

        public const string TEXT_220V = "220V";
        public const string TEXT_380V = "380V";
        public const string TEXT_USB = "USB";
        public const string TEXT_IC = "IC";

        /// <summary>
        /// Numeradores de corrente.
        /// </summary>
        public const int TYPEMIN = 2;
        /// <summary>
        /// Type values equal the matching *_TIME command strings, and TYPEMIN..TYPEMAX bounds the
        /// accepted range.
        /// </summary>
        public const int TYPE220V = 2;
        public const int TYPE380V = 3;
        public const int TYPEUSB = 4;
        public const int TYPEIC = 5;
        public const int TYPEMAX = 5;
        /// <summary>
        /// Nidicação de abilitação na interface.
        /// </summary>
        public bool Valid
        {
            get { return valid; }
            set { SetProperty(ref valid, value); }
        }
        /// <summary>
        /// Tipo de corrente para carregamento.
        /// </summary>
        public int Type
        {
            get { return type; }
            set { SetProperty(ref type, value); }
        }
        /// <summary>
        /// Elemento para atualizar sua barra na interface.
        /// </summary>
        public ProgressBar Progress {
            get { return progressBar; }
            set
            {
                progressBar = value;
                TimeSpan time_span = DateTime.Now.Subtract(timeStart);
                // Fraction of elapsed time, e.g. 30 s into a 120 s charge gives 0.25; with
                // durability 0 (invalid charge) the division yields infinity or NaN.
                progressBar.Progress = time_span.TotalSeconds / durability;
            } }

        /// <summary>
        /// Resets fields directly, not through the properties, so no change notification is raised.
        /// </summary>
        private void Clear(){
            timer = null;
            durability = 0;
            timeCharging = new TimeSpan(0);
            timeStart = DateTime.Now;
            type = -1;
            valid = false;
        }
        /// <summary>
        /// Construtor.
        /// </summary>
        /// <param name="timeSpanIn">Tempo do Timer em segundos.</param>
        /// <param name="typeIn">Tipo de corrente.</param>
        public Charging(TimeSpan timeSpanIn, int typeIn)
        {
            type = typeIn;
            // Types below TYPEMIN leave the object invalid with no timer.
            if (type >= TYPEMIN)
            {
                timeCharging = timeSpanIn;
                // Only charges of 1 to 600 seconds are accepted; others leave timer null and Valid
                // false.
                if (timeCharging.TotalSeconds >= 1 && timeCharging.TotalSeconds <= 600)
                {
                    // Truncates to whole seconds, e.g. 90.7 s becomes 90.
                    durability = (int)timeCharging.TotalSeconds;
                    timer = new Timer();
                    timer.Elapsed += OnTimer_Elapsed;
                    // Restamped here so elapsed time counts from construction, not from field
                    // initialisation.
                    timeStart = DateTime.Now;
                    valid = true;
                }
            }
        }

        /// <summary>
        /// Inicia carregamento na bancada.
        /// </summary>
        public void Start()
        {
            // Start still dereferences timer, so it must only run on a valid charge; a span out of
            // range with a valid type has a null timer.
            if (type >= TYPEMIN)
            {
                String time= timeCharging.TotalSeconds.ToString();
                // The reset is sent both before and after the time command, in that order.
                App.ChargeCommand(CMD_RESET, "1");
                switch(type)
                {
                    case TYPE220V: App.ChargeCommand(CMD_220V_TIME, time);break;
                    case TYPE380V: App.ChargeCommand(CMD_380V_TIME, time);break;
                    case TYPEUSB: App.ChargeCommand(CMD_USB_TIME, time);break;
                    case TYPEIC: App.ChargeCommand(CMD_IC_TIME, time); break;
                }
                App.ChargeCommand(CMD_RESET, "1");
                // One-second polling; the interval is set just before starting.
                timer.Interval = 1000;
                timer.Start();
            }
            
        }

        /// <summary>
        /// Para o carregamento na bancada.
        /// </summary>
        public void Stop()
        {
            if(timer!=null){
                // Disposing also stops further Elapsed callbacks being scheduled.
                timer.Dispose();
            }
           // Removes itself from the app's list before its fields are cleared.
           App.app.ChargingDel(this);
           Clear();
        }
        /// <summary>
        /// Tratador de eventos do timer.
        /// </summary>
        private void OnTimer_Elapsed(object sender, ElapsedEventArgs e)
        {

            switch (type)
            {
                case TYPEIC: App.ChargeCommand(CMD_IC_STATE,""); break;
                case TYPE220V: App.ChargeCommand(CMD_220V_STATE, "");break;
                case TYPE380V: App.ChargeCommand(CMD_380V_STATE, "");break;
                case TYPEUSB: App.ChargeCommand(CMD_USB_STATE, "");break;
            }
            TimeSpan time_span = DateTime.Now.Subtract(timeStart);
            // The timer ticks on a pool thread; the bar and the app's list belong to the main thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // A tick that comes after Stop (valid false, durability 0) leaves the bar as it is.
                if(valid && progressBar!=null){
                    // Animates over one second, the same as the polling interval.
                    await progressBar.ProgressTo(time_span.TotalSeconds / durability, 1000, Easing.Linear);
                }
                // Stops only once elapsed time strictly exceeds durability, so the last tick may show
                // progress slightly above 1.
                if(time_span.TotalSeconds>durability)
                {
                    Stop();
                }
            });
        }
        
    }
}
