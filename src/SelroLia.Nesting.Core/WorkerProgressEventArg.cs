/*
 * Event data carrying a progress value in percent, set at construction and exposed read-only
 * through Percent.
 */
using System;

namespace SelroLia.Nesting.Core
{
    public class WorkerProgressEventArg:EventArgs
    {
        public WorkerProgressEventArg(int percent)
        {
            _percent = percent;
        }

        private int _percent;

        public int Percent
        {
            get
            {
                return _percent;
            }

        }
    }
}
