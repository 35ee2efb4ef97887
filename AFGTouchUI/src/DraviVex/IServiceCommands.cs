/*
 * Defines a contract for reading a service's status and starting, stopping, pausing or continuing
 * it.
 */
namespace DraviVex
{
    using System;
    using System.ServiceProcess;

    internal interface IServiceCommands
    {
        Nullable<ServiceControllerStatus> Status { get; }

        bool CanStart { get; }

        bool Start();

        bool Stop();

        bool Pause();

        bool Continue();
    }
}
