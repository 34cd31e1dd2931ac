/*
 * Looks up the property builder for a key, either with a Pipe for context or without one.
 */
using MelleRel.DomainModel.Query;

namespace MelleRel.ResourceAccess.IO.Builder
{
    public interface IPropertyBuilderFactory
    {
        IPropertyBuilder GetBuilder(string key, Pipe pipe);

        IPropertyBuilder GetBuilder(string key);
    }
}
