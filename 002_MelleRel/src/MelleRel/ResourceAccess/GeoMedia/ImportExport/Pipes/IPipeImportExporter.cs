/*
 * The two keys the allocator matches on: domain model pipe type for importers, GeoMedia type name
 * for exporters.
 */
using System;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    internal interface IPipeImportExporter
    {
        Type DomainModelPipeType { get; }

        string GeoMediaPipeTypeName { get; }
    }
}
