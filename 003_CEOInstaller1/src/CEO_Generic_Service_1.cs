using System.Linq;

using System.ServiceProcess;

using System.Windows.Forms;
using System.Security.Principal;

namespace CEO_Installer_1
{
    public class CEO_Generic_Service_1 : ServiceBase
    {
        // store the number of CEOs actually running
        public int runningCEO_Count;

        static void Main()
        {
            ServiceBase.Run(new CEO_Generic_Service_1());
        }

        public CEO_Generic_Service_1()
        {
            runningCEO_Count = 0;

            this.ServiceName = "CEO_Generic_Service_1";
            this.CanPauseAndContinue = true;
            this.CanStop = true;
            // Without this flag the service never receives OnPowerEvent, so a suspend request
            // could not be refused.
            this.CanHandlePowerEvent = true;
            this.CanShutdown = true;
        }

        protected override void OnStart(string[] args)
        {
            // Starting clears the count, so copies that were already running are not counted until
            // they report a new start.
            runningCEO_Count = 0;
            base.OnStart(args);

        } // end function OnStart

        protected override void OnStop()
        {
            runningCEO_Count = 0;
            base.OnStop();

        } // end function OnStop

        protected override bool OnPowerEvent(PowerBroadcastStatus powerStatus)
        {
            if (powerStatus == PowerBroadcastStatus.QuerySuspend)
            {
                // cannot send message from within service
                // check whether CEO_Launcher_1 is running
                if (runningCEO_Count > 0)
                {
                    // Returning false on QuerySuspend denies the suspend request while at least
                    // one copy has reported it is running.
                    return false;
                }
            } // end if
            return true;
        } // end function OnPowerEvent

        /// <summary>
        /// Custom service command codes must lie from 128 to 255; Default (129) changes no count.
        /// </summary>
        public enum enum_CustomCommand_CEO_Generic_Service_1
        {
            /// <summary>
            /// value = 129
            /// </summary>
            Default = 129,

            /// <summary>
            /// value = 130
            /// </summary>
            Increase_runningCEO_Count = 130,

            /// <summary>
            /// value = 131
            /// </summary>
            Decrease_runningCEO_Count = 131,
        } //end enum enum_CustomCommand_CEO_Generic_Service_1

        protected override void OnCustomCommand(int command)
        {
            switch (command)
            {
                case (int)enum_CustomCommand_CEO_Generic_Service_1.Increase_runningCEO_Count:
                    runningCEO_Count++;
                    break;
                case (int)enum_CustomCommand_CEO_Generic_Service_1.Decrease_runningCEO_Count:
                    // The count is not clamped, so a decrease without a matching increase makes it
                    // negative, which still allows suspend.
                    runningCEO_Count--;
                    break;
                default:
                    break;
            }
            base.OnCustomCommand(command);

        } // end function OnCustomCommand

    } // end class CEO_Generic_Service_1 : ServiceBase
} // end namespace CEO_Installer_1
