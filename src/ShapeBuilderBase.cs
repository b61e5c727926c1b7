using System.Collections.Generic;
using UnityEngine;
using Unity.VectorGraphics;

/// <summary>
/// Base of the builders that draw one stroked shape into the object's SpriteRenderer each frame.
/// </summary>
public class ShapeBuilderBase : MonoBehaviour
{
    protected SpriteRenderer spriteRenderer => GetComponent<SpriteRenderer>();

    /// <summary>
    /// Drops the sprite built the frame before.
    /// </summary>
    protected void DestroySpriteIfNeeded()
    {
        if (spriteRenderer.sprite != null)
        {
            Destroy(spriteRenderer.sprite);
            spriteRenderer.sprite = null;
        }
    }

    protected VectorUtils.TessellationOptions MakeLineOptions(float stepDistance)
    {
        return new VectorUtils.TessellationOptions() { StepDistance = stepDistance };
    }

    /// <summary>
    /// Tessellates a scene that holds only this shape.
    /// </summary>
    protected List<VectorUtils.Geometry> BuildGeometry(Shape shape, VectorUtils.TessellationOptions options)
    {
        var scene = new Scene() { Root = new SceneNode() { Shapes = new List<Shape> { shape } } };
        return VectorUtils.TessellateScene(scene, options);
    }
}
