/*
 * Holds one alert record: its id, the client, location and computer it belongs to, when it was
 * raised, a numeric severity, its message and its source.
 */
using System;

namespace WelleRix.Plugins.LabTech.Contracts.Data
{
    public class Alert
    {
        public int AlertId { get; set; }

        public int ClientId { get; set; }

        public int LocationId { get; set; }

        public int ComputerId { get; set; }

        public DateTime AlertDate { get; set; }

        public int Severity { get; set; }

        public string Message { get; set; }

        public string Source { get; set; }
    }
}
