/*
 * Event data telling why a worker stopped, as one of four ResultType values set at construction
 * and exposed read-only through Reason.
 */
using System;

namespace SelroLia.Nesting.Core
{
    public class WorkerStoppedEventArg:EventArgs
    {
        public WorkerStoppedEventArg(ResultType reason)
        {
            _reason = reason;
        }

        private ResultType _reason;

        public enum ResultType
        {
            Success,
            Cancelled,
            Error,
            Failed
        }

        public ResultType Reason
        {
            get
            {
                return _reason;
            }
        }
    }
}
