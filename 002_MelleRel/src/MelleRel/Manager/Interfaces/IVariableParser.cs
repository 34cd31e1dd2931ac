/*
 * Reads the variables of a file into a VariableSection, the type that
 * IQueryExchangeResourceAccess.ImportQueries takes.
 */
using MelleRel.DomainModel.Variable;

namespace MelleRel.Manager.Interfaces
{
    public interface IVariableParser
    {
        VariableSection ReadVariables(string filePath);
    }
}
