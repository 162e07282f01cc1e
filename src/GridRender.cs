/*
 * Builds one mesh of thick grid lines at Start, and H toggles its renderer. DrawGrid preallocates
 * the vertex and index arrays. It then fills them with one quad per vertical line and one per
 * horizontal line through AddThickLine, which moves shared ref counters forward. Finally it adds a
 * MeshRenderer with a Sprites/Default material and a MeshFilter. Start has to call DrawGrid before
 * GetComponent, because the MeshRenderer it looks up is created inside DrawGrid.
 */
using UnityEngine;

public class GridRender : MonoBehaviour
{
    public int gridWidth = 10;
    public int gridHeight = 10;
    public float cellSize = 1f;
    public Color gridColor = Color.gray;
    public float offsetX = 0f;
    public float offsetY = 0f;
    public float lineThickness = 0.1f;

    private bool isGridVisible = true;
    private MeshRenderer meshRenderer;

    void Start()
    {
        DrawGrid();
        meshRenderer = GetComponent<MeshRenderer>();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.H))
        {
            ToggleGridVisibility();
        }
    }

    void ToggleGridVisibility()
    {
        isGridVisible = !isGridVisible;
        meshRenderer.enabled = isGridVisible;
    }

    void DrawGrid()
    {
        Mesh gridMesh = new Mesh();
        // There are four vertices for each of the (gridWidth + 1) vertical and (gridHeight + 1)
        // horizontal lines. A 10 by 10 grid has 22 lines and 88 vertices.
        Vector3[] vertices = new Vector3[(gridWidth + 1) * 4 + (gridHeight + 1) * 4];
        // There are six indices, or two triangles, per line, which makes 132 for a 10 by 10 grid.
        int[] indices = new int[(gridWidth + 1 + gridHeight + 1) * 6];
        int vertexIndex = 0;
        int indexIndex = 0;

        // Shifting by half a cell puts the lines on cell edges. The points offset + k * cellSize
        // then fall at cell centres, matching where GridPlace snaps.
        float minX = offsetX - cellSize / 2;
        float minY = offsetY - cellSize / 2;

        for (int x = 0; x <= gridWidth; x++)
        {
            float xPos = x * cellSize + minX;
            // Each vertical quad is lineThickness wide, centred on xPos, and runs the full grid
            // height from minY.
            AddThickLine(vertices, indices, ref vertexIndex, ref indexIndex,
                         new Vector3(xPos - lineThickness / 2, minY, 0), new Vector3(xPos + lineThickness / 2, minY, 0),
                         new Vector3(xPos + lineThickness / 2, gridHeight * cellSize + minY, 0), new Vector3(xPos - lineThickness / 2, gridHeight * cellSize + minY, 0));
        }

        for (int y = 0; y <= gridHeight; y++)
        {
            float yPos = y * cellSize + minY;
            // Horizontal quads mirror the vertical ones, centred on yPos and running the full grid
            // width.
            AddThickLine(vertices, indices, ref vertexIndex, ref indexIndex,
                         new Vector3(minX, yPos - lineThickness / 2, 0), new Vector3(minX, yPos + lineThickness / 2, 0),
                         new Vector3(gridWidth * cellSize + minX, yPos + lineThickness / 2, 0), new Vector3(gridWidth * cellSize + minX, yPos - lineThickness / 2, 0));
        }

        gridMesh.vertices = vertices;
        gridMesh.triangles = indices;

        MeshRenderer renderer = gameObject.AddComponent<MeshRenderer>();
        renderer.material = new Material(Shader.Find("Sprites/Default")) { color = gridColor };

        MeshFilter filter = gameObject.AddComponent<MeshFilter>();
        filter.mesh = gridMesh;
    }

    void AddThickLine(Vector3[] vertices, int[] indices, ref int vertexIndex, ref int indexIndex, Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3)
    {
        vertices[vertexIndex] = v0;
        vertices[vertexIndex + 1] = v1;
        vertices[vertexIndex + 2] = v2;
        vertices[vertexIndex + 3] = v3;

        // Splits the quad along the v0–v2 diagonal into the triangles (0,1,2) and (0,2,3).
        indices[indexIndex] = vertexIndex;
        indices[indexIndex + 1] = vertexIndex + 1;
        indices[indexIndex + 2] = vertexIndex + 2;
        indices[indexIndex + 3] = vertexIndex;
        indices[indexIndex + 4] = vertexIndex + 2;
        indices[indexIndex + 5] = vertexIndex + 3;

        // The counters are passed by ref so that the next line writes after this one.
        vertexIndex += 4;
        indexIndex += 6;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.gray;
        for (int x = 0; x <= gridWidth; x++)
        {
            for (int y = 0; y <= gridHeight; y++)
            {
                Gizmos.DrawSphere(new Vector3(x * cellSize + offsetX, y * cellSize + offsetY, 0), 0.1f);
            }
        }
    }
}
