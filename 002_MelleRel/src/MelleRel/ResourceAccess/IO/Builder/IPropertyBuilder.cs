/*
 * Parses one keyed property from a queue of lines and assigns it to an untyped object;
 * RegistrationType gives the type that the builder is registered for.
 */
using System;
using System.Collections.Generic;
using MelleRel.DomainModel.Variable;

namespace MelleRel.ResourceAccess.IO.Builder
{
    public interface IPropertyBuilder
    {
        string PropertyKey { get; }

        Type RegistrationType { get; }

        void ParseAndAssignProperty(Queue<string> queryLines, List<VariableDefinition> variableDefinitions, object assignableObject);
    }
}
