/*
 * Converts legends in both directions between GeoMedia PView legend entries and the domain-model
 * legend entries. Export reads the display entries first. It collects the names of every display
 * entry it exported or failed on, then reads the group entries, where any entry carrying one of
 * those names becomes a lightweight LegendEntryReference. Group entries that point at a failed
 * display entry are then moved to the failures. Import builds new PView entries recursively and
 * appends display entries before group entries, because references are resolved by name against
 * the legend's display entries. Per-entry errors are caught and returned as ProcessedItemReference
 * rows, so one bad entry does not stop the rest of the run.
 */
using System;
using Exception = System.Exception;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MelleRel.Common;
using MelleRel.DomainModel.Legend;
using MelleRel.DomainModel.Query;
using MelleRel.DomainModel.Reporting;
using MelleRel.DomainModel.Reporting.Enums;
using MelleRel.ResourceAccess.GeoMedia.ImportExport.Legend.Allocator;
using MelleRel.ResourceAccess.GeoMedia.ImportExport.Legend.Converter;
using MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes;
using Intergraph.GeoMedia.GeoMedia;
using Intergraph.GeoMedia.GMControls;
using log4net;
using PView = Intergraph.GeoMedia.PView;
using DomainEntry = MelleRel.DomainModel.Legend.LegendEntry;
using LegendEntry = Intergraph.GeoMedia.PView.LegendEntry;
using LegendEntryReference = MelleRel.DomainModel.Legend.LegendEntryReference;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Legend
{
    /// <summary>
    /// Keeps no mutable state of its own. All fields are injected, read-only collaborators; the
    /// only run caches live in the pipeline allocator.
    /// </summary>
    internal class LegendEntryImportExporter : ILegendEntryImportExporter
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// LoadDataWithRetry makes at most this many LoadData calls: one first attempt and one
        /// retry. Setting it to 1 disables the retry.
        /// </summary>
        private const int MaxLoadDataAttempts = 2;
        private readonly Application _geoMediaApplication;
        private readonly IStyleDefinitionImportExporter _styleDefinitionImportExporter;
        private readonly IPropertySetImportExporter _propertySetImportExporter;
        private readonly ICoordinateTransformation _coordinateTransformation;
        private readonly LegendInputPipelineImportExportAllocator _inputPipelineImportExportAllocator;

        /// <summary>
        /// Every collaborator is required. A null argument throws ArgumentNullException at
        /// construction, naming the parameter, instead of failing later during an export or import.
        /// </summary>
        public LegendEntryImportExporter(Application geoMediaApplication,
            LegendInputPipelineImportExportAllocator inputPipelineImportExportAllocator,
            IStyleDefinitionImportExporter styleDefinitionImportExporter,
            IPropertySetImportExporter propertySetImportExporter,
            ICoordinateTransformation coordinateTransformation)
        {
            _geoMediaApplication = geoMediaApplication ?? throw new ArgumentNullException("geoMediaApplication");
            _inputPipelineImportExportAllocator = inputPipelineImportExportAllocator ?? throw new ArgumentNullException("inputPipelineImportExportAllocator");
            _styleDefinitionImportExporter = styleDefinitionImportExporter ?? throw new ArgumentNullException("styleDefinitionImportExporter");
            _propertySetImportExporter = propertySetImportExporter ?? throw new ArgumentNullException("propertySetImportExporter");
            _coordinateTransformation = coordinateTransformation ?? throw new ArgumentNullException("coordinateTransformation");
        }

        /// <summary>
        /// The order of steps matters. Display entries are exported first because their names drive
        /// how group entries are exported. The result lists display successes before group
        /// successes, and display failures before group failures.
        /// </summary>
        public RequestResult<MelleRel.DomainModel.Legend.LegendEntryBase> ExportLegendEntries(PView.Legend legend, bool exportOnlyVisibleLegendEntries)
        {
            var failedItemReferences = new List<ProcessedItemReference>();
            var successfulItems = new List<MelleRel.DomainModel.Legend.LegendEntryBase>();
            var displayEntryExportResult = ExportDisplayLegendEntries(legend, exportOnlyVisibleLegendEntries);

            // Failed display names are included on purpose. A group entry named like a failed
            // display entry still becomes a reference instead of a full export, so the filter step
            // below can find it.
            var displayEntryNames = displayEntryExportResult.SuccessfulItems.Select(s => s.Name).ToList();
            displayEntryNames.AddRange(displayEntryExportResult.FailedItems.Select(f => f.ProcessedItemName));

            var groupEntryExportResult = ExportGroupLegendEntries(legend, exportOnlyVisibleLegendEntries, displayEntryNames);

            // Mutates the group result in place. It must run before the group successes and
            // failures are copied into the combined lists, or the moved entries would be reported
            // as successes.
            FilterAllGroupEntriesReferencingFailedDisplayEntries(displayEntryExportResult, groupEntryExportResult);
            successfulItems.AddRange(displayEntryExportResult.SuccessfulItems.Cast<MelleRel.DomainModel.Legend.LegendEntryBase>());
            successfulItems.AddRange(groupEntryExportResult.SuccessfulItems);
            failedItemReferences.AddRange(displayEntryExportResult.FailedItems);
            failedItemReferences.AddRange(groupEntryExportResult.FailedItems);

            return new RequestResult<MelleRel.DomainModel.Legend.LegendEntryBase>(successfulItems, failedItemReferences);
        }

        public void ClearRunCache()
        {
            // The allocator owns the only caches involved; this call just empties them between
            // runs.
            _inputPipelineImportExportAllocator.ClearRunCaches();
        }

        /// <summary>
        /// Display entries are imported first so that they are already in legend.DisplayEntries
        /// when the group import resolves references by name. Swapping the two calls would make
        /// references to entries added in this same call fail. Display results come first in the
        /// returned list.
        /// </summary>
        public List<ProcessedItemReference> ImportLegendEntries(PView.Legend legend, List<MelleRel.DomainModel.Legend.LegendEntryBase> legendEntriesToSave,
            bool addNewEntriesAtEnd, bool displayOffForEmptyEntries)
        {
            var processDisplayEntries = ImportDisplayLegendEntries(legend, legendEntriesToSave, addNewEntriesAtEnd, displayOffForEmptyEntries);
            var processingGroupEntries = ImportGroupLegendEntries(legend, legendEntriesToSave, addNewEntriesAtEnd);
            return processDisplayEntries.Concat(processingGroupEntries).ToList();
        }

        /// <summary>
        /// PView collections are 1-based, hence the loop from 1 to Count inclusive. Passing null as
        /// the name list means no display entry, at any depth, is ever turned into a reference.
        /// Each top-level entry is handled on its own; a failure becomes a result row and the loop
        /// continues.
        /// </summary>
        private RequestResult<MelleRel.DomainModel.Legend.LegendEntryBase> ExportDisplayLegendEntries(PView.Legend geoMediaLegend, bool exportOnlyVisibleLegendEntries)
        {
            var legendEntries = new List<MelleRel.DomainModel.Legend.LegendEntryBase>();
            var processingResult = new List<ProcessedItemReference>();

            for (int i = 1; i <= geoMediaLegend.DisplayEntries.Count; i++)
            {
                // The Name accesses in the handlers use the null-conditional operator, so logging
                // and reporting still work when this cast yields null.
                var geomediaLegendEntry= geoMediaLegend.DisplayEntries[i] as PView.LegendEntry;

                try
                {
                    MelleRel.DomainModel.Legend.LegendEntryBase subLegendEntry = SingleOrDefaultLegendEntry(exportOnlyVisibleLegendEntries, geomediaLegendEntry, 
                        LegendCategory.Display, null);

                    if (subLegendEntry != null)
                    {
                        legendEntries.Add(subLegendEntry);
                    }
                }
                catch (ImportException ex)
                {
                    // An ImportException already carries a code and parameters, which are passed
                    // through unchanged.
                    Log.Warn($"Error while reading geomedia display legend entry {geomediaLegendEntry?.Name} with error code {ex.ErrorCode}");
                    processingResult.Add(ProcessedItemReference.CreateProcessedItemReference(geomediaLegendEntry?.Name,
                        ProcessedItemCategory.LegendDisplayEntry, ex.ErrorCode, ex.Parameters));
                }
                catch (Exception ex)
                {
                    // Any other exception is reported with the fixed code 1401 and the entry name
                    // as its only parameter.
                    Log.Error($"Unexpected error while reading geomedia display legend entry {geomediaLegendEntry?.Name} with error  {ex}");
                    processingResult.Add(ProcessedItemReference.CreateProcessedItemReference(
                            geomediaLegendEntry?.Name,
                            ProcessedItemCategory.LegendDisplayEntry,
                            1401,
                            geomediaLegendEntry?.Name));
                }
            }

            return new RequestResult<MelleRel.DomainModel.Legend.LegendEntryBase>(legendEntries, processingResult);
        }

        /// <summary>
        /// Works like the display export, but it passes the collected display names down. A
        /// top-level or nested group entry whose name exactly matches one of them is exported as a
        /// reference instead of in full. Unexpected errors are reported with code 1402.
        /// </summary>
        private RequestResult<MelleRel.DomainModel.Legend.LegendEntryBase> ExportGroupLegendEntries(PView.Legend geoMediaLegend, bool exportOnlyVisibleLegendEntries, List<string> displayEntries)
        {
            var legendEntries = new List<MelleRel.DomainModel.Legend.LegendEntryBase>();
            var processingResult = new List<ProcessedItemReference>();

            for (int i = 1; i <= geoMediaLegend.GroupEntries.Count; i++)
            {
                var geomediaLegendEntry = geoMediaLegend.GroupEntries[i] as PView.LegendEntry;

                try
                {
                    var subLegendEntry = SingleOrDefaultLegendEntry(exportOnlyVisibleLegendEntries, geomediaLegendEntry, LegendCategory.Group, displayEntries);
                    if (subLegendEntry != null)
                    {
                        legendEntries.Add(subLegendEntry);
                    }
                }
                catch (ImportException ex)
                {
                    Log.Warn($"Error while reading geomedia group legend entry {geomediaLegendEntry?.Name} with error code {ex.ErrorCode}");
                    processingResult.Add(ProcessedItemReference.CreateProcessedItemReference(geomediaLegendEntry?.Name,
                        ProcessedItemCategory.LegendGroupEntry, ex.ErrorCode, ex.Parameters));
                }
                catch (Exception ex)
                {
                    Log.Error($"Unexpected error while reading geomedia group legend entry {geomediaLegendEntry?.Name} with error  {ex}");
                    processingResult.Add(ProcessedItemReference.CreateProcessedItemReference(
                            geomediaLegendEntry?.Name,
                            ProcessedItemCategory.LegendGroupEntry,
                            1402,
                            geomediaLegendEntry?.Name));
                }
            }

            return new RequestResult<MelleRel.DomainModel.Legend.LegendEntryBase>(legendEntries, processingResult);
        }

        /// <summary>
        /// For each failed display entry, every successful group entry whose HasReferenceTo returns
        /// true for that name moves from SuccessfulItems to FailedItems with code 1403. Example:
        /// display entry Roads failed and group entry Transport references it, so Transport ends up
        /// only in the failures. A group entry hit by a second failed name is not added twice,
        /// because it is already gone from SuccessfulItems.
        /// </summary>
        private static void FilterAllGroupEntriesReferencingFailedDisplayEntries(RequestResult<MelleRel.DomainModel.Legend.LegendEntryBase> displayEntries, RequestResult<MelleRel.DomainModel.Legend.LegendEntryBase> groupEntries)
        {
            foreach (var processedItemReference in displayEntries.FailedItems)
            {
                var failedName = processedItemReference.ProcessedItemName;
                // ToList materialises the matches first. The loop below removes from
                // SuccessfulItems, and enumerating a lazy Where over a list while removing from it
                // would throw InvalidOperationException.
                var groupEntriesAffectedByRemove = groupEntries.SuccessfulItems.Where(ge => ge.HasReferenceTo(failedName)).ToList();
                foreach (var groupEntry in groupEntriesAffectedByRemove)
                {
                    var failingMessage = ProcessedItemReference.CreateProcessedItemReference(groupEntry.Name, ProcessedItemCategory.LegendGroupEntry, 1403, groupEntry.Name);
                    groupEntries.SuccessfulItems.Remove(groupEntry);
                    groupEntries.FailedItems.Add(failingMessage);
                }
            }
        }

        /// <summary>
        /// Returns one of three things. It returns null when the visibility filter excludes the
        /// entry; that drops its whole subtree, since nothing below it is visited. It returns a
        /// reference when the name list contains the entry's name. Otherwise it returns the full
        /// recursive export.
        /// </summary>
        private MelleRel.DomainModel.Legend.LegendEntryBase SingleOrDefaultLegendEntry(bool exportOnlyVisibleLegendEntries, LegendEntry currentLegendEntry, LegendCategory category, List<string> displayEntries)
        {
            var include = true;

            if (exportOnlyVisibleLegendEntries)
            {
                // Only DisplayMode Off excludes an entry; every other display mode counts as
                // visible.
                include = currentLegendEntry.DisplayMode != (int)PView.DisplayModeConstants.DGMDisplayModeOff;
            }

            if (include)
            {
                if (displayEntries != null)
                {
                    var nameOfTheLegendEntry = currentLegendEntry.Name;

                    // string.Equals is ordinal and case-sensitive. Example: Roads matches Roads
                    // but not roads, so roads would be exported in full.
                    var onlyName = displayEntries.FirstOrDefault(de => de.Equals(nameOfTheLegendEntry));

                    if (onlyName != null)
                    {
                        // The reference keeps only the name and the category; the entry's style,
                        // input, properties and children are not exported here.
                        return new LegendEntryReference()
                        {
                            Name = onlyName,
                            Category = category
                        };
                    }
                }


                // Indirect recursion: ExportRecursively calls ExportSubLegendEntries, which calls
                // back into this method, so the depth follows the nesting of the GeoMedia legend.
                return ExportRecursively(currentLegendEntry, exportOnlyVisibleLegendEntries, category, displayEntries);
            }

            return null;
        }

        /// <summary>
        /// Exports recursively the PView display legend entry in a domain model legend entry
        /// </summary>
        /// <remarks>This method is also used to export group entries due to the fact that the behaviour is equal in 
        /// the both cases.</remarks>
        /// <param name="geoMediaLegendEntry">GeoMedia Legend Entry in PView with Name Property</param>
        /// <param name="exportOnlyVisibleLegendEntries">Exports only legend entries where display mode is not set to off</param>
        private DomainEntry ExportRecursively(LegendEntry geoMediaLegendEntry, bool exportOnlyVisibleLegendEntries, LegendCategory category, List<string> displayEntries)
        {
            // The scale range is only available through out parameters, so it is read before the
            // object initializer that uses both values.
            geoMediaLegendEntry.GetDisplayScaleRange(out double minScaleRange, out double maxScaleRange);

            var domainModelEntry = new DomainEntry()
            {
                Category = category,
                Type = geoMediaLegendEntry.Type,
                DisplayMode = EnumConverter.ToDomainModelEnum((PView.DisplayModeConstants)geoMediaLegendEntry.DisplayMode),
                GeometryFieldName = geoMediaLegendEntry.GeometryFieldName,
                Locatable = geoMediaLegendEntry.Locatable,
                Name = geoMediaLegendEntry.Name,
                Purpose = EnumConverter.ToDomainModelEnum(geoMediaLegendEntry.Purpose),
                Status = geoMediaLegendEntry.Status,
                StyleScaling = EnumConverter.ToDomainModelEnum(geoMediaLegendEntry.StyleScaling),
                Selected = geoMediaLegendEntry.Selected,
                MinScaleRange = minScaleRange,
                MaxScaleRange = maxScaleRange
            };

            // The coordinate transformation is stripped before the recordset is exported.
            // ImportRecursively puts it back with AddCoordinateTransformation, so the two calls
            // form a round trip.
            Intergraph.GeoMedia.GDO.GRecordset inputRecordset = _coordinateTransformation.RemoveCoordinateTransformation(geoMediaLegendEntry.InputRecordset);

            PipelineBase inputPipeline = null;

            // Without an input recordset, Input stays null; on import, a null Input skips the
            // pipeline import entirely.
            if (inputRecordset != null)
            {
                // The allocator chooses the exporter for this recordset and returns the matching
                // domain recordset through the out parameter. The same allocator is passed on so
                // that nested pipelines are resolved through it too.
                var exporterWithRecordset = _inputPipelineImportExportAllocator.GetExporterWithRecordset(inputRecordset, out var domainModelInputRecordset);
                inputPipeline = exporterWithRecordset.ExportRecursive(domainModelInputRecordset, _inputPipelineImportExportAllocator);
            }

            domainModelEntry.Input = inputPipeline;

            // A null style, or one that is not a PView.StyleDefinition, leaves the domain Style
            // unset.
            if (geoMediaLegendEntry.Style is PView.StyleDefinition geomediaStyle)
            {
                var styleDefinition = _styleDefinitionImportExporter.ExportRecursively(geomediaStyle);
                domainModelEntry.Style = styleDefinition;
            }

            var propertySets = _propertySetImportExporter.Export(geoMediaLegendEntry.PropertySet);

            domainModelEntry.PropertySet = propertySets;

            //Recursion
            var displayEntrySubLegendEntries = ExportSubLegendEntries(geoMediaLegendEntry.DisplayEntries, exportOnlyVisibleLegendEntries, category, displayEntries);
            // Both child lists reuse the parent's category and the same name list. Nested children
            // of a group entry can therefore also collapse to references, while nested display
            // children never do.
            domainModelEntry.DisplayEntries = displayEntrySubLegendEntries;

            //Recursion
            var groupEntrySubLegendEntries = ExportSubLegendEntries(geoMediaLegendEntry.GroupEntries, exportOnlyVisibleLegendEntries, category, displayEntries);
            domainModelEntry.GroupEntries = groupEntrySubLegendEntries;

            return domainModelEntry;
        }

        /// <summary>
        /// Unlike the top-level loops, there is no try/catch here. An exception in any nested entry
        /// propagates and makes the whole top-level entry fail. Children excluded by the visibility
        /// filter come back as null and are left out.
        /// </summary>
        private List<MelleRel.DomainModel.Legend.LegendEntryBase> ExportSubLegendEntries(PView.LegendEntries geoMediaLegendEntries, bool exportOnlyVisibleLegendEntries, LegendCategory category, List<string> displayEntries)
        {
            List<MelleRel.DomainModel.Legend.LegendEntryBase> legendEntries = new List<MelleRel.DomainModel.Legend.LegendEntryBase>();
            
            for(int i = 1; i <= geoMediaLegendEntries.Count; i++)
            {
                var geomediaLegendEntry = geoMediaLegendEntries[i] as PView.LegendEntry;
                var subLegendEntry = SingleOrDefaultLegendEntry(exportOnlyVisibleLegendEntries, geomediaLegendEntry, category, displayEntries);

                if (subLegendEntry != null)
                {
                    legendEntries.Add(subLegendEntry);
                }
            }

            return legendEntries;
        }

        /// <summary>
        /// The insert position starts at 1, meaning in front of the existing entries, or at Count +
        /// 1 when appending at the end. It grows only when an entry is actually appended, so
        /// imported entries keep their input order without gaps. Example: with 3 existing entries
        /// and addNewEntriesAtEnd set, the first two imports go to positions 4 and 5.
        /// </summary>
        private List<ProcessedItemReference> ImportDisplayLegendEntries(PView.Legend legend, List<MelleRel.DomainModel.Legend.LegendEntryBase> legendEntriesToSave, 
            bool addNewEntriesAtEnd, bool displayOffForEmptyEntries)
        {
            var processingResult = new List<ProcessedItemReference>();

            int index = 1;

            if (addNewEntriesAtEnd)
            {
                index += legend.DisplayEntries.Count;
            }

            // Only items in the Display category are considered here; ToList takes a snapshot of
            // them before the loop starts.
            foreach (var currentEntryToSave in legendEntriesToSave.Where(le => le.Category == LegendCategory.Display).ToList())
            {
                try
                {
                    Log.Info("Start import display entry: " + currentEntryToSave.Name);

                    LegendEntry entryToSave = ImportRecursively(
                        currentEntryToSave,
                        legend.DisplayEntries,
                        ref processingResult);

                    // Thematic reclassification runs on the detached entry, before it is appended
                    // to the legend and before its data is loaded.
                    BuildPossibleThematicalClassStructure(entryToSave);
                    
                    // processingResult also collects the success rows written below. A second
                    // input entry with the same name as an already imported one is therefore not
                    // appended; instead a row with code 1509 and the legend name is added.
                    // Example: two entries named Roads, where the first is appended and the second
                    // is reported.
                    if (processingResult.Any(pi => pi.ProcessedItemName == entryToSave.Name))
                    {
                        Log.Warn("Entry " + currentEntryToSave.DisplayName() + " already exists in " + legend.Name + ".DisplayEntries and will not be added again.");
                        processingResult.Add(ProcessedItemReference.CreateProcessedItemReference(legend.Name, 
                            ProcessedItemCategory.LegendDisplayEntry, 1509, currentEntryToSave.DisplayName()));
                    }
                    else
                    {
                        // The steps run in a fixed order: append at the current position, then
                        // load data (which may switch empty entries off), then force every entry
                        // to be collapsed.
                        legend.DisplayEntries.Append(entryToSave, index);
                        LoadDataRecursively(entryToSave, displayOffForEmptyEntries);
                        CollapseDisplayEntriesRecursive(entryToSave);
                        processingResult.Add(ProcessedItemReference.CreateProcessedItemReference(currentEntryToSave.Name, ProcessedItemCategory.LegendDisplayEntry));
                        index++;
                    }
                }
                catch (ImportException ex)
                {
                    Log.Warn($"Error while importing display legend entry {currentEntryToSave.DisplayName()} with error code {ex.ErrorCode}");
                    processingResult.Add(ProcessedItemReference.CreateProcessedItemReference(currentEntryToSave.DisplayName(),
                        ProcessedItemCategory.LegendDisplayEntry, ex.ErrorCode, ex.Parameters));
                }
                catch (Exception ex)
                {
                    Log.Error($"Unexpected error while importing display legend entry {currentEntryToSave.DisplayName()} with error  {ex}");
                    processingResult.Add(ProcessedItemReference.CreateProcessedItemReference(currentEntryToSave.DisplayName(),
                        ProcessedItemCategory.LegendDisplayEntry, 1502, currentEntryToSave.DisplayName()));
                }
            }

            return processingResult;
        }

        /// <summary>
        /// References are resolved against legend.DisplayEntries, not GroupEntries, both in nested
        /// entries and at the top level. The group collection is switched to write access before
        /// the loop and again immediately before every Append.
        /// </summary>
        private List<ProcessedItemReference> ImportGroupLegendEntries(PView.Legend legend, List<MelleRel.DomainModel.Legend.LegendEntryBase> legendEntriesToSave, bool addNewEntriesAtEnd)
        {
            var processingResult = new List<ProcessedItemReference>();
            int index = 1;

            if (addNewEntriesAtEnd)
            {
                index += legend.GroupEntries.Count;
            }

            legend.GroupEntries.AccessMode = PView.LegendEntriesAccessConstants.DGMLegendEntriesWrite;

            foreach (var currentEntryToSave in legendEntriesToSave.Where(le => le.Category == LegendCategory.Group).ToList())
            {
                try
                {
                    Log.Info("Start import group entry: " + currentEntryToSave.Name);

                    LegendEntry entryToSave = ImportRecursively(
                        currentEntryToSave,
                        legend.DisplayEntries,
                        ref processingResult);

                    // A non-null result means the item was a full domain entry. Null means it was
                    // not, so it is handled below as a reference to an existing display entry.
                    if (entryToSave != null)
                    {
                        legend.GroupEntries.AccessMode = PView.LegendEntriesAccessConstants.DGMLegendEntriesWrite;
                        legend.GroupEntries.Append(entryToSave, index);
                        processingResult.Add(ProcessedItemReference.CreateProcessedItemReference(currentEntryToSave.DisplayName(), ProcessedItemCategory.LegendGroupEntry));
                        index++;
                    }
                    else
                    {
                        // Returns null both when the item is not a LegendEntryReference and when
                        // no display entry has its name; both cases end in the error branch.
                        var groupEntry = FindReferencedLegendEntry(currentEntryToSave, legend.DisplayEntries);

                        if (groupEntry != null)
                        {
                            // Only reference rows with the same name count as duplicates. These
                            // rows come from earlier top-level references in this loop and from
                            // nested references inside group entries imported earlier in it.
                            // Example: two top-level references to Roads, where the first is
                            // appended and the second gets code 1509.
                            if (processingResult.Any(pi => pi.Type == ProcessedItemCategory.LegendEntryReference && pi.ProcessedItemName == groupEntry.Name))
                            {
                                Log.Warn("Entry " + currentEntryToSave.DisplayName() + " already exists in " + legend.Name + ".GroupEntries and will not be added anymore.");
                                processingResult.Add(ProcessedItemReference.CreateProcessedItemReference(legend.Name, ProcessedItemCategory.LegendEntryReference,
                                    1509,
                                    currentEntryToSave.DisplayName()));
                            }
                            else
                            {
                                legend.GroupEntries.AccessMode = PView.LegendEntriesAccessConstants.DGMLegendEntriesWrite;
                                // The very PView object found in DisplayEntries is appended to
                                // GroupEntries, so both collections hold the same entry.
                                legend.GroupEntries.Append(groupEntry, index);
                                index++;
                                processingResult.Add(ProcessedItemReference.CreateProcessedItemReference(currentEntryToSave.Name, ProcessedItemCategory.LegendEntryReference));
                            }
                        }
                        else
                        {
                            Log.Error("No changes in the group entries. Importing group entry without referenced display entry " + currentEntryToSave.DisplayName() + ".");
                            // Reported with ImportErrorCode.DuplicateGroupEntries and the entry's
                            // display name as parameter; nothing is appended.
                            processingResult.Add(ProcessedItemReference.CreateProcessedItemReference(currentEntryToSave.Name,
                                ProcessedItemCategory.LegendGroupEntry,
                                DomainModel.ImportErrorCode.DuplicateGroupEntries,
                                currentEntryToSave.DisplayName()));
                        }
                    }
                }
                catch (ImportException ex)
                {
                    Log.Warn($"Error while importing group legend entry {currentEntryToSave.DisplayName()} with error code {ex.ErrorCode}");
                    processingResult.Add(ProcessedItemReference.CreateProcessedItemReference(currentEntryToSave.DisplayName(),
                        ProcessedItemCategory.LegendGroupEntry, ex.ErrorCode, ex.Parameters));
                }
                catch (Exception ex)
                {
                    Log.Error($"Unexpected error while importing group legend entry {currentEntryToSave.DisplayName()} with error  {ex}");
                    processingResult.Add(ProcessedItemReference.CreateProcessedItemReference(currentEntryToSave.DisplayName(),
                        ProcessedItemCategory.LegendGroupEntry, 1503, currentEntryToSave.DisplayName()));
                }
            }

            return processingResult;
        }

        /// <summary>
        /// Returns null for anything that is not a DomainEntry, and callers use that null to detect
        /// references. The order is: create the entry, then set its name, properties, style, input
        /// and children, and finally its scalar attributes. processingResult is the caller's list,
        /// so reference rows added at any depth are visible to the caller's duplicate checks.
        /// </summary>
        private LegendEntry ImportRecursively(MelleRel.DomainModel.Legend.LegendEntryBase currentEntryToSave, PView.LegendEntries existingDisplayEntries, ref List<ProcessedItemReference> processingResult)
        {
            if (currentEntryToSave is DomainEntry domainEntry)
            {
                var legendEntryToSave = _geoMediaApplication.CreateService("GeoMedia.LegendEntry") as LegendEntry;
                legendEntryToSave.Name = domainEntry.Name;

                // The domain properties are written into the PropertySet that already belongs to
                // the newly created entry.
                _propertySetImportExporter.Import(domainEntry.PropertySet, legendEntryToSave.PropertySet);

                var styleDefinition = _styleDefinitionImportExporter.ImportRecursively(domainEntry.Style);

                // A null style result leaves the style the new entry was created with untouched.
                if (styleDefinition != null)
                {
                    legendEntryToSave.Style = styleDefinition;
                }

                if (domainEntry.Input != null)
                {
                    var inputImporter = _inputPipelineImportExportAllocator.GetImporter(domainEntry.Input.GetType());
                    // The first depending query name, if there is one, is used as the alias both
                    // for importing the pipeline and for reapplying the coordinate transformation.
                    // Example: names Q1 and Q2 give Q1; an empty list gives null.
                    string selectedAlias = domainEntry.Input.DependingQueryNames.Any() ? domainEntry.Input.DependingQueryNames[0] : null;
                    var importedRecordset = inputImporter.ImportRecursive(domainEntry.Input, _inputPipelineImportExportAllocator, selectedAlias);
                    legendEntryToSave.InputRecordset = _coordinateTransformation.AddCoordinateTransformation(importedRecordset, domainEntry.GeometryFieldName, selectedAlias);
                }

                // Display children are appended in source order. Unlike group children, they are
                // never resolved as references to existing entries.
                foreach (var source in domainEntry.DisplayEntries)
                {
                    //Recursion
                    LegendEntry subEntry = ImportRecursively(source, existingDisplayEntries, ref processingResult);
                    legendEntryToSave.DisplayEntries.AccessMode = PView.LegendEntriesAccessConstants.DGMLegendEntriesWrite;
                    legendEntryToSave.DisplayEntries.Append(subEntry);
                }

                foreach (var source in domainEntry.GroupEntries)
                {
                    // Can be entry or displayentry reference
                    //Recursion
                    LegendEntry subEntry = ImportRecursively(source, existingDisplayEntries, ref processingResult);

                    // A null result means the child was not a full domain entry. It is then looked
                    // up by name among the legend's display entries passed in from the top level,
                    // not among this entry's own children.
                    if (subEntry != null)
                    {
                        legendEntryToSave.GroupEntries.AccessMode = PView.LegendEntriesAccessConstants.DGMLegendEntriesWrite;
                        subEntry.GroupEntries.AccessMode = PView.LegendEntriesAccessConstants.DGMLegendEntriesWrite;
                        legendEntryToSave.GroupEntries.Append(subEntry);
                    }
                    else
                    {
                        subEntry = FindReferencedLegendEntry(source, existingDisplayEntries);
                        if (subEntry != null)
                        {
                            // The same duplicate rule as the top-level group import: a name
                            // already recorded as a reference in this list is skipped and reported
                            // with code 1509.
                            if (processingResult.Any(pi => pi.Type == ProcessedItemCategory.LegendEntryReference &&
                                pi.ProcessedItemName == subEntry.Name))
                            {
                                Log.Warn("Entry " + source.DisplayName() + " already exists in " + legendEntryToSave.Name + ".GroupEntries and will not be added anymore.");
                                processingResult.Add(ProcessedItemReference.CreateProcessedItemReference(legendEntryToSave.Name, ProcessedItemCategory.LegendEntryReference,
                                    1509, source.DisplayName()));
                            }
                            else
                            {
                                legendEntryToSave.GroupEntries.AccessMode = PView.LegendEntriesAccessConstants.DGMLegendEntriesWrite;
                                legendEntryToSave.GroupEntries.Append(subEntry);
                                processingResult.Add(ProcessedItemReference.CreateProcessedItemReference(subEntry.Name, ProcessedItemCategory.LegendEntryReference));
                            }
                        }
                        else
                        {
                            // A reference that points nowhere is logged and recorded with code
                            // 1504, carrying both the parent's display name and the missing name.
                            // Importing the parent entry carries on without it.
                            Log.Error(domainEntry.Name + " references a not existing display entry " + source.Name);
                            processingResult.Add(ProcessedItemReference.CreateProcessedItemReference(source.Name, ProcessedItemCategory.LegendGroupEntry,
                                1504, domainEntry.DisplayName(), source.Name));
                        }

                    }
                }

                // The scale range and the scalar attributes are set after all children have been
                // attached. Display mode, purpose and style scaling go through EnumConverter, the
                // reverse of the conversions in ExportRecursively.
                legendEntryToSave.SetDisplayScaleRange(domainEntry.MinScaleRange, domainEntry.MaxScaleRange);
                legendEntryToSave.DisplayMode = (int)EnumConverter.ToGeoMediaConstant(domainEntry.DisplayMode);
                legendEntryToSave.GeometryFieldName = domainEntry.GeometryFieldName;
                legendEntryToSave.Locatable = domainEntry.Locatable;
                legendEntryToSave.Purpose = EnumConverter.ToGeoMediaConstant(domainEntry.Purpose);
                legendEntryToSave.StyleScaling = EnumConverter.ToGeoMediaConstant(domainEntry.StyleScaling);
                legendEntryToSave.Selected = domainEntry.Selected;

                return legendEntryToSave;
            }
            return null;
        }

        /// <summary>
        /// Applies only when a LegendEntryType property exists and holds one of the two thematic
        /// values. The steps are: snapshot the children, build one thematic class per child,
        /// classify the entry, then restore the per-child settings from the snapshots. Example:
        /// three children give three copies and three classes, and the three classified children
        /// are then restored pairwise.
        /// </summary>
        private void BuildPossibleThematicalClassStructure(LegendEntry entryToSave)
        {
            int index = _propertySetImportExporter.IndexOfProperty(entryToSave.PropertySet, "LegendEntryType");

            // The index is treated as found only when it is 1 or higher, matching the 1-based
            // property collection.
            if (index >= 1 && (entryToSave.PropertySet[index].Value.ToString() == "Unique Value Thematic" 
                || entryToSave.PropertySet[index].Value.ToString() == "Range Thematic"))
            {
                var subDisplayEntriesBefore = new List<LegendEntry>();
                // Besides building the collection, this fills subDisplayEntriesBefore with copies.
                // It must run before ClassifyLegendEntry so that the copies hold the settings from
                // before classification.
                var collection = CreateThematicClassEntryCollection(entryToSave, subDisplayEntriesBefore);

                var service = _geoMediaApplication.CreateService("GeoMedia.ThematicClassificationService") as PView.ThematicClassificationService;
                service.LegendEntry = entryToSave;
                var attributeNamesIndex = _propertySetImportExporter.IndexOfProperty(entryToSave.PropertySet, "Thematic Attribute Field");
                // If the property is missing, AttributeFieldNames is simply left unset before
                // classifying.
                if (attributeNamesIndex != -1)
                {
                    service.AttributeFieldNames = entryToSave.PropertySet[attributeNamesIndex].Value;
                }
                service.ClassifyLegendEntry(collection);

                // Pairs the i-th child after classification with the i-th snapshot. It therefore
                // relies on classification keeping the number and order of the children.
                ReplacePossibleChangedValues(entryToSave, subDisplayEntriesBefore);

            }
        }

        /// <summary>
        /// Builds one ThematicClass per display child, in child order, from that child's Class
        /// Type, Class, Title and Style. Each child's Copy is added to subDisplayEntriesBefore at
        /// position i - 1.
        /// </summary>
        private Intergraph.GeoMedia.PClient.GMCollection CreateThematicClassEntryCollection(LegendEntry entryToSave, List<LegendEntry> subDisplayEntriesBefore)
        {
            Intergraph.GeoMedia.PClient.GMCollection collection = _geoMediaApplication.CreateService("GeoMedia.GMCollection") as Intergraph.GeoMedia.PClient.GMCollection;

            for (int i = 1; i <= entryToSave.DisplayEntries.Count; i++)
            {
                var classificationEntry = _geoMediaApplication.CreateService("GeoMedia.ThematicClass") as PView.ThematicClass;
                var classificationSubEntry = entryToSave.DisplayEntries[i] as PView.LegendEntry;

                subDisplayEntriesBefore.Add(classificationSubEntry.Copy() as LegendEntry);

                // The cast unboxes the property value, so a value that is not a boxed int throws
                // InvalidCastException.
                classificationEntry.ClassType = (int)classificationSubEntry.PropertySet["Class Type"].Value;
                // The default class gets no Class value; every other class type copies it from the
                // child.
                if (classificationEntry.ClassType != (int)Intergraph.GeoMedia.PView.ThematicClassificationConstants.DGMThematicClassificationDefaultClass)
                {
                    classificationEntry.Class = classificationSubEntry.PropertySet["Class"].Value;
                }
                classificationEntry.Title = classificationSubEntry.PropertySet["Title"].Value.ToString();
                classificationEntry.Style = classificationSubEntry.Style;

                collection.Add(classificationEntry);
            }

            return collection;
        }

        /// <summary>
        /// Puts back on each classified child what classification may have changed: DisplayMode,
        /// DisplayVisible, Locatable, Selected and StyleScaling, all taken from the matching
        /// snapshot.
        /// </summary>
        private void ReplacePossibleChangedValues(LegendEntry entryToSave, List<LegendEntry> subDisplayEntriesBefore)
        {
            for (int i = 1; i <= entryToSave.DisplayEntries.Count; i++)
            {
                var entryBeforeClassification = subDisplayEntriesBefore[i - 1];
                var classificationSubEntry = entryToSave.DisplayEntries[i] as PView.LegendEntry;

                classificationSubEntry.DisplayMode = entryBeforeClassification.DisplayMode;

                var displayIndex = _propertySetImportExporter.IndexOfProperty(entryBeforeClassification.PropertySet, "DisplayVisible");

                // Stays null when the snapshot has no DisplayVisible property, and that null is
                // what gets written below.
                object displayVisibleBackup = null;

                if (displayIndex != -1)
                {
                    displayVisibleBackup = entryBeforeClassification.PropertySet[displayIndex].Value;
                }

                var displayVisibleIndex = _propertySetImportExporter.IndexOfProperty(classificationSubEntry.PropertySet, "DisplayVisible");

                if (displayVisibleIndex != -1)
                {
                    // Written only when the classified child has the property, whereas
                    // GroupVisible below is always assigned, possibly null.
                    classificationSubEntry.PropertySet[displayVisibleIndex].Value = displayVisibleBackup;
                }

                //old mlx propertyset is outdated
                classificationSubEntry.PropertySet["GroupVisible"].Value = displayVisibleBackup;

                classificationSubEntry.Locatable = entryBeforeClassification.Locatable;
                classificationSubEntry.Selected = entryBeforeClassification.Selected;
                classificationSubEntry.StyleScaling = entryBeforeClassification.StyleScaling;
            }
        }

        /// <summary>
        /// A linear search over the 1-based collection using ordinal, case-sensitive equality. With
        /// duplicate names the first match wins, and null is returned when there is no match.
        /// </summary>
        private static LegendEntry FirstOrDefaultLegendEntryByName(PView.LegendEntries searchCollection, string nameToFind)
        {
            for (int i = 1; i <= searchCollection.Count; i++)
            {
                var legendEntryElement = searchCollection[i] as LegendEntry;

                if (legendEntryElement.Name == nameToFind)
                {
                    return legendEntryElement;
                }
            }

            return null;
        }

        /// <summary>
        /// Loads the data for each legend entry and subentry that recipes an geometry field
        /// </summary>
        private static void LoadDataRecursively(LegendEntry entryToSave, bool displayOffForEmptyEntries)
        {
            // Entries without an input recordset load nothing, but their children are still
            // visited. Entries already switched off are skipped. If displayOffForEmptyEntries is
            // set, a loaded entry with zero records is switched off.
            try
            {
                if (entryToSave.InputRecordset != null)
                {
                    if (entryToSave.DisplayMode == (int)PView.DisplayModeConstants.DGMDisplayModeOff)
                    {
                        Log.Debug($"Skipping LoadData for {entryToSave.Name}: DisplayMode is already Off.");
                    }
                    else
                    {
                        LoadDataWithRetry(entryToSave);

                        // RecordCount is checked only after a successful load, and only for
                        // entries that were not already off.
                        if (displayOffForEmptyEntries && entryToSave.InputRecordset.RecordCount == 0)
                        {
                            entryToSave.DisplayMode = (int)PView.DisplayModeConstants.DGMDisplayModeOff;
                        }
                    }
                }

                // Child failures surface here as an ImportException and are wrapped again by this
                // level's catch. Example: child B of A fails, B throws code 1507 naming B, and A
                // rethrows code 1507 naming A. The caller therefore sees the top-level entry.
                for (int i = 1; i <= entryToSave.DisplayEntries.Count; i++)
                {
                    var subEntryToSave = entryToSave.DisplayEntries[i] as LegendEntry;
                    if (subEntryToSave != null)
                    {
                        LoadDataRecursively(subEntryToSave, displayOffForEmptyEntries);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error($"Loading legend entry data failed for {entryToSave.Name} and geometry {entryToSave.GeometryFieldName}. Ex: {ex}");
                // The null-conditional counts keep this diagnostic line from throwing on top of
                // the original error.
                Log.Error($"Entry has {entryToSave.DisplayEntries?.Count} display entries and {entryToSave.GroupEntries?.Count} group entries and {entryToSave.PropertySet?.Count} properties.");
                // Any exception becomes code 1507 with the entry's name and title. Callers handle
                // that code through their ImportException branch, not as an unexpected error.
                throw new ImportException(1507, entryToSave.Name, entryToSave.Title);
            }
        }

        /// <summary>
        /// Calls LoadData with exactly one retry on failure
        /// </summary>
        private static void LoadDataWithRetry(LegendEntry entryToSave)
        {
            // Trace: if attempt 1 throws, a warning is logged and the loop runs attempt 2. If
            // attempt 2 throws too, the condition holds and the exception is rethrown with throw,
            // which keeps the original stack. A success at either attempt returns immediately.
            for (int attempt = 1; attempt <= MaxLoadDataAttempts; attempt++)
            {
                try
                {
                    if (attempt > 1)
                    {
                        Log.Warn($"Retrying LoadData for {entryToSave.Name} and geometry {entryToSave.GeometryFieldName}. Attempt {attempt}/{MaxLoadDataAttempts}.");
                    }

                    entryToSave.LoadData(true);
                    return;
                }
                catch (Exception ex)
                {
                    if (attempt >= MaxLoadDataAttempts)
                    {
                        throw;
                    }

                    Log.Warn($"LoadData attempt {attempt}/{MaxLoadDataAttempts} failed for {entryToSave.Name} and geometry {entryToSave.GeometryFieldName}. Will retry once.", ex);
                }
            }
        }

        private static PView.LegendEntry FindReferencedLegendEntry(MelleRel.DomainModel.Legend.LegendEntryBase currentEntryToSave, PView.LegendEntries existingDisplayEntries)
        {
            // Only LegendEntryReference items are looked up by name; any other type returns null
            // without searching.
            if (currentEntryToSave is LegendEntryReference source)
            {
                return FirstOrDefaultLegendEntryByName(existingDisplayEntries, source.Name);
            }

            return null;
        }

        /// <summary>
        /// Defensively sets the GeoMedia <c>Collapsed</c> property to <c>true</c> on the entry and all of
        /// its sub-entries.
        /// </summary>
        /// <param name="entryToCollapse">Root display entry (sub-entries are visited recursively).</param>
        private void CollapseDisplayEntriesRecursive(LegendEntry entryToCollapse)
        {
            if (entryToCollapse == null)
            {
                return;
            }

            // Errors are logged as warnings and swallowed, so collapsing never fails an import. A
            // child's error is caught in that child's own call, so its siblings are still
            // processed. An error at this level stops the remaining children of this entry.
            try
            {
                // The index serves only as an existence check; the value itself is then set by
                // property name.
                int collapsedIndex = _propertySetImportExporter.IndexOfProperty(entryToCollapse.PropertySet, "Collapsed");
                if (collapsedIndex != -1)
                {
                    entryToCollapse.PropertySet["Collapsed"].Value = true;
                }

                if (entryToCollapse.DisplayEntries != null)
                {
                    for (int i = 1; i <= entryToCollapse.DisplayEntries.Count; i++)
                    {
                        var subEntry = entryToCollapse.DisplayEntries[i] as LegendEntry;
                        if (subEntry != null)
                        {
                            CollapseDisplayEntriesRecursive(subEntry);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Warn($"Could not force Collapsed=true on entry {entryToCollapse.Name}: {ex.Message}");
            }
        }
    }
}
