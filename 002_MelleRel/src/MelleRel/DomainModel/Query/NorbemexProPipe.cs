/*
 * Abstract base for pipes that declare no input pipeline: the constructor marks the structure
 * valid outright, and setting Name adds that name to DependingQueryNames through AddIfNotExisting.
 */
using System.Windows.Controls;
using System.Xml.Serialization;
using MelleRel.Common.Extensions;

namespace MelleRel.DomainModel.Query
{
    public abstract class NorbemexProPipe : Pipe
    {
        protected NorbemexProPipe()
        {
            IsPipelineStructureValid = true;
        }

        #region Name
        private string _name;

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                DependingQueryNames.AddIfNotExisting(value);
            }
        }
        #endregion


    }
}
