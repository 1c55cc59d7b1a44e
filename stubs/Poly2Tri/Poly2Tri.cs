namespace Poly2Tri
{
    public enum TriangulationAlgorithm { DTSweep }
    public interface ITriangulatable { }
    public abstract class TriangulationContext { public TriangulationAlgorithm Algorithm; public void PrepareTriangulation(ITriangulatable t) { } }
    public class DTSweepContext : TriangulationContext { }
    public static class DTSweep { public static void Triangulate(DTSweepContext tcx) { } }
    public class Polygon : ITriangulatable { }
    public class PolygonSet { public System.Collections.Generic.List<Polygon> Polygons = new(); }
    public class PointSet : ITriangulatable { }
    public class ConstrainedPointSet : PointSet { }
}
