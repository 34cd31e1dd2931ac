using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using MelleRel.Common.Extensions;
using MelleRel.DomainModel.Legend;
using MelleRel.DomainModel.Legend.Configuration;
using MelleRel.DomainModel.Legend.Enums;
using log4net;

namespace MelleRel.Services
{
    internal class StyleConverter : IStyleConverter
    {
        private const string StyleTypePropertyName = "StyleType";

        private const string TextStyle = "Text Style";
        private const string FontStyle = "Font Style";
        private const string LabelStyle = "Label Style";
        private const string SymbolStyle = "Symbol Style";

        private const string PointCollectionStyle = "Point Collection Style";
        private const string LineCollectionStyle = "Line Collection Style";

        private const string PatternFillStyle = "Pattern Fill Style";
        private const string SimpleLineStyle = "Simple Line Style";
        private const string PatternLineStyle = "Pattern Line Style";
        private const string HatchFillStyle = "Hatch Fill Style";
        private const string SimpleFillStyle = "Simple Fill Style";

        private const string CustomSequenceProperty = "CustomSequence";

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public StyleDefinition ApplyRecursively(ScaleFactors factors, StyleDefinition styleDefinition)
        {
            if (styleDefinition == null)
            {
                Log.Info("No style applied, as passed styleDefinition is null");
                return null;
            }

            var newStyleDefinition = new StyleDefinition(styleDefinition);

            var factor = GetFactorForStyle(factors, newStyleDefinition);
            var styleProperties = GetPropertiesToApplyFactor(newStyleDefinition);
            foreach (var property in styleProperties)
            {
                MultiplyValue(property, factor);
            }

            ApplyRecursivelyOnSubStyles(ref newStyleDefinition,
                subStyle => ApplyRecursively(factors, subStyle));

            return newStyleDefinition;
        }

        public StyleDefinition ApplyRecursively(RepresentationObject affectedObjectDefinition, RepresentationAction action, StyleDefinition styleDefinition)
        {
            if (styleDefinition == null)
            {
                Log.Info("No style applied, as passed styleDefinition is null");
                return null;
            }

            if (affectedObjectDefinition == RepresentationObject.NewText || affectedObjectDefinition == RepresentationObject.ObsoleteText)
            {
                return ApplyActionToTextStyleRecursively(action, styleDefinition);
            }
            if (affectedObjectDefinition == RepresentationObject.ObsoleteSymbols)
            {
                // Currently the only action with symbols is strikethrough
                if (action == RepresentationAction.Strikethrough)
                {
                    return ApplyStrikeoutActionToSymbolStyleRecursively(styleDefinition);
                }
            }

            return styleDefinition;
        }

        public StyleDefinition ApplyRecursively(Color color, StyleDefinition styleDefinition)
        {
            var newStyleDefinition = new StyleDefinition(styleDefinition);

            var styleType = GetStyleType(styleDefinition);
            if (styleType == SimpleFillStyle)
            {
                var colorProperty = newStyleDefinition.GetPropertyForName("Color");
                if (colorProperty != null)
                {
                    var colorDefinition = colorProperty.ValueDefinition as ValueAdapter;
                    if (colorDefinition != null)
                    {
                        var existingColor = Color.FromArgb((int) colorDefinition.GetRealValue());
                        var existingColorWithoutTransparency = Color.FromArgb(255, existingColor);
                        if (existingColorWithoutTransparency.ToArgb() != Color.White.ToArgb())
                        {
                            if (color.ToArgb() == Color.Red.ToArgb())
                            {
                                existingColorWithoutTransparency = Color.FromArgb(255,
                                    existingColorWithoutTransparency.G, existingColorWithoutTransparency.B);
                            }
                            else if (color.ToArgb() == Color.Blue.ToArgb())
                            {
                                existingColorWithoutTransparency = Color.FromArgb(existingColorWithoutTransparency.R,
                                    existingColorWithoutTransparency.G, 255);
                            }
                            else if (color.ToArgb() == Color.FromArgb(127, 127, 127).ToArgb())
                            {
                                existingColorWithoutTransparency = color;
                            }
                            else
                            {
                                Log.Debug("No color applied, as no applying rule matched. Staying on current color.");
                            }
                        }
                        else
                        {
                            Log.Debug("No color applied, as current color is white.");
                        }

                        ApplyColor(ref colorProperty, existingColorWithoutTransparency);
                    }
                }
            }
            else if (styleType == SimpleLineStyle || styleType == TextStyle || styleType == LabelStyle ||
                     styleType == FontStyle)
            {
                var colorProperty = newStyleDefinition.GetPropertyForName("Color");
                if (colorProperty != null)
                {
                    var colorDefinition = colorProperty.ValueDefinition as ValueAdapter;
                    if (colorDefinition != null)
                    {
                        var existingColor = Color.FromArgb((int) colorDefinition.GetRealValue());
                        var existingColorWithoutTransparency = Color.FromArgb(255, existingColor);
                        if (existingColorWithoutTransparency.ToArgb() != Color.White.ToArgb())
                        {
                            existingColorWithoutTransparency = color;
                        }
                        else
                        {
                            Log.Debug("No color applied, as current color is white.");
                        }

                        ApplyColor(ref colorProperty, existingColorWithoutTransparency);
                    }
                }
            }
            else if (styleType == SymbolStyle)
            {
                var colorProperty = newStyleDefinition.GetPropertyForName("OverrideColor");
                if (colorProperty != null && colorProperty.ValueDefinition is ValueAdapter)
                {
                    ApplyColor(ref colorProperty, color);
                }
            }

            ApplyRecursivelyOnSubStyles(ref newStyleDefinition,
                subStyle => ApplyRecursively(color, subStyle));

            return newStyleDefinition;
        }

