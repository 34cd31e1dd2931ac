/*
 * Pairs a numeric error code with its string parameters; because of params, calling with no
 * parameters gives an empty array.
 */
namespace MelleRel.DomainModel.Reporting
{
    public class ErrorDetails
    {
        public ErrorDetails(int errorCode, params string[] parameters)
        {
            ErrorCode = errorCode;
            Parameters = parameters;
        }

        public int ErrorCode { get; private set; }
        
        public string[] Parameters { get; private set; }
    }
}
