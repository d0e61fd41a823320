// Stand-in for Prism's EventBase (Prism.Events); not the real library.
namespace Prism.Events
{
    /// <summary>
    /// Base of the events an EventAggregator keeps.
    /// </summary>
    public abstract class EventBase
    {
    }
}
