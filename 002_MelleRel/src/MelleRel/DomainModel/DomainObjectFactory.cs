/*
 * Creates a Pipe by searching the types of the executing assembly for one whose namespace contains
 * "DomainModel" and whose simple name equals the requested name, then calling its parameterless
 * constructor; when nothing matches it logs the name and returns null, so callers must check for
 * null.
 */
using MelleRel.DomainModel.Query;
using System;
using System.Linq;
using System.Reflection;
using log4net;

namespace MelleRel.DomainModel
{
    internal class DomainObjectFactory : IDomainObjectFactory
    {
        private const string DomainNamespace = @"DomainModel";
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);


        public Pipe CreatePipe(string typeName)
        {
            // Types without a namespace are dropped first, because Contains would throw on a null
            // namespace; Contains is a substring test, so nested namespaces such as
            // MelleRel.DomainModel.Query also match.
            var domainModelType = Assembly.GetExecutingAssembly().GetTypes()
                .Where(t => !string.IsNullOrEmpty(t.Namespace))
                .Where(t => t.Namespace.Contains(DomainNamespace) && t.Name == typeName).FirstOrDefault();

            if (domainModelType != null)
            {
                return (Pipe)Activator.CreateInstance(domainModelType);
            }

            Log.Info(@"Unable to create domain model object for type " + typeName);
            return null;
        }
    }
}
