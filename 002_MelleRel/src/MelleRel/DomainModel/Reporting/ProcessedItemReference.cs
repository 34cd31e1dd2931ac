/*
 * Records the name, category and outcome of one processed item. Its constructors are private, so
 * the four factory methods are the only way to create one. Overloads without an error code produce
 * a Succeded item whose ErrorDetails stays null. Overloads with a code produce a Failed item
 * carrying ErrorDetails. The Query variants fix the category to Query. The state therefore always
 * agrees with whether details exist, which RequestResult and DataLoadCache rely on when they
 * accept only Failed entries as errors.
 */
using MelleRel.DomainModel.Reporting.Enums;

namespace MelleRel.DomainModel.Reporting
{
    public class ProcessedItemReference
    {
        public static ProcessedItemReference CreateProcessedItemReference(string processedItemName, ProcessedItemCategory itemCategory)
        {
            return new ProcessedItemReference(processedItemName, itemCategory, ProcessedItemState.Succeded);
        }

        public static ProcessedItemReference CreateProcessedItemReference(string processedItemName, ProcessedItemCategory itemCategory, int errorCode, params string[] parameters)
        {
            return new ProcessedItemReference(processedItemName, itemCategory, ProcessedItemState.Failed, new ErrorDetails(errorCode, parameters));
        }

        public static ProcessedItemReference CreateProcessedQueryReference(string processedItemName)
        {
            return new ProcessedItemReference(processedItemName, ProcessedItemCategory.Query, ProcessedItemState.Succeded);
        }

        public static ProcessedItemReference CreateProcessedQueryReference(string processedItemName, int errorCode, params string[] parameters)
        {
            return new ProcessedItemReference(processedItemName, ProcessedItemCategory.Query, ProcessedItemState.Failed, new ErrorDetails(errorCode, parameters));
        }
        
        private ProcessedItemReference(string processedItemName, ProcessedItemCategory type, ProcessedItemState state)
        {
            ProcessedItemName = processedItemName;
            Type = type;
            State = state;
        }

        /// <summary>
        /// Chains to the three-argument constructor, so name, category and state are set before the
        /// details are attached.
        /// </summary>
        private ProcessedItemReference(string processedItemName, ProcessedItemCategory type, ProcessedItemState state, ErrorDetails errorDetails) : this(processedItemName, type, state)
        {
            ErrorDetails = errorDetails;
        }

        public string ProcessedItemName { get; private set; }

        public ProcessedItemCategory Type { get; private set; }
  
        public ProcessedItemState State { get; private set; }

        public ErrorDetails ErrorDetails { get; private set; }
    }
}
