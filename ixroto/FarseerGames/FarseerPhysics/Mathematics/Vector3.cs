/*
 * Holds three float components as a plain mutable struct with no operations.
 */
namespace FarseerGames.FarseerPhysics.Mathematics {
	public struct Vector3 {
		public float X;
		public float Y;
		public float Z;
	}
}
