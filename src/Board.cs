/// <summary>
/// One straight road segment from p1 to p2. It is solid from both sides. normal is the direction
/// turned a quarter turn counterclockwise, so a road drawn left to right has its normal up.
/// </summary>
public class Board
{
    public string name = string.Empty;
    public Vector2D p1 = new Vector2D();
    public Vector2D p2 = new Vector2D();
    public Vector2D direction = new Vector2D();
    public Vector2D normal = new Vector2D();
    public float length;
    public float minX, maxX, minY, maxY;

    public Board(Vector2D p1, Vector2D p2)
    {
        this.p1.Set(p1);
        this.p2.Set(p2);
        this.direction.Set(p2).Sub(p1);
        this.length = this.direction.Magnitude();
        // A board with both ends at one point keeps a zero direction and normal.
        if (this.length > 0)
        {
            this.direction.Div(this.length);
        }
        this.normal.Set(-this.direction.y, this.direction.x);
        this.minX = p1.x < p2.x ? p1.x : p2.x;
        this.maxX = p1.x < p2.x ? p2.x : p1.x;
        this.minY = p1.y < p2.y ? p1.y : p2.y;
        this.maxY = p1.y < p2.y ? p2.y : p1.y;
    }

    /// <summary>
    /// Writes the point of the board nearest to p into result and returns result.
    /// </summary>
    public Vector2D ClosestPoint(Vector2D p, Vector2D result)
    {
        float along = (p.x - this.p1.x) * this.direction.x + (p.y - this.p1.y) * this.direction.y;
        along = along < 0 ? 0 : (along > this.length ? this.length : along);
        return result.Set(this.direction).Mult(along).Add(this.p1);
    }
}
