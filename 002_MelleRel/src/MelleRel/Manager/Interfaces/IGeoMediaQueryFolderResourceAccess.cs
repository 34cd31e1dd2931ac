/*
 * Contract for the GeoMedia query folder: loads, removes and adds PDBPipe queries through an
 * untyped reference, lists query names and rewrites the prefix of a full query name.
 */
using System.Collections.Generic;

namespace MelleRel.Manager.Interfaces
{
    public interface IGeoMediaQueryFolderResourceAccess
    {
        Intergraph.GeoMedia.PDBPipe.Query LoadQueryFromFolder(object queryReference);

        void RemoveQueryFromFolder(object queryReference);

        void AddQueryToFolder(Intergraph.GeoMedia.PDBPipe.Query queryToAdd);

        List<string> GetAllAvailableQueryNames();

        string ReplacePrefix(string fullQueryName);
    }
}
