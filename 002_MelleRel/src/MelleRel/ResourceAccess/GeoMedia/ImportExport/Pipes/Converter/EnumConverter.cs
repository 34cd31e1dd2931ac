using MelleRel.DomainModel.Query.Enums;
using System;
using Intergraph.GeoMedia.PPipe;
using Intergraph.GeoMedia.PDBPipe;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes.Converter
{
    /// <summary>
    /// Static and holding no state, so its methods can be called from any import or export step in
    /// any order.
    /// </summary>
    public static class EnumConverter
    {
        public static GMResolutionOperatorConstants ToGeoMediaConstant(this DomainModel.Query.Enums.ResolutionOperator domainModelEnum)
        {
            switch (domainModelEnum)
            {
                case DomainModel.Query.Enums.ResolutionOperator.All:
                    return GMResolutionOperatorConstants.gmResolveAll;
                case DomainModel.Query.Enums.ResolutionOperator.None:
                    return GMResolutionOperatorConstants.gmResolveNone;
                case DomainModel.Query.Enums.ResolutionOperator.First:
                    return GMResolutionOperatorConstants.gmResolveFirst;
                case DomainModel.Query.Enums.ResolutionOperator.Largest:
                    return GMResolutionOperatorConstants.gmResolveLargest;
                case DomainModel.Query.Enums.ResolutionOperator.LargestOverlap:
                    return GMResolutionOperatorConstants.gmResolveLargestOverlap;
                case DomainModel.Query.Enums.ResolutionOperator.Nearest:
                    return GMResolutionOperatorConstants.gmResolveNearest;
                default:
                    // Reached by any value without a case, such as an integer cast to the enum
                    // that names no member; the message carries that value so the failing input
                    // shows in the exception.
                    throw new InvalidCastException($"Cannot convert {domainModelEnum}");
            }
        }

        /// <summary>
        /// Mirror of the method above: gmResolveNearest, for instance, comes back as
        /// ResolutionOperator.Nearest, so a pipe that is exported and imported again keeps its
        /// operator.
        /// </summary>
        public static DomainModel.Query.Enums.ResolutionOperator ToDomainModelEnum(this GMResolutionOperatorConstants geoMediaConstant)
        {
            switch (geoMediaConstant)
            {
                case GMResolutionOperatorConstants.gmResolveAll:
                    return DomainModel.Query.Enums.ResolutionOperator.All;
                case GMResolutionOperatorConstants.gmResolveNone:
                    return DomainModel.Query.Enums.ResolutionOperator.None;
                case GMResolutionOperatorConstants.gmResolveFirst:
                    return DomainModel.Query.Enums.ResolutionOperator.First;
                case GMResolutionOperatorConstants.gmResolveLargest:
                    return DomainModel.Query.Enums.ResolutionOperator.Largest;
                case GMResolutionOperatorConstants.gmResolveLargestOverlap:
                    return DomainModel.Query.Enums.ResolutionOperator.LargestOverlap;
                case GMResolutionOperatorConstants.gmResolveNearest:
                    return DomainModel.Query.Enums.ResolutionOperator.Nearest;
                default:
                    throw new InvalidCastException($"Cannot convert {geoMediaConstant}");
            }
        }

        /// <summary>
        /// Only LinearRoundEnd and LinearSquareEnd have cases; any other value of BufferType throws
        /// InvalidCastException.
        /// </summary>
        public static GMBufferZoneTypeConstants ToGeoMediaConstant(this DomainModel.Query.Enums.BufferType domainModelEnum)
        {
            switch (domainModelEnum)
            {
                case DomainModel.Query.Enums.BufferType.LinearRoundEnd:
                    return GMBufferZoneTypeConstants.gmBufferLinearRoundEnd;
                case DomainModel.Query.Enums.BufferType.LinearSquareEnd:
                    return GMBufferZoneTypeConstants.gmBufferLinearSquareEnd;
                default:
                    throw new InvalidCastException($"Cannot convert {domainModelEnum}");
            }
        }

        /// <summary>
        /// Handles the same two constants as its counterpart, so a GeoMedia buffer whose type is
        /// neither linear end style cannot be exported into the domain model.
        /// </summary>
        public static DomainModel.Query.Enums.BufferType ToDomainModelEnum(this GMBufferZoneTypeConstants geoMediaConstant)
        {
            switch (geoMediaConstant)
            {
                case GMBufferZoneTypeConstants.gmBufferLinearRoundEnd:
                    return DomainModel.Query.Enums.BufferType.LinearRoundEnd;
                case GMBufferZoneTypeConstants.gmBufferLinearSquareEnd:
                    return DomainModel.Query.Enums.BufferType.LinearSquareEnd;
                default:
                    throw new InvalidCastException($"Cannot convert {geoMediaConstant}");
            }
        }

        /// <summary>
        /// Maps whether the buffer distance is constant or variable; both directions cover exactly
        /// these two members.
        /// </summary>
        public static GMBufferZoneDistanceConstants ToGeoMediaConstant(this DomainModel.Query.Enums.BufferZoneDistance domainModelEnum)
        {
            switch (domainModelEnum)
            {
                case DomainModel.Query.Enums.BufferZoneDistance.ConstantDistance:
                    return GMBufferZoneDistanceConstants.gmBufferConstantDistance;
                case DomainModel.Query.Enums.BufferZoneDistance.VariableDistance:
                    return GMBufferZoneDistanceConstants.gmBufferVariableDistance;
                default:
                    throw new InvalidCastException($"Cannot convert {domainModelEnum}");
            }
        }

        public static DomainModel.Query.Enums.BufferZoneDistance ToDomainModelEnum(this GMBufferZoneDistanceConstants geoMediaConstant)
        {
            switch (geoMediaConstant)
            {
                case GMBufferZoneDistanceConstants.gmBufferConstantDistance:
                    return DomainModel.Query.Enums.BufferZoneDistance.ConstantDistance;
                case GMBufferZoneDistanceConstants.gmBufferVariableDistance:
                    return DomainModel.Query.Enums.BufferZoneDistance.VariableDistance;
                default:
                    throw new InvalidCastException($"Cannot convert {geoMediaConstant}");
            }
        }

        /// <summary>
        /// The member names differ between the two sides here: IntersectAllRecordsets pairs with
        /// gmIntersectionOfAllRecordsets and UnionAllRecordsets with gmUnionOfAllRecordsets, so a
        /// new member has to be matched by meaning rather than by name.
        /// </summary>
        public static OutputSchemaModeConstants ToGeoMediaConstant(this DomainModel.Query.Enums.OutputSchemaMode domainModelEnum)
        {
            switch (domainModelEnum)
            {
                case DomainModel.Query.Enums.OutputSchemaMode.FirstRecordset:
                    return OutputSchemaModeConstants.gmFirstRecordset;
                case DomainModel.Query.Enums.OutputSchemaMode.IntersectAllRecordsets:
                    return OutputSchemaModeConstants.gmIntersectionOfAllRecordsets;
                case DomainModel.Query.Enums.OutputSchemaMode.UnionAllRecordsets:
                    return OutputSchemaModeConstants.gmUnionOfAllRecordsets;
                default:
                    throw new InvalidCastException($"Cannot convert {domainModelEnum}");
            }
        }

        /// <summary>
        /// Inverse of the method above; a new mode needs a case in both switches, or the round trip
        /// fails with InvalidCastException.
        /// </summary>
        public static DomainModel.Query.Enums.OutputSchemaMode ToDomainModelEnum(this OutputSchemaModeConstants geoMediaConstant)
        {
            switch (geoMediaConstant)
            {
                case OutputSchemaModeConstants.gmFirstRecordset:
                    return DomainModel.Query.Enums.OutputSchemaMode.FirstRecordset;
                case OutputSchemaModeConstants.gmIntersectionOfAllRecordsets:
                    return DomainModel.Query.Enums.OutputSchemaMode.IntersectAllRecordsets;
                case OutputSchemaModeConstants.gmUnionOfAllRecordsets:
                    return DomainModel.Query.Enums.OutputSchemaMode.UnionAllRecordsets;
                default:
                    throw new InvalidCastException($"Cannot convert {geoMediaConstant}");
            }
        }
    }
}
