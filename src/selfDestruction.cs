using UnityEngine;

public class selfDestruction : MonoBehaviour
{
    // Количество секунд, по истечении которых объект удалится
    public float destroyDelay = 1f;

    void Start()
    {
        // The delay counts from Start, so the object lives destroyDelay seconds.
        Destroy(gameObject, destroyDelay);
    }
}
