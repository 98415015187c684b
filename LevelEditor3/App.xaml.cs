using System.Windows;
using SpaceGame;

namespace LevelEditor3
{
	/// <summary>
	/// Application class with no members of its own.
	/// </summary>
	public partial class App :Application
	{
	}
}