        private static void ApplyColor(ref StyleProperty colorProperty, Color currentColor)
        {
            Log.Debug($"Applying color {currentColor.ToArgb()} to property {colorProperty.Name}");
            var newValue = currentColor.R * 65536 + currentColor.G * 256 + currentColor.B;
            colorProperty.ValueDefinition = new ValueAdapter(newValue);
        }


        private StyleDefinition ApplyStrikeoutActionToSymbolStyleRecursively(StyleDefinition styleDefinition)
        {
            var newStyleDefinition = new StyleDefinition(styleDefinition);

            var styleType = GetStyleType(styleDefinition);

            if (styleType == FontStyle && newStyleDefinition.Name == "strike")
            {
                var displayableProperty = newStyleDefinition.GetPropertyForName("Displayable");
                if (displayableProperty != null)
                {
                    Log.Debug("Set strike style displayable to true.");
                    displayableProperty.ValueDefinition = new ValueAdapter(true);
                }
            }

            ApplyRecursivelyOnSubStyles(ref newStyleDefinition,
                subStyle => ApplyStrikeoutActionToSymbolStyleRecursively(subStyle));

            return newStyleDefinition;
        }

        private StyleDefinition ApplyActionToTextStyleRecursively(RepresentationAction action, StyleDefinition styleDefinition)
        {
            var newStyleDefinition = new StyleDefinition(styleDefinition);

            string styleType = GetStyleType(styleDefinition);
            if (styleType == TextStyle || styleType == FontStyle || styleType == LabelStyle)
            {
                var styleProperty = string.Empty;
                if (action == RepresentationAction.Underline)
                {
                    // Set underlined of text style / font style to true
                    styleProperty = "FontUnderline";
                }
                else if (action == RepresentationAction.Strikethrough)
                {
                    //Set strikeout of text style / font style to true
                    styleProperty = "FontStrikeout";
                }

                var property = newStyleDefinition.GetPropertyForName(styleProperty);
                if (property != null)
                {
                    Log.Debug($"Set property {styleProperty} to true.");
                    property.ValueDefinition = new ValueAdapter(true);
                }
                else if (action == RepresentationAction.Strikethrough)
                {
                    Log.Debug($"Strikeout property not existing. Create and set property {styleProperty} to true.");
                    var strikeoutProperty = new StyleProperty
                    {
                        Name = "FontStrikeout",
                        ValueDefinition = new ValueAdapter(true)
                    };
                    newStyleDefinition.StyleProperties.Add(strikeoutProperty);
                }
            }

            ApplyRecursivelyOnSubStyles(ref newStyleDefinition,
                subStyle => ApplyActionToTextStyleRecursively(action, subStyle));

            return newStyleDefinition;
        }

        private static void ApplyRecursivelyOnSubStyles(ref StyleDefinition newStyleDefinition, System.Func<StyleDefinition, StyleDefinition> applyFunction)
        {
            var styleDefinitionProperties = newStyleDefinition.GetStyleDefinitionProperties();
            foreach (var subStyleProperty in styleDefinitionProperties)
            {
                Log.Info($"Applying to StyleDefinition-Property {subStyleProperty.Name}");
                var existingStyle = subStyleProperty.ValueDefinition as StyleDefinition;
                var newSubStyle = applyFunction(existingStyle);

                subStyleProperty.ValueDefinition = newSubStyle;
            }

            var existingSubStyleDefinitions = newStyleDefinition.StyleDefinitions;
            newStyleDefinition.StyleDefinitions = new List<StyleDefinition>();
            foreach (var existingSubStyle in existingSubStyleDefinitions)
            {
                Log.Info($"Applying to sub StyleDefinitions {existingSubStyle.Name}");
                var newSubStyle = applyFunction(existingSubStyle);
                newStyleDefinition.StyleDefinitions.Add(newSubStyle);
            }
        }

