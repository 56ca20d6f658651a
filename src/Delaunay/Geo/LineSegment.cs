/*
 * Holds a segment between two optional points and supplies comparers for sorting segments by
 * length.
 */
using UnityEngine;

namespace Delaunay.Geo
{
	public sealed class LineSegment
	{
		public Vector2? p0;
		public Vector2? p1;

		public LineSegment(Vector2? p0, Vector2? p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}

		/// <summary>
		/// Returns 1 when the first segment is shorter, so a sort puts the longest first: lengths 3
		/// and 5 give 1. A null endpoint throws on the cast.
		/// </summary>
		public static int CompareLengths_MAX(LineSegment segment0, LineSegment segment1)
		{
			float length0 = Vector2.Distance((Vector2)segment0.p0, (Vector2)segment0.p1);
			float length1 = Vector2.Distance((Vector2)segment1.p0, (Vector2)segment1.p1);
			if (length0 < length1)
			{
				return 1;
			}

			if (length0 > length1)
			{
				return -1;
			}

			return 0;
		}

		public static int CompareLengths(LineSegment edge0, LineSegment edge1)
		{
			return -CompareLengths_MAX(edge0, edge1);
		}
	}
}
