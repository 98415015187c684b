/*
 * Shared contract for Camera and Map, each driven through Update(Stopwatch).
 */
namespace SpaceGame
{
    public interface GameObject
    {
        void Update(System.Diagnostics.Stopwatch timer);


    }
}
