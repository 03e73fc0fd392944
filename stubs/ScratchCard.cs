// Stand-in for the Scratch Card asset: while the pointer is down over the ImageCard's rect, the cells of a
// coarse grid over that rect under a brush around the pointer are scratched. Nothing is drawn.
using UnityEngine;

public class ScratchCardManager : MonoBehaviour
{
    public enum ScratchCardRenderType { CanvasRenderer }

    public ScratchCardRenderType RenderType;
    public GameObject ImageCard;
    public Camera MainCamera;
    public Sprite ScratchSurfaceSprite;
}

public class EraseProgress : MonoBehaviour
{
    const int Cells = 10;
    const float Brush = 40;
    bool[] scratched = new bool[Cells * Cells];
    int scratchedCount;

    void Update()
    {
        var manager = GetComponentInParent<ScratchCardManager>();
        var card = manager.ImageCard.GetComponent<RectTransform>();
        Vector2 pointer = Input.mousePosition;
        if (!Input.GetMouseButton(0) || !RectTransformUtility.RectangleContainsScreenPoint(card, pointer, manager.MainCamera)) return;
        var min = (Vector2)card.position + card.rect.min;
        for (int i = 0; i < scratched.Length; i++)
        {
            var cell = min + new Vector2((i % Cells + 0.5f) * card.sizeDelta.x / Cells, (i / Cells + 0.5f) * card.sizeDelta.y / Cells);
            if (!scratched[i] && (cell - pointer).magnitude <= Brush)
            {
                scratched[i] = true;
                scratchedCount++;
            }
        }
    }

    // The scratched share of the surface, from 0 to 1.
    public float GetProgress() => (float)scratchedCount / scratched.Length;
}
