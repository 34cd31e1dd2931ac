/*
 * Creates an object definition service from a list of object-to-query assignments.
 */
using System.Collections.Generic;
using MelleRel.DomainModel.Legend.Configuration;

namespace MelleRel.Services
{
    public interface IServiceFactory
    {
        IObjectDefinitionService CreateService(List<ObjectQueryAssignments> queryAssignments);
    }
}
