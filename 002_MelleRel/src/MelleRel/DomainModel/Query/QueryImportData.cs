/*
 * Holds a query read from a file, whether it already exists in the workspace, and whether it
 * should be imported. Only the import choice can change after construction; the other two stay as
 * given.
 */
namespace MelleRel.DomainModel.Query
{
  public class QueryImportData
  {
    private Query _queryFromFile;
    private bool _queryExistsInWorkspace;
    private bool _importToWorkspace;

    public QueryImportData(Query queryFromFile, bool queryExistsInWorkspace, bool importToWorkspace)
    {
      _queryFromFile = queryFromFile;
      _queryExistsInWorkspace = queryExistsInWorkspace;
      _importToWorkspace = importToWorkspace;
    }

    public Query QueryFromFile => _queryFromFile;

    public bool ImportToWorkspace
    {
      get => _importToWorkspace;
      set => this._importToWorkspace = value;
    }

    public bool QueryExistsInWorkspace => _queryExistsInWorkspace;
  }
}
