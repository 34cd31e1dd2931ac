/*
 * Reads a typed value for any target type T from two consecutive lines, a type line and then a
 * value line, and wraps the result in a ValueAdapter that the subclass assigns. The subclass
 * supplies the property key and the two line prefixes. Each line must start with its prefix after
 * trimming, or ParseException 1701 names T, the expected prefix and the offending line. The type
 * name then selects how the raw value text is converted.
 */
using System;
using System.Collections.Generic;
using MelleRel.Common;
using MelleRel.DomainModel.Legend;
using MelleRel.DomainModel.Variable;
using MelleRel.ResourceAccess.IO.Extensions;

namespace MelleRel.ResourceAccess.IO.Builder.Legend
{
    internal abstract class PropertyValueAdapterBuilderBase<T> : PropertyBuilderBase<T>
    {
        private readonly string _typeKey;
        private readonly string _valueKey;

        public PropertyValueAdapterBuilderBase(string propertyKey, string typeKey, string valueKey)
            : base(propertyKey)
        {
            _typeKey = typeKey;
            _valueKey = valueKey;
        }

        /// <summary>
        /// Both lines are dequeued in this order, so the type line must come first and the value
        /// line right after it.
        /// </summary>
        protected override void ReadAndBuild(Queue<string> legendEntryLines, List<VariableDefinition> variableDefinitions, T assignableObject)
        {
            var type = GetTypeOfProperty(legendEntryLines, variableDefinitions);
            var value = GetValueOfProperty(legendEntryLines, variableDefinitions);
            ConvertToValueAdapterAndAssign(value, type, assignableObject);
        }

        private string GetTypeOfProperty(Queue<string> queryLines, List<VariableDefinition> variableDefinitions)
        {
            var typeLine = queryLines.Dequeue();
            if (!typeLine.Trim().StartsWith(_typeKey))
            {
                throw new ParseException(1701, typeof(T).Name, _typeKey, typeLine);
            }
            var type = ReadValue(typeLine, variableDefinitions);
            Log.Debug(GetType().Name + ": Read value type " + type + " for " + typeof(T).Name);

            return type;
        }

        /// <summary>
        /// When the value prefix ends in '=', as "PropertySet.Value=" does, a type line cannot pass
        /// here, because "PropertySet.Value.Type=..." does not start with that prefix.
        /// </summary>
        private string GetValueOfProperty(Queue<string> queryLines, List<VariableDefinition> variableDefinitions)
        {
            var valueLine = queryLines.Dequeue();
            if (!valueLine.Trim().StartsWith(_valueKey))
            {
                throw new ParseException(1701, typeof(T).Name, _valueKey, valueLine);
            }
            var value = ReadValue(valueLine, variableDefinitions);
            Log.Debug(GetType().Name + ": Read value " + value + " to assign to " + typeof(T).Name);

            return value;
        }

        /// <summary>
        /// Type names match case-insensitively, so 'string' and 'STRING' both build a string
        /// adapter from the unconverted text. Long and Integer both go through the int converter.
        /// Empty and Nothing both store null, while Null stores DBNull.Value, which keeps it
        /// distinguishable from null. Any other type name raises ParseException 1702 with T, the
        /// type name and the raw value.
        /// </summary>
        private void ConvertToValueAdapterAndAssign(string value, string valueType, T assignableObject)
        {
            if (valueType.Equals("String", StringComparison.InvariantCultureIgnoreCase))
            {
                var targetValue = new ValueAdapter(value);
                AssignValue(assignableObject, targetValue);
            }
            else if (valueType.Equals("Long", StringComparison.InvariantCultureIgnoreCase))
            {
                // The property key is passed to each converter along with the text.
                var targetValue = new ValueAdapter(value.ToIntConverter(PropertyKey));
                AssignValue(assignableObject, targetValue);
            }
            else if (valueType.Equals("Integer", StringComparison.InvariantCultureIgnoreCase))
            {
                var targetValue = new ValueAdapter(value.ToIntConverter(PropertyKey));
                AssignValue(assignableObject, targetValue);
            }
            else if (valueType.Equals("Boolean", StringComparison.InvariantCultureIgnoreCase))
            {
                var targetValue = new ValueAdapter(value.ToBoolConverter(PropertyKey));
                AssignValue(assignableObject, targetValue);
            }
            else if (valueType.Equals("Double", StringComparison.InvariantCultureIgnoreCase))
            {
                var targetValue = new ValueAdapter(value.ToDoubleConverter(PropertyKey));
                AssignValue(assignableObject, targetValue);
            }
            else if (valueType.Equals("Byte", StringComparison.InvariantCultureIgnoreCase))
            {
                var targetValue = new ValueAdapter(value.ToByteConverter(PropertyKey));
                AssignValue(assignableObject, targetValue);
            }
            else if (valueType.Equals("Empty", StringComparison.InvariantCultureIgnoreCase))
            {
                ValueAdapter targetValue = new ValueAdapter(null);
                AssignValue(assignableObject, targetValue);
            }
            else if (valueType.Equals("Null", StringComparison.InvariantCultureIgnoreCase))
            {
                var targetValue = new ValueAdapter(DBNull.Value);
                AssignValue(assignableObject, targetValue);
            }
            else if (valueType.Equals("Nothing", StringComparison.InvariantCultureIgnoreCase))
            {
                ValueAdapter targetValue = new ValueAdapter(null);
                AssignValue(assignableObject, targetValue);
            }
            else if (valueType.Equals("Single", StringComparison.InvariantCultureIgnoreCase))
            {
                var targetValue = new ValueAdapter(value.ToFloatConverter(PropertyKey));
                AssignValue(assignableObject, targetValue);
            }
            else
            {
                throw new ParseException(1702, typeof(T).Name, valueType, value);
            }
        }
    }
}
