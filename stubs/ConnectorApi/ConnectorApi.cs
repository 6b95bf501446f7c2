// Stand-in for the WelleRix Management Console connector API, which cannot be had here: a small HTTP server on
// 127.0.0.1 that serves the calls the plug-in's CmcApiProvider makes, in the JSON of the plug-in's data contracts.
// Accounts and queued alerts come from a JSON file, read again at every request.
// Usage: ConnectorApi.exe PORT DATA_FILE     (base URL: http://127.0.0.1:PORT/api)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Text;
using WelleRix.Plugins.LabTech.Contracts.AgentApi.Access;
using WelleRix.Plugins.LabTech.Contracts.AgentApi.Connector;
using WelleRix.Plugins.LabTech.Contracts.Alert;
using WelleRix.Plugins.LabTech.Contracts.Data;
using WelleRix.Plugins.LabTech.Contracts.Enums.Common;
using WelleRix.Plugins.LabTech.Helpers;

namespace ConnectorApi
{
    [DataContract]
    public class ConnectorApiData
    {
        [DataMember] public string ApiKey { get; set; }

        [DataMember] public List<Account> Accounts { get; set; }
    }

    [DataContract]
    public class Account
    {
        [DataMember] public string Email { get; set; }

        [DataMember] public string Password { get; set; }

        [DataMember] public AgentMspDetailsResponse MspDetails { get; set; }

        /// <summary>Alerts queued for the account's requested entity.</summary>
        [DataMember] public List<LabTechAlertDetails> Alerts { get; set; }
    }

    public static class Program
    {
        private static readonly Dictionary<string, ConnectorAuthDetails> Connectors = new Dictionary<string, ConnectorAuthDetails>();
        private static readonly Dictionary<string, string> Tokens = new Dictionary<string, string>();
        private static readonly HashSet<string> Delivered = new HashSet<string>();
        private static string dataFile;

        public static void Main(string[] args)
        {
            dataFile = args[1];
            var listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", args[0]));
            listener.Start();
            Console.WriteLine("Connector API listening on http://127.0.0.1:{0}/api", args[0]);

            while (true)
            {
                var context = listener.GetContext();
                try
                {
                    Handle(context);
                }
                catch (Exception ex)
                {
                    Respond(context, HttpStatusCode.InternalServerError, ex.Message);
                }
            }
        }

        private static void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
            var data = SerializationHelper.ReadToObject<ConnectorApiData>(File.ReadAllText(dataFile));
            var body = new StreamReader(request.InputStream).ReadToEnd();
            var apiKeyAccepted = request.Headers["X-API"] == data.ApiKey;
            var bearer = (request.Headers["Authorization"] ?? string.Empty).Replace("bearer ", string.Empty);
            string tokenEntity;
            Tokens.TryGetValue(bearer, out tokenEntity);

            if (path.Length == 6 && path[1] == "SID1" && path[4] == "exists")
            {
                Respond(context, apiKeyAccepted ? HttpStatusCode.OK : HttpStatusCode.Unauthorized, data.Accounts.Any(a => a.Email == path[5]) ? "true" : "false");
                return;
            }

            if (path.Length != 4 || path[0] != "api" || path[2] != "connector")
            {
                Respond(context, HttpStatusCode.NotFound, string.Empty);
                return;
            }

