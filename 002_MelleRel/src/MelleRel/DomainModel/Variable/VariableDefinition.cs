/*
 * Holds a named variable with its prompt text and current value, which starts as the default. A
 * null name throws ArgumentNullException; the prompt and value may be null. Only Value can change
 * afterwards.
 */
using System;

namespace MelleRel.DomainModel.Variable
{
    public class VariableDefinition
    {
        public VariableDefinition(string name, string promptText, string defaultValue)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            PromptText = promptText;
            Value = defaultValue;
        }

        public string Name { get; private set; }
        
        public string PromptText { get; private set; }
        
        public string Value { get; set; }
    }
}
