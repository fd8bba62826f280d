namespace BattleFieldMapper
{
    /// <summary>
    /// 坐标点: x is the column (0..COLUMN-1), y the row; equal coordinates are the same point.
    /// </summary>
    public struct Point
    {
        public int x;
        public int y;

        public Point(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public static Point operator +(Point a, Point b)
        {
            return new Point(a.x + b.x, a.y + b.y);
        }

        public override bool Equals(object obj)
        {
            return obj is Point && ((Point)obj).x == x && ((Point)obj).y == y;
        }

        public override int GetHashCode()
        {
            return x * 397 ^ y;
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ")";
        }
    }
}
