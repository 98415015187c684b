/*
 * Declares a generic delegate mapping one T2 item to a T1 result.
 */
namespace ixroto {
	public delegate T1 returnDelegate<T1, T2>(T2 item);
}
