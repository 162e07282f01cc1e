/*
 * Selects a block prefab with the number keys and spawns it at the mouse on a left click, but only
 * inside one of the rectangular fields. The number keys pick from pages of nine prefabs. The arrow
 * keys move the page between 0 and maxPageNumber - 1, and R adds a quarter turn to the placement
 * rotation. The selected index and the rotation carry over from one click to the next.
 */
using UnityEngine;

public class BlockSelect : MonoBehaviour
{
    public GameObject[] blockPrefabs;
    public Transform blockParent;

    private int currentBlockIndex = 0;

    public int placeRotation = 0;
    public int pageNumber = 0;
    public int maxPageNumber = 2;
    [System.Serializable]
    public struct Field
    {
        public Vector2 fieldMin;
        public Vector2 fieldMax;
    }

    public Field[] fields;

    void Update()
    {
        for (int i = 0; i < blockPrefabs.Length; i++)
        {
            if (Input.GetKeyDown(KeyCode.Alpha1 + i))
            {
                SelectBlockType(i);
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            PlaceBlock();
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            // The count is never wrapped, so 5 means 450 degrees, which looks the same as 90.
            placeRotation++;
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow) && pageNumber > 0)
        {
            pageNumber--;
        }
        if (Input.GetKeyDown(KeyCode.RightArrow) && pageNumber < maxPageNumber - 1)
        {
            pageNumber++;
        }
    }

    void SelectBlockType(int index)
    {
        // Key 3 on page 1 gives index 2 + 9 = 11. It is accepted only when there are at least 12
        // prefabs; otherwise the previous selection stays.
        if (index >= 0 && index + 9*pageNumber < blockPrefabs.Length)
        {
            currentBlockIndex = index + 9*pageNumber;
            Debug.Log("Selected block type: " + blockPrefabs[currentBlockIndex].name);
        }
    }

    void PlaceBlock()
    {
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // ScreenToWorldPoint keeps the camera's z, so z is reset to place the block on the 2D
        // plane.
        mousePosition.z = 0f;

        if (!IsWithinAnyField(mousePosition))
        {
            Debug.Log("Cannot place block: outside of all fields.");
            return;
        }

        Quaternion rotation = Quaternion.Euler(0, 0, placeRotation*90);

        GameObject newBlock = Instantiate(blockPrefabs[currentBlockIndex], mousePosition, rotation);

        if (blockParent != null)
        {
            newBlock.transform.SetParent(blockParent);
        }
    }

    bool IsWithinAnyField(Vector3 position)
{
    foreach (var field in fields)
    {
        // Both edges are inclusive. An empty fields array lets no block be placed.
        if (position.x >= field.fieldMin.x && position.x <= field.fieldMax.x &&
            position.y >= field.fieldMin.y && position.y <= field.fieldMax.y)
        {
            return true;
        }
    }
    return false;
}
}
