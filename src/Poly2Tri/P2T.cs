namespace Poly2Tri
{
    public static class P2T
    {
        /// <summary>
        /// Every overload that takes no algorithm argument uses this value.
        /// </summary>
        private static TriangulationAlgorithm _defaultAlgorithm = TriangulationAlgorithm.DTSweep;

        /// <summary>
        /// Triangulate each polygon of a polygon set
        /// </summary>
        /// <param name="ps">Polygon set to triangulate</param>
        public static void Triangulate( PolygonSet ps )
        {
            // Polygons are triangulated one at a time, each in its own new context.
            foreach( Polygon polygon in ps.Polygons )
            {
                Triangulate( polygon );
            }
        }

        /// <summary>
        /// Triangulate a polygon
        /// </summary>
        /// <param name="p">Polygon to triangulate</param>
        public static void Triangulate( Polygon p )
        {
            Triangulate( _defaultAlgorithm, p );
        }

        /// <summary>
        /// Triangulate a constrained point set
        /// </summary>
        /// <param name="cps">Constrained PointSet to triangulate</param>
        public static void Triangulate( ConstrainedPointSet cps )
        {
            Triangulate( _defaultAlgorithm, cps );
        }

        /// <summary>
        /// Triangulate a point set (no constraints)
        /// </summary>
        /// <param name="ps">PointSet to triangulate</param>
        public static void Triangulate( PointSet ps )
        {
            Triangulate( _defaultAlgorithm, ps );
        }

        /// <summary>
        /// Create a new TriangulationContext
        /// </summary>
        /// <returns>The new context.</returns>
        public static TriangulationContext CreateContext( TriangulationAlgorithm algorithm )
        {
            // Every algorithm value currently gets a DTSweepContext.
            switch( algorithm )
            {
                default:
                    return new DTSweepContext();
            }
        }

        /// <summary>
        /// Preparation must happen before the context is triangulated.
        /// </summary>
        public static void Triangulate( TriangulationAlgorithm algorithm, ITriangulatable t )
        {
            TriangulationContext tcx = CreateContext( algorithm );
            tcx.PrepareTriangulation( t );
            Triangulate( tcx );
        }

        /// <summary>
        /// Triangulate a prepared context
        /// </summary>
        public static void Triangulate( TriangulationContext tcx )
        {
            // The cast assumes the context was made by CreateContext; any other subclass throws
            // InvalidCastException here.
            switch( tcx.Algorithm )
            {
                default:
                    DTSweep.Triangulate( (DTSweepContext)tcx );
                    break;
            }
        }

        public static void Warmup()
        {
        }
    }
}
