/*
 * Sets a legend entry's input to a QueryReference for the query named under
 * LegendEntry.Recordset.Query.Name, unless the entry already has an input.
 */
using MelleRel.DomainModel.Legend;
using MelleRel.DomainModel.Query;

namespace MelleRel.ResourceAccess.IO.Builder.Legend;

internal class QueryReferencePipeInputPropertyBuilder : PropertyBuilderBase<LegendEntry>
{
    public QueryReferencePipeInputPropertyBuilder()
        : base("LegendEntry.Recordset.Query.Name")
    {
    }

    /// <summary>
    /// An existing Input, for example an OriginatingPipe assigned from an earlier key, is kept and
    /// the query name is only logged. An empty or null name leaves Input null, so the outcome
    /// depends on which key is processed first.
    /// </summary>
    protected override void AssignValue(LegendEntry assignableObject, object valueToAssign)
    {
        if (assignableObject.Input is null)
        {
            string textValue = (string)valueToAssign;

            // ensure that QueryName is not empty
            if (!string.IsNullOrEmpty(textValue))
            {
                var pipeToAssign = new QueryReference()
                {
                    ReferencedQueryName = textValue
                };
                assignableObject.Input = pipeToAssign;
            }
            else
            {
                Log.Debug($"No input query available, therefore nothing assigned to {nameof(LegendEntry)}.{nameof(LegendEntry.Input)}.");
            }
        }
        else
        {
            Log.Debug($"There is already an Input assigned Type: {assignableObject.Input.GetType().Name}. Might be that the order in the file was corrupt. Do not assign the QueryReference, if there is already an input.");
        }
    }
}
