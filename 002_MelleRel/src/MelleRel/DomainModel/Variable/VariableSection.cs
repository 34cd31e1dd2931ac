using System.Collections.Generic;

namespace MelleRel.DomainModel.Variable
{
    /// <summary>
    /// Groups variable definitions under a title, keeping them in the order they were added. The
    /// list is exposed only as IEnumerable, so additions go through AddVariableDefinition.
    /// Duplicates and null entries are not rejected.
    /// </summary>
    public class VariableSection
    {
        private readonly List<VariableDefinition> _variableDefinitions;

        public VariableSection(string title)
        {
            Title = title;
            _variableDefinitions = new List<VariableDefinition>();
        }

        public string Title { get; private set; }
        
        public IEnumerable<VariableDefinition> VariableDefinitions => _variableDefinitions;

        public void AddVariableDefinition(VariableDefinition item)
        {
            _variableDefinitions.Add(item);
        }
    }
}
