/*
 * Keeps a preview instance of the selected prefab following the mouse. It uses the same page-based
 * number keys and R quarter turns as BlockSelect. Start spawns the first preview, and Update moves
 * it to the cursor every frame. Choosing a type or rotating destroys the current preview and
 * spawns a replacement, and newBlock holds the newest one.
 */
using UnityEngine;

public class BlockVisualising : MonoBehaviour
{
    public GameObject[] blockPrefabs;

    public GameObject newBlock;

    private int currentBlockIndex = 0;

    public int pageNumber = 0;
    public int maxPageNumber = 2;
    public int placeRotation = 0;

    void Start()
    {
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePosition.z = 0f;

        Quaternion rotation = Quaternion.Euler(0, 0, placeRotation*90);

        // Needs at least one prefab, because index 0 is used straight away.
        newBlock = Instantiate(blockPrefabs[currentBlockIndex], mousePosition, rotation);
    }

    void Update()
    {
        PlaceBlock();

        if (Input.GetKeyDown(KeyCode.R))
        {
            placeRotation++;
            // The preview is rebuilt after the increment, so the new instance carries the new
            // angle.
            CreateBlock();
        }

        for (int i = 0; i < blockPrefabs.Length; i++)
        {
            if (Input.GetKeyDown(KeyCode.Alpha1 + i))
            {
                SelectBlockType(i);
                // CreateBlock runs even when SelectBlockType rejects the index, in which case it
                // respawns the previous type.
                CreateBlock();
            }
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
        if (index >= 0 && index + 9*pageNumber < blockPrefabs.Length)
        {
            currentBlockIndex = index + 9*pageNumber;
            Debug.Log("Selected block type: " + blockPrefabs[currentBlockIndex].name);
        }
    }

    void CreateBlock()
    {
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePosition.z = 0f;

        Quaternion rotation = Quaternion.Euler(0, 0, placeRotation*90);
        
        // Destroy takes effect at the end of the frame. The reference moves to the new instance
        // immediately.
        Destroy(newBlock);
        newBlock = Instantiate(blockPrefabs[currentBlockIndex], mousePosition, rotation);
    }

    void PlaceBlock()
    {
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePosition.z = 0f;
        newBlock.transform.position = mousePosition;
    }
}
