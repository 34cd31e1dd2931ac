using System;

using MelleRel.DomainModel.Legend.Enums;

using Intergraph.GeoMedia.PView;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Legend.Converter
{
    /// <summary>
    /// Converts the enums between the GeoMedia and the DomainModel architecture
    /// </summary>
    public static class EnumConverter
    {
        /// <summary>
        /// Convert a DomainModel TransitionType enum into the correct GeoMedia
        /// StyleTransitionTypeConstant. 
        /// </summary>
        /// <param name="domainModelEnum"></param>
        /// <returns></returns>
        public static StyleTransitionTypeConstants ToGeoMediaConstant(this TransitionType domainModelEnum)
        {
            // Each case returns immediately, so only a value missing from the case list reaches
            // the throw; this includes an integer cast to the enum that matches no declared
            // member.
            switch (domainModelEnum)
            {
                // Standard, RampColor and RampValue each map to the GeoMedia constant with the
                // matching suffix, e.g. RampColor gives styleTransitionRampColor.
                case TransitionType.Standard:
                    return StyleTransitionTypeConstants.styleTransitionStandard;
                case TransitionType.RampColor:
                    return StyleTransitionTypeConstants.styleTransitionRampColor;
                case TransitionType.RampValue:
                    return StyleTransitionTypeConstants.styleTransitionRampValue;
            }

            // The message embeds the value's ToString; a value that matches no declared member
            // prints as its number, e.g. (TransitionType)7 gives "Cannot convert 7".
            throw new InvalidCastException($"Cannot convert {domainModelEnum}");
        }

        /// <summary>
        /// Convert a GeoMedia StyleTransitionTypeConstant into the correct DomainModel
        /// TransitionType.
        /// </summary>
        /// <param name="geoMediaConstant"></param>
        /// <returns></returns>
        public static TransitionType ToDomainModelEnum(this StyleTransitionTypeConstants geoMediaConstant)
        {
            // Inverse of the mapping above, e.g. styleTransitionRampValue returns RampValue, and
            // converting that back gives styleTransitionRampValue again.
            switch (geoMediaConstant)
            {
                case StyleTransitionTypeConstants.styleTransitionStandard:
                    return TransitionType.Standard;
                case StyleTransitionTypeConstants.styleTransitionRampColor:
                    return TransitionType.RampColor;
                case StyleTransitionTypeConstants.styleTransitionRampValue:
                    return TransitionType.RampValue;
            }

            // Reached only for a GeoMedia constant outside the three transition cases, so a new
            // transition constant throws until a case for it is added here and in the opposite
            // method.
            throw new InvalidCastException($"Cannot convert {geoMediaConstant}");
        }

        /// <summary>
        /// Convert a DomainModel LegendEntryPurpose enum into the correct GeoMedia
        /// LegendEntryPurposeConstants. 
        /// </summary>
        /// <param name="domainModelEnum"></param>
        /// <returns></returns>
        public static LegendEntryPurposeConstants ToGeoMediaConstant(this LegendEntryPurpose domainModelEnum)
        {
            // PurposeAll maps to its own constant purposeAll; this code does not build it by
            // combining the Render and GUI values.
            switch (domainModelEnum)
            {
                case LegendEntryPurpose.PurposeRender:
                    return LegendEntryPurposeConstants.purposeRender;
                case LegendEntryPurpose.PurposeGUI:
                    return LegendEntryPurposeConstants.purposeGUI;
                case LegendEntryPurpose.PurposeAll:
                    return LegendEntryPurposeConstants.purposeAll;
            }

            // Any purpose value outside the three cases ends up here.
            throw new InvalidCastException($"Cannot convert {domainModelEnum}");
        }

        /// <summary>
        /// Convert a GeoMedia LegendEntryPurposeConstants into the correct DomainModel
        /// LegendEntryPurpose.
        /// </summary>
        /// <param name="geoMediaConstant"></param>
        /// <returns></returns>
        public static LegendEntryPurpose ToDomainModelEnum(this LegendEntryPurposeConstants geoMediaConstant)
        {
            // Mirrors the purpose mapping above one to one, so purposeGUI returns PurposeGUI.
            switch (geoMediaConstant)
            {
                case LegendEntryPurposeConstants.purposeRender:
                    return LegendEntryPurpose.PurposeRender;
                case LegendEntryPurposeConstants.purposeGUI:
                    return LegendEntryPurpose.PurposeGUI;
                case LegendEntryPurposeConstants.purposeAll:
                    return LegendEntryPurpose.PurposeAll;
            }

            throw new InvalidCastException($"Cannot convert {geoMediaConstant}");
        }

        /// <summary>
        /// Convert a DomainModel LegendEntryStyleScaling enum into the correct GeoMedia
        /// LegendEntryStyleScalingConstants. 
        /// </summary>
        /// <param name="domainModelEnum"></param>
        /// <returns></returns>
        public static LegendEntryStyleScalingConstants ToGeoMediaConstant(
            this LegendEntryStyleScaling domainModelEnum)
        {
            // Only paper and view scaling are mapped, so any third value of either enum throws in
            // both directions.
            switch (domainModelEnum)
            {
                case LegendEntryStyleScaling.StyleScalingPaper:
                    return LegendEntryStyleScalingConstants.styleScalingPaper;
                case LegendEntryStyleScaling.StyleScalingView:
                    return LegendEntryStyleScalingConstants.styleScalingView;
            }

            // Reached for any scaling value other than paper or view.
            throw new InvalidCastException($"Cannot convert {domainModelEnum}");
        }

        /// <summary>
        /// Convert a GeoMedia LegendEntryStyleScalingConstants into the correct DomainModel
        /// LegendEntryStyleScaling.
        /// </summary>
        /// <param name="geoMediaConstant"></param>
        /// <returns></returns>
        public static LegendEntryStyleScaling ToDomainModelEnum(
            this LegendEntryStyleScalingConstants geoMediaConstant)
        {
            // styleScalingPaper returns StyleScalingPaper and styleScalingView returns
            // StyleScalingView; nothing else is accepted.
            switch (geoMediaConstant)
            {
                case LegendEntryStyleScalingConstants.styleScalingPaper:
                    return LegendEntryStyleScaling.StyleScalingPaper;
                case LegendEntryStyleScalingConstants.styleScalingView:
                    return LegendEntryStyleScaling.StyleScalingView;
            }

            throw new InvalidCastException($"Cannot convert {geoMediaConstant}");
        }

        /// <summary>
        /// Convert a DomainModel DisplayMode enum into the correct GeoMedia
        /// DisplayModeConstants. 
        /// </summary>
        /// <param name="domainModelEnum"></param>
        /// <returns></returns>
        public static DisplayModeConstants ToGeoMediaConstant(
            this DisplayMode domainModelEnum)
        {
            // The names differ in one pair: DisplayModeByScale corresponds to ModeScaled, while On
            // and Off map to ModeOn and ModeOff.
            switch (domainModelEnum)
            {
                case DisplayMode.DisplayModeOn:
                    return DisplayModeConstants.ModeOn;
                case DisplayMode.DisplayModeOff:
                    return DisplayModeConstants.ModeOff;
                case DisplayMode.DisplayModeByScale:
                    return DisplayModeConstants.ModeScaled;
            }

            // Reached for any display mode outside On, Off and ByScale.
            throw new InvalidCastException($"Cannot convert {domainModelEnum}");
        }

        /// <summary>
        /// Convert a DisplayModeConstants enum into the correct DomainModel 
        /// DisplayMode.
        /// </summary>
        /// <param name="geoMediaConstant"></param>
        /// <returns></returns>
        public static DisplayMode ToDomainModelEnum(
            this DisplayModeConstants geoMediaConstant)
        {
            // Inverse of the display mode mapping, so ModeScaled returns DisplayModeByScale.
            switch (geoMediaConstant)
            {
                case DisplayModeConstants.ModeOn:
                    return DisplayMode.DisplayModeOn;
                case DisplayModeConstants.ModeOff:
                    return DisplayMode.DisplayModeOff;
                case DisplayModeConstants.ModeScaled:
                    return DisplayMode.DisplayModeByScale;
            }

            // Any GeoMedia display mode other than the three listed throws here.
            throw new InvalidCastException($"Cannot convert {geoMediaConstant}");
        }
    }
}
