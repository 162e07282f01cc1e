/*
 * Keeps a preview copy of the selected block prefab under the mouse cursor. One instance is
 * spawned in Start and moved to the cursor every frame. It is replaced with a fresh instance
 * whenever the rotation or the selected prefab changes, because both are applied only when the
 * preview is instantiated.
 */
using UnityEngine;

public class NoBorderBlockVisualising : MonoBehaviour
{
    public GameObject[] blockPrefabs;
    private int currentBlockIndex = 0;
    public GameObject newBlock;

    public int pageNumber = 0;
    public int maxPageNumber = 2;
    public int placeRotation;

    void Start()
    {
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePosition.z = 0;

        Quaternion rotation = Quaternion.Euler(0, 0, placeRotation);

        newBlock = Instantiate(blockPrefabs[currentBlockIndex], mousePosition, rotation);

    }

    void Update()
    {
        // This runs before the key checks, so a block recreated in the same frame already starts
        // at the cursor.
        PlaceBlock();

        if (Input.GetKey(KeyCode.R))
        {
            placeRotation += 1;
            // While R is held, the preview is destroyed and rebuilt every frame to show the new
            // angle.
            CreateBlock();
        }

        for (int i = 0; i < blockPrefabs.Length; i++)
        {
            if (Input.GetKeyDown(KeyCode.Alpha1 + i))
            {
                SelectBlockType(i);
                CreateBlock();
            }
        }
        
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            if (pageNumber > 0)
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
        if (index >= 0 && index + 9 * pageNumber < blockPrefabs.Length)
        {
            currentBlockIndex = index + 9 * pageNumber;
            Debug.Log("Selected block type: " + blockPrefabs[currentBlockIndex].name);
        }
    }

    void CreateBlock()
    {
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePosition.z = 0;

        // The old preview is destroyed before its reference is replaced, so earlier previews do
        // not pile up.
        Destroy(newBlock);

        Quaternion rotation = Quaternion.Euler(0, 0, placeRotation);

        newBlock = Instantiate(blockPrefabs[currentBlockIndex], mousePosition, rotation);

    }

    void PlaceBlock()
    {
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePosition.z = 0;

        newBlock.transform.position = mousePosition;
    }
}
