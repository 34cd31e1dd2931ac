/*
 * Turns the text under LegendEntry.Recordset.OriginatingPipe into an OriginatingPipe input that
 * names a connection and a table, creating the pipe through the injected domain object factory.
 */
using MelleRel.Common;
using MelleRel.DomainModel;
using MelleRel.DomainModel.Legend;
using MelleRel.DomainModel.Query;

namespace MelleRel.ResourceAccess.IO.Builder.Legend;

internal class OriginatingPipeInputPropertyBuilder : PropertyBuilderBase<LegendEntry>
{
    #region Fields

    /// <summary>
    /// Creates the OriginatingPipe instance by its SupportedPipeTypes name.
    /// </summary>
    private readonly IDomainObjectFactory _domainModelFactory;

    #endregion

    #region Constructor

    public OriginatingPipeInputPropertyBuilder(IDomainObjectFactory domainObjectFactory)
        : base("LegendEntry.Recordset.OriginatingPipe")
    {
        _domainModelFactory = domainObjectFactory;
    }

    #endregion

    #region Private Method

    /// <summary>
    /// Empty or null text leaves Input unchanged. A dot takes precedence over a tab, so text
    /// containing both is split on dots. Text with neither separator raises ParseException with
    /// InvalidValueAssigned, the key and the text.
    /// </summary>
    protected override void AssignValue(LegendEntry assignableObject, object valueToAssign)
    {
        var textValue = (string)valueToAssign;

        //check if there is a OriginalPipe stored
        if (!string.IsNullOrEmpty(textValue))
        {
            if (textValue.Contains("."))
            {
                // DefaultPipe without Filter. Two parts are separated by a dot
                var splittedParts = textValue.Split(new[] { '.' });

                var pipeToAssign = CreateOriginatingPipe(splittedParts);
                // The pipe copies the entry's GeometryFieldName as it is now, so a geometry field
                // name set on the entry after this builder runs is not carried over to the pipe.
                pipeToAssign.GeometryFieldName = assignableObject.GeometryFieldName;
                assignableObject.Input = pipeToAssign;
            }
            else if (textValue.Contains("\t"))
            {
                // Old VGF 1.x file with DefaultPipe with Filter. Two parts are separated by a tab.
                var splittedParts = textValue.Split(new[] { '\t' });

                var pipeToAssign = CreateOriginatingPipe(splittedParts);
                pipeToAssign.GeometryFieldName = assignableObject.GeometryFieldName;
                assignableObject.Input = pipeToAssign;
            }
            else
            {
                throw new ParseException((int)ParsingErrorCode.InvalidValueAssigned, PropertyKey, textValue);
            }
        }
    }

    /// <summary>
    /// Only the first two parts are used, as connection and table name, and the filter is always
    /// set to empty. Example: Conn1.Roads gives ConnectionName Conn1 and TableName Roads; in
    /// tab-separated text, anything after the second part is ignored.
    /// </summary>
    private OriginatingPipe CreateOriginatingPipe(string[] splittedParts)
    {
        var newDefaultPipe = (OriginatingPipe)_domainModelFactory.CreatePipe(SupportedPipeTypes.OriginatingPipe.ToString());
        newDefaultPipe.ConnectionName = splittedParts[0];
        newDefaultPipe.TableName = splittedParts[1];
        newDefaultPipe.Filter = string.Empty;

        return newDefaultPipe;
    }

    #endregion
}
