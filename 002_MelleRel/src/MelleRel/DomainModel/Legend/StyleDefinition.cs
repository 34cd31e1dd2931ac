/*
 * Models a tree of named style definitions for XML storage. Each definition holds style properties
 * and nested definitions. A property's value is either a ValueAdapter, which holds a type name and
 * a string, or another StyleDefinition. Every class has a copy constructor that deep-copies its
 * children, so a copy can be edited without affecting its source. ValueAdapter turns a typed value
 * into strings when it is built, and GetRealValue turns them back through the type's
 * TypeConverter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using MelleRel.Common;
using MelleRel.DomainModel.Legend.Enums;

namespace MelleRel.DomainModel.Legend
{
    public class StyleDefinition
    {
        public StyleDefinition()
        {
            StyleProperties = new List<StyleProperty>();
            StyleDefinitions = new List<StyleDefinition>();
        }

        /// <summary>
        /// This is a recursive deep copy: copyBase must not be null, and its two child lists are
        /// iterated, so they must be non-null as well.
        /// </summary>
        public StyleDefinition(StyleDefinition copyBase)
        {
            Name = copyBase.Name;

            StyleProperties = new List<StyleProperty>();
            foreach (var styleProperty in copyBase.StyleProperties)
            {
                StyleProperties.Add(new StyleProperty(styleProperty));
            }

            StyleDefinitions = new List<StyleDefinition>();
            foreach (var styleDefinition in copyBase.StyleDefinitions)
            {
                StyleDefinitions.Add(new StyleDefinition(styleDefinition));
            }
        }

        public string Name { get; set; }

        public List<StyleProperty> StyleProperties { get; set; }
        
        public List<StyleDefinition> StyleDefinitions { get; set; }

        /// <summary>
        /// Keeps only the properties whose value is a nested StyleDefinition, so ValueAdapter
        /// values and null values are skipped.
        /// </summary>
        public List<StyleProperty> GetStyleDefinitionProperties()
        {
            return StyleProperties.Where(sp => sp.ValueDefinition is StyleDefinition).ToList();
        }

        /// <summary>
        /// Returns the first property with exactly this name, or null when none matches.
        /// </summary>
        public StyleProperty GetPropertyForName(string name)
        {
            return StyleProperties.FirstOrDefault(p => p.Name == name);
        }
    }

    public class AnimationProperty
    {
        public AnimationProperty()
        {
        }

        /// <summary>
        /// The source's ValueDefinition is passed to ValueAdapter's copy constructor, which reads
        /// its fields, so the source must have a value.
        /// </summary>
        public AnimationProperty(AnimationProperty copyBase)
        {
            Name = copyBase.Name;
            ValueDefinition = new ValueAdapter(copyBase.ValueDefinition);
            Expression = copyBase.Expression;
            TransitionInterval = copyBase.TransitionInterval;
            TransitionType = copyBase.TransitionType;
        }

        public string Name { get; set; }

         public ValueAdapter ValueDefinition { get; set; }

         public string Expression { get; set; }

         public int TransitionInterval { get; set; }

         public TransitionType TransitionType { get; set; }
    }

    public class StyleProperty
    {
        public StyleProperty()
        {
            AnimationProperties = new List<AnimationProperty>();
        }

        public StyleProperty(StyleProperty copyBase)
        {
            Name = copyBase.Name;
            Expression = copyBase.Expression;

            // A null value stays null. Otherwise the runtime type chooses the matching copy
            // constructor, and any type other than the two the XML allows throws
            // NotSupportedException.
            if (copyBase.ValueDefinition != null)
            {
                var convertedValue = copyBase.ValueDefinition as ValueAdapter;
                var convertedStyleDefinition = copyBase.ValueDefinition as StyleDefinition;
                if (convertedValue != null)
                {
                    ValueDefinition = new ValueAdapter(convertedValue);
                }
                else if (convertedStyleDefinition != null)
                {
                    ValueDefinition = new StyleDefinition(convertedStyleDefinition);
                }
                else
                {
                    throw new NotSupportedException("Unknown type for ValueDefinition");
                }
            }

            AnimationProperties = new List<AnimationProperty>();
            foreach (var animationProperty in copyBase.AnimationProperties)
            {
                AnimationProperties.Add(new AnimationProperty(animationProperty));
            }
        }

        public string Name { get; set; }

        /// <summary>
        /// The XML element name records which of the two types is stored, so ValueDefinition comes
        /// back as the same type when it is read.
        /// </summary>
        [XmlElement("ValueAdapter", typeof(ValueAdapter))]
        [XmlElement("StyleDefinition", typeof(StyleDefinition))]
        public Object ValueDefinition { get; set; }

        public string Expression { get; set; }

        public List<AnimationProperty> AnimationProperties { get; set; }
    }

    public class ValueAdapter
    {
        public ValueAdapter()
        {
        }

        public ValueAdapter(ValueAdapter copyBase)
        {
            TypeName = copyBase.TypeName;
            Value = copyBase.Value;
        }

        /// <summary>
        /// Stores the value's full type name and its ToString text, joining string arrays with ", "
        /// so {"a","b"} becomes "a, b"; null leaves both properties null. A ValueAdapter argument
        /// selects the copy constructor instead of this one.
        /// </summary>
        public ValueAdapter(object value)
        {
            var type = value?.GetType();
            TypeName = type?.FullName;
            Value = value?.ToString();

            if (type != null && type == typeof(string[]))
            {
                Value = string.Join(", ", (string[])value);
            }
        }

        public string TypeName { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// Reverses the constructor: when both fields are empty it returns null, DBNull gives
        /// DBNull.Value, string arrays are split on ", ", and other types are converted from the
        /// stored string by their TypeConverter. An array element that itself contains ", " splits
        /// into extra elements. ToString and ConvertFrom both use the current culture, so a value
        /// is read back the same way only under the culture it was written in.
        /// </summary>
        public object GetRealValue()
        {
            if (string.IsNullOrEmpty(TypeName) && string.IsNullOrEmpty(Value))
            {
                return null;
            }

            if (GetRealType() == typeof(DBNull))
            {
                return DBNull.Value;
            }

            if (GetRealType() == typeof(string[]))
            {
                return Value.Split(new[] { ", " }, StringSplitOptions.None).ToArray();
            }

            var typeConverter = TypeDescriptor.GetConverter(GetRealType());
            if (typeConverter.CanConvertFrom(typeof(string)))
            {
                return typeConverter.ConvertFrom(Value);
            }

            throw new NotSupportedException($"Cannot convert value {Value} into type {TypeName}");
        }

        /// <summary>
        /// Type.GetType resolves a namespace-qualified name only for types in the calling assembly
        /// or mscorlib, and returns null for anything else.
        /// </summary>
        public Type GetRealType()
        {
            if (!string.IsNullOrEmpty(TypeName))
            {
                return Type.GetType(TypeName);
            }

            return null;
        }
    }
}