        private static void MultiplyValue(StyleProperty property, double factor)
        {
            Log.Info($"Multiply the value of {property.Name} with factor {factor}");
            var value = property.ValueDefinition as ValueAdapter;
            if (value != null || property.Name == CustomSequenceProperty)
            {
                var realValueType = value?.GetRealType();

                if (realValueType != null && realValueType == typeof(double))
                {
                    var valueDouble = (double) value.GetRealValue();
                    Log.Debug($"Old value {valueDouble}");
                    valueDouble *= factor;

                    Log.Info($"Assign ValueDefinition with new value {valueDouble}");
                    property.ValueDefinition = new ValueAdapter(valueDouble);
                }
                else if (realValueType != null && realValueType == typeof(float))
                {
                    var valueFloat = (float) value.GetRealValue();
                    Log.Debug($"Old value {valueFloat}");
                    valueFloat *= (float) factor;

                    Log.Info($"Assign ValueDefinition with new value {valueFloat}");
                    property.ValueDefinition = new ValueAdapter(valueFloat);
                }
                else if (realValueType == typeof(string))
                {
                    var valueString = (string) value.GetRealValue();
                    Log.Debug($"Old value {valueString}");
                    // Legend Language is like "GAM_LEGEND_[LINE]:10.0000;10.0000;3.0000;10.0000;2.0000;10.0000"
                    var prefixLength = valueString.LastIndexOf(':') + 1;
                    var parts = valueString.Substring(prefixLength).Split(';');
                    var newValues = new List<double>();
                    foreach (var part in parts)
                    {
                        if (double.TryParse(part, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var parsedValue))
                        {
                            parsedValue *= factor;
                            newValues.Add(parsedValue);
                        }
                    }

                    if (newValues.Any())
                    {
                        var newValueString = valueString.Substring(0, prefixLength) + string.Join(";", newValues.Select(v => v.ToString(CultureInfo.InvariantCulture)));

                        Log.Info($"Assign ValueDefinition with new value {newValueString}");
                        property.ValueDefinition = new ValueAdapter(newValueString);
                    }
                    else
                    {
                        Log.Info($"Assign ValueDefinition with existing value {valueString}");
                        property.ValueDefinition = new ValueAdapter(valueString);
                    }
                }
                else
                {
                    throw new System.NotSupportedException(
                        $"Multiplication of type {realValueType?.FullName} is not yet supported.");
                }
            }
        }

        private static List<StyleProperty> GetPropertiesToApplyFactor(StyleDefinition styleDefinition)
        {
            var properties = new List<StyleProperty>();

            var styleType = GetStyleType(styleDefinition);

            switch (styleType)
            {
                case TextStyle:
                case FontStyle:
                    properties.AddIfNotNull(styleDefinition.GetPropertyForName("FontSize"));
                    properties.AddIfNotNull(styleDefinition.GetPropertyForName("HaloWidth"));
                    break;
                case SymbolStyle:
                    properties.AddIfNotNull(styleDefinition.GetPropertyForName("Size"));
                    break;
                case SimpleLineStyle:
                    properties.AddIfNotNull(styleDefinition.GetPropertyForName("Width"));
                    properties.AddIfNotNull(styleDefinition.GetPropertyForName(CustomSequenceProperty));
                    break;
                case HatchFillStyle:
                case PatternLineStyle:
                    properties.AddIfNotNull(styleDefinition.GetPropertyForName("Spacing"));
                    break;
                case PatternFillStyle:
                    properties.AddIfNotNull(styleDefinition.GetPropertyForName("SpacingX"));
                    properties.AddIfNotNull(styleDefinition.GetPropertyForName("SpacingY"));
                    properties.AddIfNotNull(styleDefinition.GetPropertyForName("StaggerDistance"));
                    break;
            }

            return properties;
        }

        private static string GetStyleType(StyleDefinition styleDefinition)
        {
            var styleTypeProperty = styleDefinition.StyleProperties.FirstOrDefault(sp => sp.Name == StyleTypePropertyName);
            if (styleTypeProperty != null)
            {
                var styleType = GetValue(styleTypeProperty);
                Log.Debug("StyleType is " + styleType);
                return styleType;
            }

            Log.Info("No StyleType property found and therefore unknown StyleType");
            return null;
        }

        private static string GetValue(StyleProperty styleProperty)
        {
            var valueDefinition = styleProperty?.ValueDefinition as ValueAdapter;
            return (string) valueDefinition?.GetRealValue();
        }

        private static double GetFactorForStyle(ScaleFactors factors, StyleDefinition styleDefinition)
        {
            var styleType = GetStyleType(styleDefinition);

            double factor;
            switch (styleType)
            {
                case TextStyle:
                    factor = factors.TextFactor;
                    break;
                case FontStyle:
                    var fontName = GetValue(styleDefinition.GetPropertyForName("FontName"));
                    if (!string.IsNullOrEmpty(fontName) && fontName.IndexOf("CadastraSymbol") > -1)
                    {
                        factor = factors.PointFactor;
                    }
                    else
                    {
                        factor = factors.TextFactor;
                    }

                    break;
                case PointCollectionStyle:
                case SymbolStyle:
                    factor = factors.PointFactor;
                    break;
                case HatchFillStyle:
                case PatternFillStyle:
                case PatternLineStyle:
                case LineCollectionStyle:
                case SimpleLineStyle:
                    factor = factors.LineFactor;
                    break;
                default:
                    factor = 1;
                    break;
            }

            Log.Info($"Use factor {factor}");
            return factor;
        }
    }
}
