/*
 * Contract for query files: checks the export file type of a path, imports queries given a
 * VariableSection, and exports queries, reporting each processed item.
 */
using System.Collections.Generic;
using MelleRel.DomainModel.Query;
using MelleRel.DomainModel.Reporting;
using MelleRel.DomainModel.Variable;

namespace MelleRel.Manager.Interfaces
{
    public interface IQueryExchangeResourceAccess
    {
        ExportFileType GetValidatedFileType(string filePath);

        RequestResult<Query> ImportQueries(string filePath, VariableSection variableSection);

        List<ProcessedItemReference> ExportQueries(List<Query> exportableQueries, string queryFileName);
    }
}
