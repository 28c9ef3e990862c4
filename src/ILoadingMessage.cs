/*
 * Declares a single callback that reports a loaded object by its int ID.
 */
namespace adrift
{
    public interface ILoadingMessage
    {
        void ReportLoadComplete(int ObjectID);
    }
}
