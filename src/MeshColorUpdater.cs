using UnityEngine;

/// <summary>
/// Every frame, applies Color to a named color property on this renderer's own material copy, and
/// also to both ends of the line when the renderer is a LineRenderer.
/// </summary>
public class MeshColorUpdater : MonoBehaviour
{
    public Color Color;

    public string ColorPropertyName;

    public Renderer _renderer;

    private Material _materialInstance;

    private LineRenderer _lineRenderer;

    void Awake()
    {
        // Renderer.material returns an instance for this renderer, so color changes do not reach
        // other objects that share the material.
        _materialInstance = _renderer.material;
        // Null for any renderer that is not a LineRenderer, which skips the line color step in
        // Update.
        _lineRenderer = _renderer as LineRenderer;
    }

    void Update()
    {
        _materialInstance.SetColor(ColorPropertyName, Color);
        if (_lineRenderer != null)
        {
            _lineRenderer.SetColors(Color, Color);
        }
    }
}
