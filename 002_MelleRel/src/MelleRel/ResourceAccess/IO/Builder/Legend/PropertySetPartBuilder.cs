/*
 * Reads the property sets of a legend entry from the shared line queue and returns them as a list.
 * First the contiguous run of lines containing "PropertySet." is cut off. Then each
 * "PropertySet.Name" line starts a set: its name comes from the name builder, and its value comes
 * from the next two lines through the "PropertySet.Value" builder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelleRel.Common;
using MelleRel.DomainModel.Legend;
using MelleRel.DomainModel.Variable;

namespace MelleRel.ResourceAccess.IO.Builder.Legend
{
    internal class PropertySetPartBuilder : LegendBuilderBase<List<PropertySet>>
    {
        private IPropertyBuilderFactory _builderFactory;

        public PropertySetPartBuilder(IPropertyBuilderFactory builderFactory)
        {
            _builderFactory = builderFactory;
        }

        /// <summary>
        /// Lines whose key is not exactly PropertySet.Name, such as the
        /// LegendEntry.PropertySet.Count line, are logged and dropped. An empty run yields an empty
        /// list.
        /// </summary>
        public override object BuildLegendPart(Queue<string> legendEntryContentLines, List<VariableDefinition> variableDefinitions)
        {
            var propertySetParts = new List<PropertySet>();
            var propertySetLines = GetPropertySetLines(legendEntryContentLines);
            while (propertySetLines.Count > 0)
            {
                string propertySetLine = propertySetLines.Peek();
                string propertyKey = propertySetLine.Split(new[] { '=' })[0].Trim();

                if (propertyKey.Equals("PropertySet.Name"))
                {
                    var propertySetPart = ParsePropertySetStructure(variableDefinitions, propertySetLines, propertySetLine, propertyKey);

                    propertySetParts.Add(propertySetPart);
                }
                else
                {
                    Log.Debug("Line ignored for parsing the PropertySet. Line: " + propertySetLine);
                    propertySetLines.Dequeue();
                }
            }

            return propertySetParts;
        }

        /// <summary>
        /// After the name builder has read from the queue, at least two lines must remain for the
        /// value's type and value; otherwise ParseException 1703 is raised with the name line.
        /// Exactly those two lines are moved into their own queue, so the value builder cannot read
        /// past them into the next set.
        /// </summary>
        private PropertySet ParsePropertySetStructure(List<VariableDefinition> variableDefinitions,
            Queue<string> propertySetLines, string propertySetLine, string key)
        {
            var propertySet = new PropertySet();
            _builderFactory.GetBuilder(key).ParseAndAssignProperty(propertySetLines, variableDefinitions, propertySet);
            if (propertySetLines.Count < 2)
            {
                throw new ParseException(1703, propertySetLine);
            }

            var valueLines = new Queue<string>();
            valueLines.Enqueue(propertySetLines.Dequeue());
            valueLines.Enqueue(propertySetLines.Dequeue());
            _builderFactory.GetBuilder("PropertySet.Value").ParseAndAssignProperty(valueLines, variableDefinitions, propertySet);

            return propertySet;
        }

        /// <summary>
        /// Lines before the first PropertySet line are skipped. Once the run has started, the first
        /// non-blank line without 'PropertySet.' ends it and stays queued for the next builder.
        /// Blank lines are dropped wherever they appear.
        /// </summary>
        private Queue<string> GetPropertySetLines(Queue<string> legendEntryContentLines)
        {
            var propertySetLines = new Queue<string>();
            var propertySetStructureStart = false;

            while (legendEntryContentLines.Count > 0)
            {
                var line = legendEntryContentLines.Peek();
                if (line.Contains("PropertySet."))
                {
                    propertySetLines.Enqueue(legendEntryContentLines.Dequeue());
                    propertySetStructureStart = true;
                }
                else if (string.IsNullOrEmpty(line.Trim()))
                {
                    legendEntryContentLines.Dequeue();
                    Log.Debug("Ignore empty line in PropertySet structure.");
                }
                else
                {
                    if (propertySetStructureStart)
                    {
                        break;
                    }

                    legendEntryContentLines.Dequeue();
                    Log.Debug("Ignore line in PropertySet structure as it is not expected. Line: " + line + ".");
                }
            }

            return propertySetLines;
        }
    }
}
