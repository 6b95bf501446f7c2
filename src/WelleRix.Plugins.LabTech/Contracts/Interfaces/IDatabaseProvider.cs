/*
 * Contract for looking up computers by MAC address, storing an alert against a client, computer
 * and location, and handling data requirements, with a flag defaulting to false.
 */
using System.Collections.Generic;
using WelleRix.Plugins.LabTech.Contracts.Alert;
using LabTech.Interfaces;

namespace WelleRix.Plugins.LabTech.Contracts.Interfaces
{
    public interface IDatabaseProvider
    {
        List<ComputerInfo> GetComputers(string macAddress);

        void AddAlert(LabTechAlertDetails alertDetails, int clientId, int computerId, int locationId);

        void HandleDataRequirements(bool clearLannotoData = false);
    }
}
