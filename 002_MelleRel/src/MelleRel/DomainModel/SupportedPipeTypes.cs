namespace MelleRel.DomainModel
{
    /// <summary>
    /// Pipe types that the legend file reader creates by their type name.
    /// </summary>
    public enum SupportedPipeTypes
    {
        OriginatingPipe
    }
}
