using System;
using System.Collections.Generic;
using System.Timers;
using Microsoft.Office.Interop.Excel;
using Telbebex.Framework.Core.Interfaces.Helpers;

namespace Telbebex.Framework.RTDServer
{
    public abstract class Server : IRtdServer, IObfuscatable
    {
        #region Constants
        private const double RTDversion = 4.0;
        private const int DefaultUpdatePeriod = 60000; // milliseconds
        #endregion Constants

        #region Fields
        private IRTDUpdateEvent callback;
        private Timer updateTimer;
        private Dictionary<int, CellData> cells;
        protected IParser parser;
        protected Configuration config;
        #endregion Fields

        public Server()
        {
            parser = null;
        }

        #region IRtdServer Members
        public object ConnectData(int TopicID, ref Array Strings, ref bool GetNewValues)
        {
            GetNewValues = true;
            CellData cd = new CellData() { TopicID = TopicID, Parameters = Strings };
            cells.Add(TopicID, cd);
            return ExecuteCommand(Strings);
        }

        public void DisconnectData(int TopicID)
        {
            cells.Remove(TopicID);
        }

        public int Heartbeat()
        {
            return 1;
        }

        public Array RefreshData(ref int TopicCount)
        {
            Array data = Array.CreateInstance(typeof(Object), 2, cells.Count);

            int i = 0;
            foreach (CellData cd in cells.Values)
            {
                data.SetValue(cd.TopicID, 0, i);
                data.SetValue(ExecuteCommand(cd.Parameters), 1, i);
                i++;
            }
            TopicCount = cells.Count;

            return data;
        }

        public int ServerStart(IRTDUpdateEvent CallbackObject)
        {
            cells = new Dictionary<int, CellData>();
            updateTimer = new Timer();
            updateTimer.Interval = DefaultUpdatePeriod;
            updateTimer.Elapsed += new ElapsedEventHandler(OnTimedEvent);
            callback = CallbackObject;
            return 1;
        }

        public void ServerTerminate()
        {
            updateTimer.Elapsed -= new ElapsedEventHandler(OnTimedEvent);
            updateTimer.Dispose();
            callback.Disconnect();

        }
        #endregion

        protected void StartTimer(int interval)
        {
            if (updateTimer != null)
            {
                updateTimer.Interval = interval;
                updateTimer.Start();
            }
        }

        protected void StopTimer()
        {
            if (updateTimer != null)
            {
                updateTimer.Stop();
            }
        }

        private void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            callback.UpdateNotify();
        }

        private Object ExecuteCommand(Array parameters)
        {
            Object retVal = string.Empty;
            try
            {
                if (parameters.Length > 0)
                {
                    string command = parameters.GetValue(0).ToString().Trim().ToLower();
                    switch (command)
                    {
                        case "timeron":
                            int interval = Server.DefaultUpdatePeriod;
                            if ((parameters.Length > 1) && Int32.TryParse(parameters.GetValue(1).ToString(), out interval))
                            {
                                interval = interval * 1000;
                            }
                            else
                            {
                                interval = Server.DefaultUpdatePeriod;
                            }
                            StartTimer(interval);
                            retVal = string.Format("The timer is activated with refresh period {0}s.", (interval / 1000).ToString());
                            break;
                        case "timeroff":
                            StopTimer();
                            retVal = "Timer is not active.";
                            break;
                        case "test":
                            retVal = "Telbebex RTD Server is active.";
                            break;
                        case "rtdversion":
                            retVal = Server.RTDversion;
                            break;
                        case "debugon":
                            parser.DebugMode = true;
                            retVal = "Debug mode is on";
                            break;
                        case "debugoff":
                            parser.DebugMode = false;
                            retVal = "Debug mode is off";
                            break;
                        default:
                            retVal = parser.ExecuteQuery(parameters);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                retVal = ex.Message;
            }
            return retVal;
        }
    }
}
