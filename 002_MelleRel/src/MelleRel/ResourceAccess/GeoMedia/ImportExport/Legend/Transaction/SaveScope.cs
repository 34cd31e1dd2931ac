/*
 * Holds the outcome of saving legend entries: the wrapped legend as it was before saving, and the
 * list of processed item references. It judges the new legend's consistency from that list. The
 * legend counts as consistent when every successfully saved display entry also appears, by name,
 * among the successfully saved entry references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelleRel.DomainModel.Reporting;
using MelleRel.DomainModel.Reporting.Enums;
using MelleRel.Manager.Interfaces;
using MelleRel.ResourceAccess.GeoMedia.ImportExport.Legend.Wrapper;
using log4net;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Legend.Transaction
{
    public class SaveScope : ILegendSaveData, ILegendSaveScope
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        public List<ProcessedItemReference> SaveResult { get; private set; }
        private LegendWrapper _legendBeforeSavingNewEntries;
        public ILegendWrapper LegendBeforeSavingNewEntries 
        {
            get { return _legendBeforeSavingNewEntries; }
            // The setter casts with as, so an ILegendWrapper that is not a LegendWrapper is stored
            // as null.
            set { _legendBeforeSavingNewEntries = value as LegendWrapper;}
        }

        public SaveScope(LegendWrapper legendBeforeSaving, List<ProcessedItemReference> saveResult)
        {
            _legendBeforeSavingNewEntries = legendBeforeSaving ?? throw new ArgumentNullException("legendBeforeSaving");
            SaveResult = saveResult ?? throw new ArgumentNullException("saveResult");
        }

        /// <summary>
        /// Returns false at the first successful display entry that has no successful entry
        /// reference with the same name, and logs that entry's name. Items that failed are ignored,
        /// and a result with no successful display entries returns true.
        /// </summary>
        public bool IsNewLegendConsistent()
        {
            Log.Info("Perform consistency check");
            List<ProcessedItemReference> displayEntries =
                SaveResult.Where(r => r.Type == ProcessedItemCategory.LegendDisplayEntry && r.State == ProcessedItemState.Succeded).ToList();

            List<ProcessedItemReference> groupEntries =
                SaveResult.Where(r => r.Type == ProcessedItemCategory.LegendEntryReference && r.State == ProcessedItemState.Succeded).ToList();

            foreach (ProcessedItemReference displayEntry in displayEntries)
            {
                bool found = groupEntries.Any(ge => ge.ProcessedItemName == displayEntry.ProcessedItemName);
                if (!found)
                {
                    Log.Info($"Entry found in DisplayEntry, but not in GroupEntry: {displayEntry.ProcessedItemName}");
                    return false;
                }
            }
            return true;
        }

    }
}
