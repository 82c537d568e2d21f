/*
 * Once at start, widens or narrows a GridLayoutGroup's cell width in proportion to the screen's
 * width-to-height ratio against a 0.625 ratio, keeping the cell height.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGridLayoutAspectRatioCorrection : MonoBehaviour {

    private GridLayoutGroup glg;
    private Vector2 origCellSize;

    void Awake()
    {
        glg = this.GetComponent<GridLayoutGroup>();
        origCellSize = glg.cellSize;
    }

    void Start()
    {
        AdjustAspectRatio();
    }

    void AdjustAspectRatio()
    {
        float origAspectRatio = 0.625f;

        Vector2 newCellSize = glg.cellSize;
        // For example, on 1080 by 1920 the ratio is 0.5625, and 0.5625 / 0.625 = 0.9, so a
        // 100-wide cell becomes 90; scaling from origCellSize keeps repeated calls from
        // compounding.
        newCellSize.x = origCellSize.x * ((float)Screen.width / (float)Screen.height) / origAspectRatio;
        glg.cellSize = newCellSize;
    }

}
