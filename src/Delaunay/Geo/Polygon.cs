/*
 * Computes a polygon's area and winding from the shoelace sum over the stored vertex list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Delaunay.Geo
{
	public sealed class Polygon
	{
		private List<Vector2> _vertices;

		public Polygon(List<Vector2> vertices)
		{
			_vertices = vertices;
		}

		public float Area()
		{
			return Mathf.Abs(SignedDoubleArea() * 0.5f);
		}

		public Winding Winding()
		{
			float signedDoubleArea = SignedDoubleArea();
			if (signedDoubleArea < 0)
			{
				return Delaunay.Geo.Winding.CLOCKWISE;
			}
			if (signedDoubleArea > 0)
			{
				return Delaunay.Geo.Winding.COUNTERCLOCKWISE;
			}
			return Delaunay.Geo.Winding.NONE;
		}

		private float SignedDoubleArea()
		{
			int index, nextIndex;
			int n = _vertices.Count;
			Vector2 point, next;
			float signedDoubleArea = 0;
			for (index = 0; index < n; ++index)
			{
				// The modulo wraps the last vertex back to the first. For the square
				// (0,0),(1,0),(1,1),(0,1) the terms sum to 2, which gives area 1 and
				// counterclockwise winding. An empty list sums to 0.
				nextIndex = (index + 1) % n;
				point = _vertices[index];
				next = _vertices[nextIndex];
				signedDoubleArea += point.x * next.y - next.x * point.y;
			}
			return signedDoubleArea;
		}
	}
}
