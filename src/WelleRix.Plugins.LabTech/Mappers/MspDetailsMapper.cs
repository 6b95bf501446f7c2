/*
 * Copies the API's entity records into the plug-in's own MspDetails shape field by field, keeping
 * the ApiInstance as given. Every record, whether requested, parent or child, goes through one
 * private mapping that turns null into null, so absent entities stay absent in the result.
 */
using System.Collections.Generic;
using System.Linq;
using WelleRix.Plugins.LabTech.Contracts.AgentApi.Entity;
using WelleRix.Plugins.LabTech.Contracts.Data;
using WelleRix.Plugins.LabTech.Contracts.Enums.Common;

namespace WelleRix.Plugins.LabTech.Mappers
{
    public static class MspDetailsMapper
    {
        public static MspDetails AgentMspDetails(AgentEntityDetails requested, List<AgentEntityDetails> children, AgentEntityDetails parent, ApiInstance apiInstance)
        {
            return new MspDetails
            {
                RequestedEntityDetails = EntityDetails(requested),
                ChildEntitiesDetails = children?.Select(EntityDetails).ToList(),
                ParentEntityDetails = EntityDetails(parent),
                ApiInstance = apiInstance
            };
        }

        private static EntityDetails EntityDetails(AgentEntityDetails details)
        {
            return details == null
                ? null
                : new EntityDetails
                {
                    EntityTypeCode = details.EntityTypeCode,
                    Id = details.Id,
                    Name = details.Name,
                    DisplayName = details.DisplayName,
                    ParentEntityId = details.ParentEntityId
                };
        }
    }
}
