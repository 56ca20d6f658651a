/*
 * Shared Delaunay types: a coordinate interface, minimum or maximum spanning-tree choice,
 * vertex-or-site tags, winding directions, left and right sides, and a disposal interface.
 */
using UnityEngine;

namespace Delaunay
{
    public interface ICoord
    {
        Vector2 Coord { get; }
    }

    public enum KruskalType
    {
        MINIMUM = 0,
        MAXIMUM = 1,
    }

    public enum VertexOrSite
    {
        VERTEX = 0,
        SITE = 1,
    }
}

namespace Delaunay.Geo
{
    public enum Winding
    {
        NONE = 0,
        CLOCKWISE = 1,
        COUNTERCLOCKWISE = 2,
    }
}

namespace Delaunay.LR
{
    public enum Side
    {
        LEFT = 0,
        RIGHT = 1,
    }
}

namespace Delaunay.Utils
{
    public interface IDisposable
    {
        void Dispose();
    }
}
