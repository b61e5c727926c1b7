using UnityEngine;
using Unity.VectorGraphics;

/// <summary>
/// Draws an arc from 0 to endAngleDeg around the object, the start ring's meter.
/// </summary>
public class ArcBuilder : ShapeBuilderBase
{
    public float endAngleDeg;
    [SerializeField]
    private float radius = 2f;
    [SerializeField]
    private Color pathColor = Color.white;
    [SerializeField]
    private float pathHalfThickness = 0.1f;
    [SerializeField]
    private float stepDistance = 0.1f;

    void Update()
    {
        DestroySpriteIfNeeded();

        var arcSegments = VectorUtils.MakeArc(Vector2.zero, 0f, endAngleDeg * Mathf.Deg2Rad, radius);
        var shape = new Shape()
        {
            Contours = new BezierContour[] { new BezierContour() { Segments = arcSegments } },
            PathProps = new PathProperties() { Stroke = new Stroke() { Color = pathColor, HalfThickness = pathHalfThickness } }
        };

        var geometry = BuildGeometry(shape, MakeLineOptions(stepDistance));

        spriteRenderer.sprite = VectorUtils.BuildSprite(geometry, 1f, VectorUtils.Alignment.Center, Vector2.zero, 128, false);
    }
}
