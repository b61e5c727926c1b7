// Stand-in for the Unity.VectorGraphics package: Bezier paths, shapes with a stroke, tessellation of a
// stroked path into triangles, and a sprite whose bounds hold that geometry. Written for this
// project; not the package's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Unity.VectorGraphics
{
    public struct BezierSegment
    {
        public Vector2 P0, P1, P2, P3;
    }

    /// <summary>A path point and its two outgoing control points; the last one only ends the path.</summary>
    public struct BezierPathSegment
    {
        public Vector2 P0, P1, P2;
    }

    public struct BezierContour
    {
        public BezierPathSegment[] Segments;
    }

    public class Stroke
    {
        public Color Color;
        public float HalfThickness;
    }

    public struct PathProperties
    {
        public Stroke Stroke;
    }

    public class Shape
    {
        public BezierContour[] Contours;
        public PathProperties PathProps;
    }

    public class SceneNode
    {
        public List<Shape> Shapes;
    }

    public class Scene
    {
        public SceneNode Root;
    }

    public static class VectorUtils
    {
        public enum Alignment { Center }

        public class TessellationOptions
        {
            public float StepDistance;
        }

        public class Geometry
        {
            public Vector2[] Vertices;
            public UInt16[] Indices;
            public Color Color;
        }

        public static BezierSegment MakeLine(Vector2 from, Vector2 to) =>
            new BezierSegment { P0 = from, P1 = from + (to - from) / 3, P2 = from + (to - from) * (2 / 3f), P3 = to };

        public static BezierPathSegment[] BezierSegmentToPath(BezierSegment s) =>
            new[] { new BezierPathSegment { P0 = s.P0, P1 = s.P1, P2 = s.P2 }, new BezierPathSegment { P0 = s.P3 } };

        /// <summary>An arc counter-clockwise from startAngleRads, in cubic pieces of at most 90°.</summary>
        public static BezierPathSegment[] MakeArc(Vector2 center, float startAngleRads, float sweepAngleRads, float radius)
        {
            int pieces = Math.Max(1, (int)Math.Ceiling(Math.Abs(sweepAngleRads) / (Math.PI / 2)));
            float step = sweepAngleRads / pieces, k = 4f / 3 * (float)Math.Tan(step / 4) * radius;
            Vector2 At(float a) => center + new Vector2(Mathf.Cos(a), Mathf.Sin(a)) * radius;
            Vector2 Tangent(float a) => new Vector2(-Mathf.Sin(a), Mathf.Cos(a));
            var path = new BezierPathSegment[pieces + 1];
            for (int i = 0; i <= pieces; i++)
            {
                float a = startAngleRads + step * i;
                path[i].P0 = At(a);
                path[i].P1 = At(a) + Tangent(a) * k;
                path[i].P2 = At(a + step) - Tangent(a + step) * k;
            }
            return path;
        }

        static Vector2 Cubic(Vector2 a, Vector2 b, Vector2 c, Vector2 d, float t)
        {
            float u = 1 - t;
            return a * (u * u * u) + b * (3 * u * u * t) + c * (3 * u * t * t) + d * (t * t * t);
        }

        /// <summary>Each stroked contour becomes a strip of quads, its curves cut into pieces of at most StepDistance.</summary>
        public static List<Geometry> TessellateScene(Scene scene, TessellationOptions options)
        {
            var result = new List<Geometry>();
            foreach (Shape shape in scene.Root.Shapes)
            {
                Stroke stroke = shape.PathProps.Stroke;
                var vertices = new List<Vector2>();
                var indices = new List<UInt16>();
                foreach (BezierContour contour in shape.Contours)
                {
                    BezierPathSegment[] s = contour.Segments;
                    var points = new List<Vector2> { s[0].P0 };
                    for (int i = 0; i + 1 < s.Length; i++)
                    {
                        Vector2 end = s[i + 1].P0;
                        float length = (s[i].P1 - s[i].P0).magnitude + (s[i].P2 - s[i].P1).magnitude + (end - s[i].P2).magnitude;
                        int n = Math.Max(1, (int)Math.Ceiling(length / options.StepDistance));
                        for (int j = 1; j <= n; j++) points.Add(Cubic(s[i].P0, s[i].P1, s[i].P2, end, j / (float)n));
                    }
                    // Each piece becomes its own quad, with no joins or caps and no fill, unlike
                    // the package, which joins stroke pieces and fills shapes.
                    for (int i = 0; i + 1 < points.Count; i++)
                    {
                        Vector2 d = points[i + 1] - points[i];
                        if (d.magnitude < 1e-6f) continue;
                        Vector2 side = new Vector2(-d.y, d.x) / d.magnitude * stroke.HalfThickness;
                        int first = vertices.Count;
                        vertices.AddRange(new[] { points[i] + side, points[i] - side, points[i + 1] - side, points[i + 1] + side });
                        indices.AddRange(new[] { 0, 1, 2, 0, 2, 3 }.Select(k => (UInt16)(first + k)));
                    }
                }
                result.Add(new Geometry { Vertices = vertices.ToArray(), Indices = indices.ToArray(), Color = stroke.Color });
            }
            return result;
        }

        /// <summary>The sprite's bounds hold the geometry, scaled to units and, for Center, centred on the pivot.</summary>
        public static Sprite BuildSprite(List<Geometry> geoms, float svgPixelsPerUnit, Alignment alignment, Vector2 customPivot, UInt16 gradientResolution, bool flipYAxis)
        {
            // Only the bounds are set: no mesh is built, and alignment, customPivot and
            // gradientResolution are ignored, unlike the package, whose sprite carries the
            // tessellated geometry.
            Vector2[] all = geoms.SelectMany(g => g.Vertices).Select(v => new Vector2(v.x, flipYAxis ? -v.y : v.y) / svgPixelsPerUnit).ToArray();
            if (all.Length == 0) return new Sprite();
            var min = new Vector2(all.Min(v => v.x), all.Min(v => v.y));
            var max = new Vector2(all.Max(v => v.x), all.Max(v => v.y));
            return new Sprite { bounds = new Bounds(Vector3.zero, max - min) };
        }
    }
}
