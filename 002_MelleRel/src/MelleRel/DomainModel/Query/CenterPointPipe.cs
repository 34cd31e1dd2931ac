/*
 * Single-input pipe naming the geometry field read from its input and the geometry field written
 * to its output; it holds no other settings.
 */
using System.Windows.Controls;
using System.Xml.Serialization;
using MelleRel.DomainModel.Query.Interfaces;

namespace MelleRel.DomainModel.Query
{
    public class CenterPointPipe : InputPipe, IInputGeometryFieldName, IOutputGeometryFieldName
    {

        public string InputGeometryFieldName { get; set; }
        public string OutputGeometryFieldName { get; set; }

    }
}
