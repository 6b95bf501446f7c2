/*
 * Contract for trace logging by method name, with an overload for exceptions whose message is
 * optional.
 */
using System;

namespace WelleRix.Plugins.LabTech.Contracts.Interfaces
{
    public interface ILogProvider
    {
        void Trace(string methodName, string message);

        void Trace(Exception ex, string methodName, string message = null);
    }
}
