/*
 * Keeps a periodic health-check exchange running with the controller. Start sends one Start
 * command, then a timer sends Notify at once and every K_HEALTH_CHECK_CYCLE milliseconds. Stop
 * disposes the timer and then sends Stop.
 */
using NordaTec.TcNgi.Components.Core;
using System.Threading;

namespace NordaTec.TcNgi.Components.Utility
{
public class HealthCheckAgent
{
    private ClientController clientController;
    private const int K_HEALTH_CHECK_CYCLE = 5000;
    /// <summary>
    /// The timer is static, so one timer serves every instance. While it is set, Start on any
    /// instance returns without sending anything.
    /// </summary>
    private static Timer healthCheckTimer;

    public HealthCheckAgent(ClientController controller)
    {
        clientController = controller;
    }

    public void Start()
    {
        if(healthCheckTimer != null)
        {
            return;
        }

        CommandUtilityHealthCheck command = new CommandUtilityHealthCheck(HealthCheckMode.Start);
        clientController.ComController.Exec(command);

        healthCheckTimer = new Timer(new TimerCallback(HealthCheckEvent), null, 0, K_HEALTH_CHECK_CYCLE);

    }

    public void Stop()
    {
        if(healthCheckTimer == null)
        {
            return;
        }

        healthCheckTimer.Dispose();
        // Clearing the field lets a later Start run again.
        healthCheckTimer = null;

        CommandUtilityHealthCheck command = new CommandUtilityHealthCheck(HealthCheckMode.Stop);
        clientController.ComController.Exec(command);
    }

    private void HealthCheckEvent(object obj)
    {
        // Exceptions from a failed Notify are swallowed so that they never escape the timer
        // callback.
        try
        {
            CommandUtilityHealthCheck command = new CommandUtilityHealthCheck(HealthCheckMode.Notify);
            clientController.ComController.Exec(command);
        }
        catch 
        {
        }
    }
}
}
