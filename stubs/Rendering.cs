// Stand-in for the parts of Unity that a renderer, a mixer or a UI toolkit would serve (renderers,
// Sprite, Camera, AudioSource, URP's Light2D, uGUI's Image, CanvasGroup, RectTransform and
// TextMeshPro's text). They hold their values and draw or play nothing. Written for this project;
// not Unity's code.
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        public float startWidth = 1, endWidth = 1;
        public Color startColor = Color.white, endColor = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        public void Clear() { }
    }

    public class Sprite : Object
    {
        public Bounds bounds { get; internal set; }
    }

    /// <summary>An orthographic camera; its rect is the viewport share of the screen.</summary>
    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        public float orthographicSize = 5;

        public static Camera main => Engine.objects.Where(g => g.InScene && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float PixelHeight => rect.height * Screen.height;
        Vector2 PixelCentre => new Vector2((rect.x + rect.width / 2) * Screen.width, (rect.y + rect.height / 2) * Screen.height);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unitsPerPixel = 2 * orthographicSize / PixelHeight;
            Vector2 c = PixelCentre;
            return transform.position + new Vector3((p.x - c.x) * unitsPerPixel, (p.y - c.y) * unitsPerPixel, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float pixelsPerUnit = PixelHeight / (2 * orthographicSize);
            Vector3 d = p - transform.position;
            Vector2 c = PixelCentre;
            return new Vector3(c.x + d.x * pixelsPerUnit, c.y + d.y * pixelsPerUnit, d.z);
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public class RectTransform : Component
    {
        public Rect rect;
        public Vector2 offsetMin;
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public Color color = Color.white;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
    }
}

namespace UnityEngine.UIElements
{
    // UISkills.cs names this namespace in a using and calls nothing in it.
    internal static class Nothing { }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
