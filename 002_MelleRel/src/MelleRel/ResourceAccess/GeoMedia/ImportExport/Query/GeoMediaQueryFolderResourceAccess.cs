/*
 * Gives access to the queries of the open GeoMedia document, which sit in a visible "Queries"
 * subfolder and an optional hidden "AmtQueries" subfolder. Queries can be found or removed by
 * name, or by a single 1-based index that runs through the visible queries first and then the
 * hidden ones. Name lookups go through two cached name lists filled once in the constructor. Every
 * add or remove therefore has to update the matching list together with the GeoMedia collection.
 */
using MelleRel.Manager.Interfaces;
using Intergraph.GeoMedia.GeoMedia;
using System;
using System.Collections.Generic;
using System.Linq;
using Intergraph.GeoMedia.PDBPipe;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Query
{
    using Query = Intergraph.GeoMedia.PDBPipe.Query;

    public class GeoMediaQueryFolderResourceAccess : IGeoMediaQueryFolderResourceAccess
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private const string VisibleQueriesFolderName = "Queries";
        private const string HiddenQueriesFolderName = "AmtQueries";

        /// <summary>
        /// _hiddenQueries stays null when the document has no hidden subfolder; code touching it
        /// either checks for null or relies on _hiddenQueryNames staying empty in that case.
        /// </summary>
        private Queries _visibleQueries;
        private Queries _hiddenQueries;

        /// <summary>
        /// Cached names in the collections' enumeration order; GetAllAvailableQueryNames puts
        /// visible names before hidden ones.
        /// </summary>
        private List<string> _visibleQueryNames;
        private List<string> _hiddenQueryNames;

        public GeoMediaQueryFolderResourceAccess(Application geoMediaApplication)
        {
            var queryFolder = (geoMediaApplication.Document as Document).QueryFolder as QueryFolder;
            _visibleQueryNames = new List<string>();
            _hiddenQueryNames = new List<string>();
            _visibleQueries = queryFolder.QuerySubFolders[VisibleQueriesFolderName].Queries;

            var hiddenFolder = queryFolder.QuerySubFolders[HiddenQueriesFolderName];
            if (hiddenFolder != null)
            {
                _hiddenQueries = hiddenFolder.Queries;
            }

            // Must run after both collections are assigned, since it enumerates them to fill the
            // name caches.
            SetupQueryNames();
        }

        public int NumberOfAllAvailableQueries
        {
            get
            {
                if (_hiddenQueries != null)
                {
                    Log.Debug($"Number of queries is: Visible.Count({_visibleQueries.Count}) + Hidden.Count({_hiddenQueries.Count})");
                    return _visibleQueries.Count + _hiddenQueries.Count;
                }
                else
                {
                    Log.Debug($"Number of queries is: Visible.Count({_visibleQueries.Count})");
                    return _visibleQueries.Count;
                }
            }
        }

        //returns a Query Object in order to make sure that "something" which has all methods WE need is returned
        public Query LoadQueryFromFolder(object queryReference)
        {
            // A non-empty string is treated as a query name and yields null if no cached name
            // matches; any other reference is unboxed as an int index, so it has to be a boxed
            // int.
            var queryReferenceName = queryReference as string;
            if (!string.IsNullOrEmpty(queryReferenceName))
            {
                var allQueryNames = GetAllAvailableQueryNames();
                if (allQueryNames.Any(n => n.Equals(queryReferenceName)))
                {
                    return GetQueryByName(queryReferenceName);
                }

                return null;
            }

            return GetQueryByIndex((int)queryReference);
        }

        public void RemoveQueryFromFolder(object queryReference)
        {
            // Same rule as LoadQueryFromFolder: a non-empty string removes by name, anything else
            // is unboxed as an index.
            if (!string.IsNullOrEmpty(queryReference as string))
            {
                RemoveQueryByName(queryReference as string);
            }
            else
            {
                RemoveQueryByIndex((int)queryReference);
            }
        }

        public void AddQueryToFolder(Query queryToAdd)
        {
            Log.Info("Added query to visible folder " + queryToAdd.Name);
            // New queries always go into the visible folder, and the name cache is updated right
            // after so later name lookups find them.
            _visibleQueries.Append(queryToAdd);
            _visibleQueryNames.Add(queryToAdd.Name);
        }

        public List<string> GetAllAvailableQueryNames()
        {
            var allNames = new List<string>();
            allNames.AddRange(_visibleQueryNames);
            allNames.AddRange(_hiddenQueryNames);
            return allNames;
        }

        /// <summary>
        /// Returns the name unchanged if it exists; otherwise the part before the first dot is
        /// swapped for each known prefix in turn. E.g. "Old.Parcels" with an existing "New.Parcels"
        /// gives the prefix "New" and returns "New.Parcels"; a name with no dot or no match is
        /// returned as given.
        /// </summary>
        public string ReplacePrefix(string fullQueryName)
        {
            if (GetQueryByName(fullQueryName) != null)
            {
                return fullQueryName;
            }

            var index = fullQueryName.IndexOf(".");
            if (index != -1)
            {
                var queryNameWithoutPrefix = fullQueryName.Substring(index + 1);
                foreach (var queryPrefix in GetQueryPrefixes())
                {
                    var queryNameWithNewPrefix = string.Format("{0}.{1}", queryPrefix, queryNameWithoutPrefix);
                    if (GetQueryByName(queryNameWithNewPrefix) != null)
                    {
                        Log.Debug($"Replacing the current prefix and chande the query name from: {fullQueryName} to {queryNameWithNewPrefix}");
                        return queryNameWithNewPrefix;
                    }
                }
            }

            return fullQueryName;
        }

        private List<string> GetQueryPrefixes()
        {
            // Prefixes come in first-seen order with visible names first, and ReplacePrefix
            // returns on the first match, so this order decides between several matching prefixes.
            return GetAllAvailableQueryNames()
                .Where(qn => qn.IndexOf('.') > -1) // all qns where there is a dot these might have a prefix
                .Select(qn => qn.Substring(0, qn.IndexOf('.'))) // select the prefix (everything before the dot)
                .Distinct()
                .ToList();
        }

        private void RemoveQueryByIndex(int queryReference)
        {
            Query query;
            // Indexes up to the visible count address the visible folder; higher ones are shifted,
            // e.g. with 3 visible queries index 5 removes hidden query 2.
            if (queryReference <= _visibleQueries.Count)
            {
                // The query is fetched before removal so its name can still be read to update the
                // cache.
                query = _visibleQueries[queryReference];
                Log.Debug($"Removed query from visible folder. Index:{queryReference}");
                _visibleQueries.Remove(queryReference);
                _visibleQueryNames.Remove(query.Name);
            }
            else
            {
                var hiddenQueryIndex = queryReference - _visibleQueries.Count;
                query = _hiddenQueries[hiddenQueryIndex];

                Log.Debug($"Removed query from hidden folder. Index:{hiddenQueryIndex}");
                _hiddenQueries.Remove(hiddenQueryIndex);
                _hiddenQueryNames.Remove(query.Name);
            }
        }

        private void RemoveQueryByName(string queryName)
        {
            // Visible names are checked first, so if a name existed in both folders only the
            // visible query would be removed.
            if (_visibleQueryNames.Contains(queryName))
            {
                Log.Debug($"Removed query from visible folder. Name:" + queryName);
                _visibleQueries.Remove(queryName);
                _visibleQueryNames.Remove(queryName);
            }
            else if (_hiddenQueries != null && _hiddenQueryNames.Contains(queryName))
            {
                Log.Debug($"Removed query from hidden folder. Name:" + queryName);
                _hiddenQueries.Remove(queryName);
                _hiddenQueryNames.Remove(queryName);
            }
        }

        //find the query over the name not over the index because query names are unique
        private Query GetQueryByName(string queryName)
        {
            Query query = null;
            if (_visibleQueryNames.Contains(queryName))
            {
                Log.Debug($"Get query from visible folder. Name:" + queryName);
                query = _visibleQueries[queryName];
            }
            else if (_hiddenQueryNames.Contains(queryName))
            {
                Log.Debug($"Get query from hidden folder. Name:" + queryName);
                // No null check is needed here because _hiddenQueryNames stays empty when the
                // hidden folder is missing.
                query = _hiddenQueries[queryName];
            }

            return query;
        }

        //the count in Geomedia starts with 1 and has nothing to do with the the first index of an collection (which is 0 Based)
        private Query GetQueryByIndex(int index)
        {
            // With 3 visible and 2 hidden queries, indexes 1 to 3 hit the visible folder, 4 and 5
            // map to hidden indexes 1 and 2, and 0, negatives or 6 return null. With no hidden
            // folder the total equals the visible count, so the second branch is never taken.
            if (index > 0 && index <= _visibleQueries.Count)
            {
                Log.Debug($"Get query from visible folder. Index:{index}");
                return _visibleQueries[index];
            }

            if (index > 0 && index <= this.NumberOfAllAvailableQueries)
            {
                Log.Debug($"Get query from hidden folder. Index:{index - _visibleQueries.Count}");
                return _hiddenQueries[index - _visibleQueries.Count];
            }

            Log.Debug($"Get query returns null");
            return null;
        }

        private void SetupQueryNames()
        {
            Log.Info($"Setup the query names for: Visible {_visibleQueries.Count} / Hidden {(_hiddenQueries != null ? _hiddenQueries.Count : 0)}");

            var enumerator = _visibleQueries.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // Entries that do not cast to Query are skipped and get no cached name.
                var query = enumerator.Current as Query;
                if (query != null)
                {
                    _visibleQueryNames.Add(query.Name);
                }
            }

            if (_hiddenQueries == null)
            {
                return;
            }

            enumerator = _hiddenQueries.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var query = enumerator.Current as Query;
                if (query != null)
                {
                    _hiddenQueryNames.Add(query.Name);
                }
            }
        }
    }
}
