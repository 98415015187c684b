/*
 * Converts a stylus point collection into lists of integer drawing points, either typed or as an
 * ArrayList, and adds two points component by component.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Input;

namespace ixroto {
	public static class DDraw {
		public static T ConvertPoints<T>(StylusPointCollection _StylusPointCollection) where T : IList<Point> {
			IList<Point> _Points = new List<Point>();

			foreach (StylusPoint _StylusPoint in _StylusPointCollection) {
				// The int casts truncate toward zero, so a stylus point at (3.7, -1.5) becomes (3,
				// -1).
				_Points.Add(new Point((int)_StylusPoint.X, (int)_StylusPoint.Y));
			}

			// T must be a type a List<Point> can be cast to, such as IList<Point>; any other T
			// fails here at runtime.
			return (T)_Points;
		}
		
		public static T ConvertPointsArray<T>(StylusPointCollection _StylusPointCollection) where T : IList
		{
			IList _Points = new ArrayList();
			
			
			foreach (StylusPoint _StylusPoint in _StylusPointCollection) {
				_Points.Add(new Point((int)_StylusPoint.X, (int)_StylusPoint.Y));
			}
			
			return (T)_Points;
			
		}

		public static Point PointAdd(Point position, Point positionDelta) {
			return new Point(position.X + positionDelta.X, position.Y + positionDelta.Y);
		}
	}
}
