/*
 * Declares a statistics sink for pause and quit notices, named events, and flushing.
 */
namespace dr.stat
{
    public interface IStatisticsSystem
    {
        void OnPause(bool pause);
        void OnQuit();
        void SendEvent(string eventName, EventPropertyCollection properties);
        void FlushEvents();
    }
}
