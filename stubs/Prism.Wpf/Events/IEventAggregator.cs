// Stand-in for Prism's IEventAggregator (Prism.Events); not the real library.
namespace Prism.Events
{
    /// <summary>
    /// Gives the one instance of each event type.
    /// </summary>
    public interface IEventAggregator
    {
        /// <summary>
        /// The instance of the event type, made on first use.
        /// </summary>
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }
}
