/*
 * Finds a property builder by key, and can also require that the builder's registration type
 * accepts a given pipe's runtime type.
 */
using System.Collections.Generic;
using System.Linq;
using MelleRel.DomainModel.Query;

namespace MelleRel.ResourceAccess.IO.Builder
{
    internal class PropertyBuilderFactory : IPropertyBuilderFactory
    {
        private IEnumerable<IPropertyBuilder> _builders;

        public PropertyBuilderFactory(IEnumerable<IPropertyBuilder> builders)
        {
            _builders = builders;
        }

        public IPropertyBuilder GetBuilder(string key, Pipe pipe)
        {
            if (!string.IsNullOrEmpty(key))
            {
                // The key is trimmed but PropertyKey is compared as stored. The first match in the
                // injected order wins, and no match gives null.
                return _builders.FirstOrDefault(b => b.PropertyKey == key.Trim() && b.RegistrationType.IsAssignableFrom(pipe.GetType()));
            }

            return null;
        }

        public IPropertyBuilder GetBuilder(string key)
        {
            if (!string.IsNullOrEmpty(key))
            {
                return _builders.FirstOrDefault(b => b.PropertyKey == key.Trim());
            }

            return null;
        }
    }
}
