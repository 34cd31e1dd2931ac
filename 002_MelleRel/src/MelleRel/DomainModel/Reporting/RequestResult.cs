/*
 * Carries the successful items of a request alongside references to the failed ones. The
 * constructor throws ArgumentException if any failed reference is not in the Failed state. Null
 * lists are stored unchanged, so callers must allow for null.
 */
using MelleRel.DomainModel.Reporting.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelleRel.DomainModel.Reporting
{
    public class RequestResult<T>
    {
        public List<T> SuccessfulItems { get; private set; }

        public List<ProcessedItemReference> FailedItems { get; private set; }

        public RequestResult(List<T> successfulItems, List<ProcessedItemReference> failedItems)
        {
            SuccessfulItems = successfulItems;
            if (failedItems != null)
            {
                // A single Succeded entry, for example from CreateProcessedQueryReference(name),
                // is enough to reject the whole list.
                if (failedItems.Any(fi => fi.State != ProcessedItemState.Failed))
                {
                    throw new ArgumentException("Argument failedItems contains items with different state then failed. This is not allowed.");
                }
            }
            FailedItems = failedItems;
        }
    }
}
