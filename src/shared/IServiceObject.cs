/*
 * Declares a start, stop and restart contract with a settable last message.
 */
namespace com.torrino.shared
{
    public interface IServiceObject
    {
        void Start();
        void Stop();
        void Restart();
        string LastMessage { get; set;}
    }
 
}
