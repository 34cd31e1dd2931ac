/*
 * Holds one pair of field names, one for the left side and one for the right side of a join.
 */
namespace MelleRel.DomainModel.Query
{
    public class JoinFieldName
    {
            public string LeftSideFieldName { get; set; }
            public string RightSideFieldName { get; set; }
        }
        

    }
