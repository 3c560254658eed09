// Stand-in for the Windows service control manager's part: Mono has no sender of custom commands or
// power events, so this example drives CEO_Generic_Service_1 through its own overrides and prints its answers.
using System;
using System.ServiceProcess;

namespace CEO_Installer_1
{
    class ServiceControl : CEO_Generic_Service_1
    {
        static void Main()
        {
            ServiceControl service = new ServiceControl();
            service.OnStart(new string[0]);
            Console.WriteLine("start: count " + service.runningCEO_Count);
            foreach (int command in new int[] { (int)enum_CustomCommand_CEO_Generic_Service_1.Default,
                (int)enum_CustomCommand_CEO_Generic_Service_1.Increase_runningCEO_Count, (int)enum_CustomCommand_CEO_Generic_Service_1.Decrease_runningCEO_Count })
            {
                service.OnCustomCommand(command);
                Console.WriteLine("command " + command + ": count " + service.runningCEO_Count
                    + ", suspend allowed " + service.OnPowerEvent(PowerBroadcastStatus.QuerySuspend));
            }
            service.OnStop();
            Console.WriteLine("stop: count " + service.runningCEO_Count);
        }
    }
}