            var account = data.Accounts.FirstOrDefault(a => a.Email == path[1]);
            var entityId = path[1];
            switch (request.HttpMethod + " " + path[3])
            {
                case "POST testconnection" when apiKeyAccepted:
                    var test = SerializationHelper.ReadToObject<ConnectorInformation>(body);
                    RespondStatus(context, account != null && account.Password == test.PortalPassword
                        ? AgentConnectionStatus.Successful
                        : AgentConnectionStatus.InvalidPortalCredentials);
                    break;
                case "POST connectormspdetails" when apiKeyAccepted:
                    var details = SerializationHelper.ReadToObject<ConnectorInformation>(body);
                    if (account == null || account.Password != details.PortalPassword)
                    {
                        Respond(context, HttpStatusCode.Unauthorized, string.Empty);
                        break;
                    }

                    Respond(context, HttpStatusCode.OK, SerializationHelper.WriteFromObject(account.MspDetails, typeof(AgentMspDetailsResponse)));
                    break;
                case "POST register" when apiKeyAccepted:
                    var connector = SerializationHelper.ReadToObject<ConnectorInformation>(body);
                    if (account == null || account.Password != connector.PortalPassword)
                    {
                        RespondStatus(context, AgentConnectionStatus.InvalidPortalCredentials);
                        break;
                    }

                    ConnectorAuthDetails registered;
                    if (Connectors.TryGetValue(connector.EndUserEntityId, out registered) && registered.ConnectorId != connector.ConnectorId)
                    {
                        Respond(context, HttpStatusCode.BadRequest, SerializationHelper.WriteFromObject(
                            new BadRequestResponse { Message = "ALTERR_CONNECTOR_CONFLICT_001" }, typeof(BadRequestResponse)));
                        break;
                    }

                    Connectors[connector.EndUserEntityId] = new ConnectorAuthDetails
                    {
                        EntityId = connector.EndUserEntityId,
                        ConnectorId = connector.ConnectorId,
                        ConnectorPassword = connector.ConnectorPassword
                    };
                    RespondStatus(context, AgentConnectionStatus.Successful);
                    break;
                case "POST authenticate":
                    var login = SerializationHelper.ReadToObject<ConnectorAuthDetails>(body);
                    if (!Connectors.TryGetValue(entityId, out registered) || registered.ConnectorId != login.ConnectorId ||
                        registered.ConnectorPassword != login.ConnectorPassword)
                    {
                        RespondStatus(context, AgentConnectionStatus.InvalidAgentPassword);
                        break;
                    }

                    var token = Guid.NewGuid().ToString("N");
                    Tokens[token] = entityId;
                    Respond(context, HttpStatusCode.OK, SerializationHelper.WriteFromObject(new AgentAuthenticationResponse
                    {
                        AgentConnectionStatus = AgentConnectionStatus.Successful,
                        AgentAuthenticationDetails = new AgentAuthenticationDetails { JsonWebToken = token, EntityId = entityId }
                    }, typeof(AgentAuthenticationResponse)));
                    break;
                case "GET download" when tokenEntity == entityId:
                    var alerts = data.Accounts
                        .Where(a => a.MspDetails.RequestedEntityDetails.Id == entityId && a.Alerts != null)
                        .SelectMany(a => a.Alerts)
                        .Where(alert => Delivered.Add(entityId + "/" + alert.AlertId))
                        .ToList();
                    Respond(context, HttpStatusCode.OK, SerializationHelper.WriteFromObject(
                        new LabTechAlertDownloadResponse { Alerts = alerts }, typeof(LabTechAlertDownloadResponse)));
                    break;
                case "POST unregister" when tokenEntity == entityId:
                    Connectors.Remove(entityId);
                    foreach (var forgotten in Tokens.Where(t => t.Value == entityId).Select(t => t.Key).ToList())
                    {
                        Tokens.Remove(forgotten);
                    }

                    Respond(context, HttpStatusCode.OK, string.Empty);
                    break;
                default:
                    Respond(context, HttpStatusCode.Unauthorized, string.Empty);
                    break;
            }
        }

        private static void RespondStatus(HttpListenerContext context, AgentConnectionStatus status)
        {
            Respond(context, HttpStatusCode.OK, SerializationHelper.WriteFromObject(
                new AgentAuthenticationResponse { AgentConnectionStatus = status }, typeof(AgentAuthenticationResponse)));
        }

        private static void Respond(HttpListenerContext context, HttpStatusCode statusCode, string body)
        {
            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = (int)statusCode;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
