/*
 * Reads keyboard and mouse each frame to choose a block prefab and place copies of it in the
 * world. Number keys pick a prefab within the current page of nine, arrow keys move between pages,
 * R turns the placement angle, and a left click spawns the chosen prefab at the cursor only if the
 * cursor lies inside one of the configured fields.
 */
using UnityEngine;

public class NoBorderBlockSelect : MonoBehaviour
{
    public GameObject[] blockPrefabs;
    public Transform blockParent;
    private int currentBlockIndex = 0;
    public int placeRotation;
    public int pageNumber = 0;
    public int maxPageNumber = 2;

    [System.Serializable]
    public struct Field
    {
        public Vector2 fieldMin;
        public Vector2 fieldMax;
    }

    /// <summary>
    /// World-space rectangles where placement is allowed; if none are set, every click is refused.
    /// </summary>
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

        // Held R adds one degree per frame, so the turning speed depends on frame rate.
        if (Input.GetKey(KeyCode.R))
        {
            placeRotation += 1;
        }

        if(Input.GetKeyDown(KeyCode.LeftArrow))
        {
            if(pageNumber > 0)
            {
                pageNumber--;
            }
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            if (pageNumber < maxPageNumber - 1)
            {
                pageNumber++;
            }
        }
    }

    void SelectBlockType(int index)
    {
        // Keys map onto pages of nine: on page 1, key 3 gives i = 2 and prefab 2 + 9 = 11, and the
        // key is ignored if there are fewer prefabs.
        if (index >= 0 && index + 9 * pageNumber < blockPrefabs.Length)
        {
            currentBlockIndex = index + 9 * pageNumber;
            Debug.Log("Selected block type: " + blockPrefabs[currentBlockIndex].name);
        }
    }

    void PlaceBlock()
    {
        Vector3 clickPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Zeroing z keeps the block on the 2D plane instead of at the camera's depth.
        clickPosition.z = 0;

        if (!IsWithinAnyField(clickPosition))
        {
            Debug.Log("Cannot place block: outside of all fields.");
            return;
        }

        Quaternion rotation = Quaternion.Euler(0, 0, placeRotation);

        GameObject newBlock = Instantiate(blockPrefabs[currentBlockIndex], clickPosition, rotation);
        if (blockParent != null)
        {
            newBlock.transform.SetParent(blockParent);
        }


    }

    bool IsWithinAnyField(Vector3 position)
    {
        foreach (Field field in fields)
        {
            if (position.x >= field.fieldMin.x && position.x <= field.fieldMax.x &&
                position.y >= field.fieldMin.y && position.y <= field.fieldMax.y)
            {
                return true;
            }
        }
        return false;
    }
}
