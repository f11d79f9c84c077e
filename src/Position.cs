/*
 * A grid cell address of two bytes, row r and column c. It has unit steps right (one column) and
 * up (one row), and component-wise addition and subtraction for moving between cells. Equality
 * compares both fields through the struct's default value equality.
 */
using UnityEngine;

public struct Position
{
    public byte r,c;
    public static Position right,up;
    public Position(byte r,byte c)
    {
        this.r = r;
        this.c = c;
    }
    static Position()
    {
        right = new Position(0,1);
        up = new Position(1,0);
    }
    public Vector2 toVector2()
    {
        // Maps r to x and c to y.
        return new Vector2(r,c);
    }
    public override bool Equals(object obj) {
        return base.Equals(obj);
    }
    public override int GetHashCode() {
        return base.GetHashCode();
    }
    public override string ToString() {
        return string.Format("[Position]");
    }
    /// <summary>
    /// In the default unchecked context byte arithmetic wraps without error, so (0,0) - right gives
    /// (0,255); callers must bound-check before indexing.
    /// </summary>
    public static Position operator +(Position lhs, Position rhs) {
        lhs.r += rhs.r;
        lhs.c += rhs.c;
        return lhs;
    }
    public static Position operator -(Position lhs, Position rhs) {
        lhs.r -= rhs.r;
        lhs.c -= rhs.c;
        return lhs;
    }
    public static bool operator ==(Position lhs, Position rhs) {
        return lhs.Equals(rhs);
    }
    public static bool operator !=(Position lhs, Position rhs) {
        return !lhs.Equals(rhs);
    }
}
