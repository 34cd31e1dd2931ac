/*
 * Builds one Query from the text of a query entry, given variable definitions and the file
 * version, and reports problems through the errorDetails out list.
 */
using System.Collections.Generic;
using MelleRel.DomainModel;
using MelleRel.DomainModel.Query;
using MelleRel.DomainModel.Reporting;
using MelleRel.DomainModel.Variable;

namespace MelleRel.ResourceAccess.IO.Builder
{
    public interface IQueryBuilder
    {
        Query BuildQuery(string queryEntry, List<VariableDefinition> variableDefinitions, FileVersion fileVersion, out List<ProcessedItemReference> errorDetails);
    }
}
