/*
 * Rebuilds a straight stroked line sprite between from and to on every Update. ExecuteInEditMode
 * makes this run in the editor as well, so inspector edits show at once. It uses ShapeBuilderBase
 * members: DestroySpriteIfNeeded runs first, then MakeLineOptions and BuildGeometry tessellate the
 * shape, and the sprite goes to spriteRenderer.
 */
using UnityEngine;
using Unity.VectorGraphics;

[ExecuteInEditMode]
public class LineBuilder : ShapeBuilderBase
{
    [SerializeField]
    private Vector2 from = Vector2.zero;
    [SerializeField]
    private Vector2 to = Vector2.zero;
    [SerializeField]
    private Color pathColor = Color.white;
    [SerializeField]
    private float pathHalfThickness = 0.1f;
    [SerializeField]
    private float stepDistance = 10f;

    void Update()
    {
        DestroySpriteIfNeeded();

        // Line
        var line0Segments = VectorUtils.BezierSegmentToPath(VectorUtils.MakeLine(from, to));
        var shape = new Shape()
        {
            Contours = new BezierContour[] { new BezierContour() { Segments = line0Segments } },
            PathProps = new PathProperties() { Stroke = new Stroke() { Color = pathColor, HalfThickness = pathHalfThickness } }
        };

        var options = MakeLineOptions(stepDistance);

        var geometry = BuildGeometry(shape, options);

        // The sprite is built at 1 SVG pixel per unit, with a centred pivot, gradient resolution
        // 128 and no Y flip.
        var sprite = VectorUtils.BuildSprite(geometry, 1f, VectorUtils.Alignment.Center, Vector2.zero, 128, false);

        spriteRenderer.sprite = sprite;
    }
}
