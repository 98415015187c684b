/*
 * Plain data holders: an abstract base with position and size fields, and a subclass adding a path
 * string.
 */
namespace LevelEditor
{
	public abstract class UIParams
	{
		public double _x;
		public double _y;
		public double _width;
		public double _height;
	}

	public class ImageParams: UIParams
	{
		public string _path;
	}
}
