/*
 * Describes how one representation object is marked, by underline or strikethrough, and for which
 * legal states. The set of allowed states depends on the action. The action constructor fills
 * States with that action's defaults, while the parameterless constructor leaves States null.
 */
using System;
using System.Collections.Generic;
using MelleRel.Common.Extensions;
using MelleRel.DomainModel.Legend.Enums;

namespace MelleRel.DomainModel.Legend.Configuration
{
    public class RepresentationConfiguration
    {
        public RepresentationConfiguration()
        {

        }

        public RepresentationConfiguration(RepresentationAction action, RepresentationObject representationObject)
        {
            Action = action;
            AffectedObject = representationObject;

            States = GetDefaultStates(Action);
        }

        public RepresentationAction Action { get; set; }

        public RepresentationObject AffectedObject { get; set; }

        public List<LegalState> States { get; set; }

        /// <summary>
        /// A new list is built on every call, so callers may change it freely; any action other
        /// than Underline or Strikethrough throws NotImplementedException.
        /// </summary>
        public static List<LegalState> GetAllowedStates(RepresentationAction action)
        {
            if (action == RepresentationAction.Underline)
            {
                return new List<LegalState>
                {
                    LegalState.P,
                    LegalState.PO,
                    LegalState.M,
                    LegalState.MO,
                    LegalState.E
                };
            }

            if (action == RepresentationAction.Strikethrough)
            {
                return new List<LegalState>
                {
                    LegalState.PO,
                    LegalState.MO,
                    LegalState.RO
                };
            }

            throw new NotImplementedException($"Enum of value {action} is not implemented.");
        }

        private static List<LegalState> GetDefaultStates(RepresentationAction action)
        {
            var defaultState = GetAllowedStates(action);

            // The Underline defaults drop MO and E from its allowed set, which leaves P, PO and M;
            // Strikethrough keeps all of PO, MO and RO.
            if (action == RepresentationAction.Underline)
            {
                defaultState.Remove(LegalState.MO);
                defaultState.Remove(LegalState.E);
            }

            return defaultState;
        }
    }
}
