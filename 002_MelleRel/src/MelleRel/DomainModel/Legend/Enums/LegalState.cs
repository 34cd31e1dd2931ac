/*
 * Lists the legal-state codes, numbered 0 to 6 in declaration order.
 */
namespace MelleRel.DomainModel.Legend.Enums
{
    public enum LegalState
    {
        R,
        RO,
        P,
        PO,
        M,
        MO,
        E,
    }
}
