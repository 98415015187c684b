/*
 * Base class for drawn ships. It draws a triangle around _pos, turned by angle in degrees, with
 * the nickname as text at the same point. The local player and remote players both draw this way.
 */
using System; using System.Collections.Generic; using System.Linq; using System.Text; using System.Drawing; using SdlDotNet.Graphics; using SdlDotNet.Graphics.Primitives; using SdlDotNet.Graphics.Sprites; using System.Drawing.Drawing2D; using System.Collections;
namespace ConsoleApplication9
{
  abstract class Sprite
  {
    /// <summary>
    /// The property can only be written; each assignment builds a new text sprite in 12-point
    /// Arial.
    /// </summary>
    public string _Nick { set { this._TextSprite = new TextSprite(value, new SdlDotNet.Graphics.Font("arial.ttf", 12)); } } 

    public readonly PointF _p1 = new PointF(0, 10);
    /// <summary>
    /// The tip points along +x, so at angle 0 the ship faces right.
    /// </summary>
    public readonly PointF _p2 = new PointF(10, 0);
    public readonly PointF _p3 = new PointF(0, -10);

    Color _Color = Color.Crimson;
    TextSprite _TextSprite;

    public PointF _pos;
    public float angle;

    public virtual void Draw(Surface _Surface)
    {
      Matrix _Matrix = new Matrix(1, 0, 0, 1, _pos.X, _pos.Y);
      // Rotate prepends to the translation, so the points turn about the ship's centre and then
      // move to _pos; at 90 degrees the tip (10, 0) becomes (0, 10) before the offset.
      _Matrix.Rotate(angle);
      PointF[] _PointFs = new PointF[]{ _p1,_p2,_p3};
      _Matrix.TransformPoints(_PointFs);
      _Matrix.Dispose();

      ArrayList _Points = new ArrayList();
      foreach (PointF _PointF in _PointFs)
        _Points.Add(new Point((int)_PointF.X, (int)_PointF.Y));

      Polygon _Polygon = new Polygon(_Points);
      _Surface.Draw(_Polygon, _Color);

      if (_TextSprite != null)
        _Surface.Blit(_TextSprite, new Point((int)_pos.X, (int)_pos.Y));
    }
  }

  class RemotePlayer : Sprite
  {
  }
}
