/*
 * Binds a culture to the translation of LegalState values into abbreviations. Each lookup builds a
 * Translator for that culture, and the Translator resolves the resource key "LegalState_<value>".
 * Equality and hashing depend only on the culture. The static factory returns fixed instances for
 * German, Italian and French.
 */
using MelleRel.DomainModel.Legend.Enums;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace MelleRel.DomainModel
{

    public class LegalStateAbbreviation
    {
        private readonly CultureInfo _cultureInfo;

        /// <summary>
        /// Private, so instances come only from Create.
        /// </summary>
        private LegalStateAbbreviation(CultureInfo cultureInfo)
        {
            _cultureInfo = cultureInfo;
        }

        public CultureInfo GetAbbreviationLanguage => _cultureInfo;

        public List<string> LanguageSpecificLegalStateAbbreviations()
        {
            Translator translator = new Translator(_cultureInfo);
            var states = AllAvailableLegalStates();
            // Returns exactly seven abbreviations in the fixed order R, RO, P, PO, M, MO, E,
            // whatever the enum's declaration order. Any other enum values are left out.
            return (new List<LegalState> { states.First(l => l == LegalState.R), states.First(l => l == LegalState.RO), states.First(l => l == LegalState.P), states.First(l => l == LegalState.PO), states.First(l => l == LegalState.M), states.First(l => l == LegalState.MO), states.First(l => l == LegalState.E) }).Select(ls => translator.GetTranslatedEnumValue(ls)).ToList();
        }

        internal string GetLanguageDependingAbbreviationForState(LegalState configuredLegalState)
        {
            Translator translatorLanguage = new Translator(_cultureInfo);
            return translatorLanguage.GetTranslatedEnumValue(configuredLegalState);
        }
       
        public override string ToString()
        {
            string abbreviations = string.Join(",", LanguageSpecificLegalStateAbbreviations());
            // Yields the culture's display name in parentheses, followed by the comma-joined
            // abbreviations in the same order as above.
            return $"({GetAbbreviationLanguage.DisplayName}) - {abbreviations}";
        }

        public override bool Equals(object obj)
        {
            // Two instances are equal when their cultures are equal; the abbreviations themselves
            // are not compared.
            return obj is LegalStateAbbreviation abbreviation &&
                   EqualityComparer<CultureInfo>.Default.Equals(_cultureInfo, abbreviation._cultureInfo);
        }

        public override int GetHashCode()
        {
            return 1309730792 + EqualityComparer<CultureInfo>.Default.GetHashCode(_cultureInfo);
        }

        public static List<LegalStateAbbreviation> ModelLanguageSpecificAbbreviations()
        {
            var german = Create("de");
            var italian = Create("it");
            var french = Create("fr");

            return new List<LegalStateAbbreviation>() { german, italian, french };
        }

        public static List<LegalState> AllAvailableLegalStates()
        {
            return Enum.GetValues(typeof(LegalState)).Cast<LegalState>().ToList();
        }

        internal static LegalStateAbbreviation Create(string legalStateAbbreviationModelLanguage)
        {
            // The name is passed to the CultureInfo constructor, which throws
            // CultureNotFoundException for names it does not know.
            return new LegalStateAbbreviation(new CultureInfo(legalStateAbbreviationModelLanguage));
        }
    }
}
