/*
 * Places blockPrefab on a left click at the grid point nearest the mouse. The grid points are the
 * offset plus multiples of cellSize, and a point is used only inside gridWidth by gridHeight
 * cells. In the editor, the gizmos mark every grid point.
 */
using UnityEngine;

public class GridPlace : MonoBehaviour
{
    public int gridWidth = 10;
    public int gridHeight = 10;
    public float cellSize = 1f;
    public float offsetX = 0f;
    public float offsetY = 0f;
    public GameObject blockPrefab;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 mousePosition = GetMouseWorldPosition();
            Vector3 snappedPosition = SnapToGrid(mousePosition);

            if (IsInsideGrid(snappedPosition))
            {
                PlaceBlock(snappedPosition);
            }
        }
    }

    Vector3 GetMouseWorldPosition()
    {
        Vector3 mouseScreenPosition = Input.mousePosition;
        // Supplies a z depth, which matters for a perspective camera. SnapToGrid discards z
        // afterwards.
        mouseScreenPosition.z = Camera.main.nearClipPlane;
        return Camera.main.ScreenToWorldPoint(mouseScreenPosition);
    }

    Vector3 SnapToGrid(Vector3 position)
    {
        // With cellSize 1 and offsetX 0.5, an x of 2.2 gives round(1.7) = 2, so the block lands at
        // 2.5.
        float x = Mathf.Round((position.x - offsetX) / cellSize) * cellSize + offsetX;
        float y = Mathf.Round((position.y - offsetY) / cellSize) * cellSize + offsetY;
        return new Vector3(x, y, 0);
    }

    bool IsInsideGrid(Vector3 position)
    {
        float gridXMin = offsetX;
        float gridXMax = offsetX + gridWidth * cellSize;
        float gridYMin = offsetY;
        float gridYMax = offsetY + gridHeight * cellSize;

        // The low edge is inclusive and the high edge exclusive. With width 10, cellSize 1 and
        // offset 0, x from 0 to 9 is accepted. A click at 9.6 rounds to 10 and is rejected.
        return position.x >= gridXMin && position.x < gridXMax &&
               position.y >= gridYMin && position.y < gridYMax;
    }

    void PlaceBlock(Vector3 position)
    {
        Instantiate(blockPrefab, position, Quaternion.identity);
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.gray;
        for (int x = 0; x <= gridWidth; x++)
        {
            for (int y = 0; y <= gridHeight; y++)
            {
                // Draws (gridWidth + 1) * (gridHeight + 1) markers.
                Gizmos.DrawSphere(new Vector3(x * cellSize + offsetX, y * cellSize + offsetY, 0), 0.1f);
            }
        }
    }
}
