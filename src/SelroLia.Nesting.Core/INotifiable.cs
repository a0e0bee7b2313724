namespace SelroLia.Nesting.Core
{
    /// <summary>
    /// Receives the worker's progress and completion, and changes made to a layout by hand.
    /// </summary>
    public interface INotifiable
    {
        void NotifyProgress(object sender, WorkerProgressEventArg e);
        void NotifyCompleted(object sender, WorkerStoppedEventArg e);
        void NotifyLayoutChanged(object sender, LayoutChangedEventArg e);
    }
}
