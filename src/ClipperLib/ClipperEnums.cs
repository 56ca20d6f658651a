/*
 * Enumerations for the Clipper polygon library: the boolean operation to run, whether a polygon is
 * subject or clip, fill rules, and the join and end styles used when offsetting paths.
 */
namespace ClipperLib
{
    public enum ClipType
    {
        ctIntersection = 0,
        ctUnion = 1,
        ctDifference = 2,
        ctXor = 3,
    }

    internal enum Direction
    {
        dRightToLeft = 0,
        dLeftToRight = 1,
    }

    internal enum EdgeSide
    {
        esLeft = 0,
        esRight = 1,
    }

    public enum EndType
    {
        etClosedPolygon = 0,
        etClosedLine = 1,
        etOpenButt = 2,
        etOpenSquare = 3,
        etOpenRound = 4,
    }

    public enum EndType_
    {
        etClosed = 0,
        etButt = 1,
        etSquare = 2,
        etRound = 3,
    }

    public enum JoinType
    {
        jtSquare = 0,
        jtRound = 1,
        jtMiter = 2,
    }

    /// <summary>
    /// The fill rule decides which regions count as inside, either by even-odd parity or by the
    /// winding number.
    /// </summary>
    public enum PolyFillType
    {
        pftEvenOdd = 0,
        pftNonZero = 1,
        pftPositive = 2,
        pftNegative = 3,
    }

    public enum PolyType
    {
        ptSubject = 0,
        ptClip = 1,
    }
}
