// A small working replacement for the Poly2Tri library behind src/Poly2Tri/P2T.cs (the rest of the
// library isn't in the project and no registry serves it). Not Poly2Tri's own code: a polygon is
// cut by ear clipping, a point set gets a Delaunay triangulation (Bowyer-Watson), and a constrained
// point set's edges are then flipped in until each constraint is an edge of its triangles.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Poly2Tri
{
    public enum TriangulationAlgorithm { DTSweep }

    public class TriangulationPoint
    {
        public double X, Y;
        public TriangulationPoint(double x, double y) { X = x; Y = y; }
        public override string ToString() => $"({X}, {Y})";
    }

    public class DelaunayTriangle
    {
        public readonly TriangulationPoint[] Points;
        public DelaunayTriangle(TriangulationPoint a, TriangulationPoint b, TriangulationPoint c) => Points = new[] { a, b, c };
        public override string ToString() => string.Join(" ", Points.Select(p => p.ToString()));
    }

    public interface ITriangulatable
    {
        IList<TriangulationPoint> Points { get; }
        IList<DelaunayTriangle> Triangles { get; }
    }

    /// <summary>
    /// This Polygon holds only its outline; Poly2Tri's own Polygon can also take holes and Steiner
    /// points.
    /// </summary>
    public class Polygon : ITriangulatable
    {
        public Polygon(IEnumerable<TriangulationPoint> points) => Points = points.ToList();
        public IList<TriangulationPoint> Points { get; }
        public IList<DelaunayTriangle> Triangles { get; } = new List<DelaunayTriangle>();
    }

    public class PolygonSet
    {
        public PolygonSet(IEnumerable<Polygon> polygons) => Polygons = polygons.ToList();
        public IList<Polygon> Polygons { get; }
    }

    public class PointSet : ITriangulatable
    {
        public PointSet(IEnumerable<TriangulationPoint> points) => Points = points.ToList();
        public IList<TriangulationPoint> Points { get; }
        public IList<DelaunayTriangle> Triangles { get; } = new List<DelaunayTriangle>();
    }

    /// <summary>A point set whose constraint edges join Points[index[2k]] and Points[index[2k+1]].</summary>
    public class ConstrainedPointSet : PointSet
    {
        public ConstrainedPointSet(IEnumerable<TriangulationPoint> points, int[] index) : base(points) => EdgeIndex = index;
        public int[] EdgeIndex { get; }
    }

    public abstract class TriangulationContext
    {
        public abstract TriangulationAlgorithm Algorithm { get; }
        public ITriangulatable Triangulatable { get; private set; }

        public void PrepareTriangulation(ITriangulatable t)
        {
            Triangulatable = t;
            t.Triangles.Clear();
        }
    }

    public class DTSweepContext : TriangulationContext
    {
        public override TriangulationAlgorithm Algorithm => TriangulationAlgorithm.DTSweep;
    }

    public static class DTSweep
    {
        public static void Triangulate(DTSweepContext tcx)
        {
            var t = tcx.Triangulatable;
            var p = t.Points;
            // Polygons are cut here by ear clipping, so their triangles use only the outline's
            // corners but need not be Delaunay; Poly2Tri's DTSweep gives a polygon a constrained
            // Delaunay triangulation.
            var triangles = t is Polygon ? EarClip(p) : Delaunay(p);
            if (t is ConstrainedPointSet c)
                for (int k = 0; k + 1 < c.EdgeIndex.Length; k += 2) Constrain(p, triangles, c.EdgeIndex[k], c.EdgeIndex[k + 1]);
            foreach (var tri in triangles) t.Triangles.Add(new DelaunayTriangle(p[tri[0]], p[tri[1]], p[tri[2]]));
        }

        static double Cross(TriangulationPoint o, TriangulationPoint a, TriangulationPoint b) => (a.X - o.X) * (b.Y - o.Y) - (a.Y - o.Y) * (b.X - o.X);

        /// <summary>Counter-clockwise ears cut off one at a time: n - 2 triangles for a simple polygon of either winding.</summary>
        static List<int[]> EarClip(IList<TriangulationPoint> p)
        {
            var ring = Enumerable.Range(0, p.Count).ToList();
            double area = ring.Sum(i => p[i].X * p[(i + 1) % p.Count].Y - p[(i + 1) % p.Count].X * p[i].Y);
            if (area < 0) ring.Reverse();
            var result = new List<int[]>();
            while (ring.Count > 3)
            {
                int n = ring.Count, ear = -1;
                for (int i = 0; i < n && ear < 0; i++)
                {
                    int a = ring[(i + n - 1) % n], b = ring[i], c = ring[(i + 1) % n];
                    if (Cross(p[a], p[b], p[c]) <= 0) continue;
                    if (ring.All(v => v == a || v == b || v == c || Cross(p[a], p[b], p[v]) < 0 || Cross(p[b], p[c], p[v]) < 0 || Cross(p[c], p[a], p[v]) < 0))
                        ear = i;
                }
                if (ear < 0) break;
                result.Add(new[] { ring[(ear + n - 1) % n], ring[ear], ring[(ear + 1) % n] });
                ring.RemoveAt(ear);
            }
            if (ring.Count == 3) result.Add(ring.ToArray());
            return result;
        }

        /// <summary>Bowyer-Watson: each point removes the triangles whose circumcircle holds it and fans the hole.</summary>
        static List<int[]> Delaunay(IList<TriangulationPoint> points)
        {
            var p = points.ToList();
            double minX = p.Min(q => q.X), minY = p.Min(q => q.Y), size = Math.Max(p.Max(q => q.X) - minX, p.Max(q => q.Y) - minY) + 1;
            int n = p.Count;
            p.Add(new TriangulationPoint(minX - 10 * size, minY - 10 * size));
            p.Add(new TriangulationPoint(minX + 20 * size, minY - 10 * size));
            p.Add(new TriangulationPoint(minX, minY + 20 * size));
            var triangles = new List<int[]> { new[] { n, n + 1, n + 2 } };
            for (int i = 0; i < n; i++)
            {
                var bad = triangles.Where(t => InCircle(p[t[0]], p[t[1]], p[t[2]], p[i])).ToList();
                var edges = bad.SelectMany(t => new[] { (t[0], t[1]), (t[1], t[2]), (t[2], t[0]) }).ToList();
                triangles.RemoveAll(bad.Contains);
                foreach (var (a, b) in edges.Where(e => !edges.Contains((e.Item2, e.Item1))))
                    triangles.Add(new[] { a, b, i });
            }
            triangles.RemoveAll(t => t.Any(v => v >= n));
            return triangles;
        }

        /// <summary>True where d lies strictly inside the circumcircle of the counter-clockwise triangle abc.</summary>
        static bool InCircle(TriangulationPoint a, TriangulationPoint b, TriangulationPoint c, TriangulationPoint d)
        {
            double ax = a.X - d.X, ay = a.Y - d.Y, bx = b.X - d.X, by = b.Y - d.Y, cx = c.X - d.X, cy = c.Y - d.Y;
            return (ax * ax + ay * ay) * (bx * cy - cx * by) - (bx * bx + by * by) * (ax * cy - cx * ay) + (cx * cx + cy * cy) * (ax * by - bx * ay) > 1e-9;
        }

        /// <summary>Flips each edge that crosses u-v, where its two triangles make a convex quad, until u-v is an edge.</summary>
        static void Constrain(IList<TriangulationPoint> p, List<int[]> triangles, int u, int v)
        {
            bool Crosses(int a, int b) => a != u && a != v && b != u && b != v &&
                Cross(p[u], p[v], p[a]) * Cross(p[u], p[v], p[b]) < 0 && Cross(p[a], p[b], p[u]) * Cross(p[a], p[b], p[v]) < 0;
            for (int guard = 0; guard < 10 * triangles.Count && !triangles.Any(t => t.Contains(u) && t.Contains(v)); guard++)
                foreach (var t1 in triangles)
                {
                    int k = Enumerable.Range(0, 3).FirstOrDefault(j => Crosses(t1[j], t1[(j + 1) % 3]), -1);
                    if (k < 0) continue;
                    int a = t1[k], b = t1[(k + 1) % 3], c = t1[(k + 2) % 3];
                    var t2 = triangles.First(t => t != t1 && t.Contains(a) && t.Contains(b));
                    int d = t2.First(x => x != a && x != b);
                    if (Cross(p[c], p[d], p[a]) * Cross(p[c], p[d], p[b]) >= 0) continue;
                    triangles.Remove(t1);
                    triangles.Remove(t2);
                    triangles.Add(new[] { a, d, c });
                    triangles.Add(new[] { d, b, c });
                    break;
                }
        }
    }
}
