/*
 * Checks the Poly2Tri triangulator on a concave polygon, a free point set and a point set with one
 * constraint edge. Results are measured with a shoelace area and a circumcircle test rather than
 * compared with fixed triangle lists.
 */
using System;
using System.Linq;
using Poly2Tri;
using Xunit;

public class Poly2TriTests
{
    static TriangulationPoint[] Points(params double[] xy) => Enumerable.Range(0, xy.Length / 2).Select(i => new TriangulationPoint(xy[2 * i], xy[2 * i + 1])).ToArray();

    /// <summary>
    /// Shoelace formula: the signed area is positive for counter-clockwise order. Callers take its
    /// absolute value, so orientation does not matter.
    /// </summary>
    static double Area(params TriangulationPoint[] p) => Enumerable.Range(0, p.Length).Sum(i => p[i].X * p[(i + 1) % p.Length].Y - p[(i + 1) % p.Length].X * p[i].Y) / 2;

    [Fact]
    public void ConcavePolygonBecomesNMinusTwoTrianglesCoveringIt()
    {
        // The listed hexagon runs counter-clockwise with a notch at (3, 2). Reversing it feeds the
        // corners clockwise. Six corners must give four triangles with nonzero area that add up to
        // the polygon's area.
        var corners = Points(0, 0, 6, 0, 6, 5, 3, 2, 0, 5, 1, 3).Reverse().ToArray();
        var polygon = new Polygon(corners);
        P2T.Triangulate(polygon);
        Assert.Equal(corners.Length - 2, polygon.Triangles.Count);
        Assert.Equal(Math.Abs(Area(corners)), polygon.Triangles.Sum(t => Math.Abs(Area(t.Points))), 9);
        Assert.All(polygon.Triangles, t => Assert.True(Math.Abs(Area(t.Points)) > 0));
    }

    [Fact]
    public void PointSetTrianglesHaveNoPointInsideTheirCircumcircle()
    {
        var set = new PointSet(Points(0, 0, 4, 0, 0, 4, 4, 4, 1, 1, 3, 1.5, 2, 3, 1, 3.5, 3.2, 3.6));
        P2T.Triangulate(set);
        // For n points with h on the hull, a triangulation has 2n - h - 2 triangles. Here n = 9
        // and h = 4 corners, giving 12.
        Assert.Equal(2 * 9 - 4 - 2, set.Triangles.Count);
        foreach (var t in set.Triangles)
        {
            var (a, b, c) = (t.Points[0], t.Points[1], t.Points[2]);
            // d, ux and uy give the circumcentre. The test then checks the empty-circle property:
            // no other point lies closer than the radius, with a tolerance of 1e-9.
            double d = 2 * (a.X * (b.Y - c.Y) + b.X * (c.Y - a.Y) + c.X * (a.Y - b.Y));
            double ux = ((a.X * a.X + a.Y * a.Y) * (b.Y - c.Y) + (b.X * b.X + b.Y * b.Y) * (c.Y - a.Y) + (c.X * c.X + c.Y * c.Y) * (a.Y - b.Y)) / d;
            double uy = ((a.X * a.X + a.Y * a.Y) * (c.X - b.X) + (b.X * b.X + b.Y * b.Y) * (a.X - c.X) + (c.X * c.X + c.Y * c.Y) * (b.X - a.X)) / d;
            double r = Math.Sqrt((a.X - ux) * (a.X - ux) + (a.Y - uy) * (a.Y - uy));
            Assert.All(set.Points.Except(t.Points), p => Assert.True(Math.Sqrt((p.X - ux) * (p.X - ux) + (p.Y - uy) * (p.Y - uy)) >= r - 1e-9));
        }
    }

    [Fact]
    public void ConstraintEdgeIsAnEdgeOfTheTriangles()
    {
        // (5, -1) and (5, 1) sit close to the segment from (0, 0) to (10, 0), so the plain
        // triangulation uses edge (5, -1)-(5, 1) instead.
        var points = Points(0, 0, 10, 0, 5, -1, 5, 1, 4, -3, 6, 3);
        bool HasEdge(PointSet s) => s.Triangles.Any(t => t.Points.Contains(points[0]) && t.Points.Contains(points[1]));
        var plain = new PointSet(points);
        P2T.Triangulate(plain);
        Assert.False(HasEdge(plain));

        var constrained = new ConstrainedPointSet(points, new[] { 0, 1 });
        P2T.Triangulate(constrained);
        Assert.True(HasEdge(constrained));
        // Constraint indices 0 and 1 force the segment in. The count stays at 2 * 6 - 4 - 2 = 6,
        // because it depends only on the points and the hull.
        Assert.Equal(plain.Triangles.Count, constrained.Triangles.Count);
    }
}
