/*
 * Single-input pipe holding buffer settings: source and result geometry fields, a buffer type, a
 * distance mode, a distance given as text or through a field name with an int unit code, and
 * output fields for distance and status.
 */
using System.Windows.Controls;
using MelleRel.DomainModel.Query.Interfaces;
using MelleRel.DomainModel.Query.Enums;

namespace MelleRel.DomainModel.Query
{
    public class BufferPipe : InputPipe, IInputGeometryFieldName, IOutputGeometryFieldName, IOutputStatusFieldName
    {
        public string OutputGeometryFieldName { get; set; }
        public string InputGeometryFieldName { get; set; }
        public BufferType BufferType { get; set; }
        public BufferZoneDistance DistanceType { get; set; }
        public string InputDistance { get; set; }
        public string InputDistanceFieldName { get; set; }
        public int InputDistanceUnit { get; set; }
        public string OutputDistanceFieldName { get; set; }

        public string OutputStatusFieldName { get; set; }

    }
}
