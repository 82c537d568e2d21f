/*
 * Interface for a protocol object that reports closure and handles pending events.
 */
namespace BestHTTP
{
    public interface IProtocol
    {
        bool IsClosed { get; }

        void HandleEvents();
    }
}
