/*
 * Creates an ObjectDefinitionService over the given assignment list, which is passed on unchanged.
 */
using MelleRel.DomainModel.Legend.Configuration;
using System.Collections.Generic;

namespace MelleRel.Services
{
    internal class ServiceFactory : IServiceFactory
    {
        public IObjectDefinitionService CreateService(List<ObjectQueryAssignments> queryAssignments)
        {
            return new ObjectDefinitionService(queryAssignments);
        }
    }    
}
