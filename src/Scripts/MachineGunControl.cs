/*
 * Fires bulletPrefab from firePoint at fixed intervals while isFiring is set. Start sets the flag
 * from startFiringOnAwake, pressing Space sets it, and releasing Space clears it. Each shot gives
 * the bullet a velocity along firePoint's right axis and plays the optional flash and sound.
 */
using UnityEngine;

public class MachineGunControl : MonoBehaviour
{
    [Header("Firing Settings")]
    public GameObject bulletPrefab;
    public float fireRate = 0.1f;
    public float bulletSpeed = 20f;
    public bool startFiringOnAwake = true;

    [Header("Effects")]
    public Transform firePoint;
    public ParticleSystem muzzleFlash;
    public AudioSource gunshotSound;

    private float nextFireTime;
    private bool isFiring;

    void Start()
    {
        SetFiring(startFiringOnAwake);
    }

    void Update()
    {
        // Fires at most one shot per frame, so a frame longer than fireRate still fires once. With
        // fireRate 0.1, the peak is about ten shots per second.
        if (isFiring && Time.time >= nextFireTime)
        {
            Shoot();
            // nextFireTime starts at 0, so the first shot fires on the first frame that firing is
            // on.
            nextFireTime = Time.time + fireRate;
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            StartFiring();
        }

        if (Input.GetKeyUp(KeyCode.Space))
        {
            StopFiring();
        }
    }

    public void StartFiring()
    {
        isFiring = true;
    }

    public void StopFiring()
    {
        isFiring = false;
    }

    void Shoot()
    {
        GameObject bullet = Instantiate(bulletPrefab, firePoint.position, firePoint.rotation);

        Rigidbody2D rb = bullet.GetComponent<Rigidbody2D>();
        if (rb != null)
        {
            // In 2D, the transform's right axis is the barrel direction.
            rb.linearVelocity = firePoint.right * bulletSpeed;
        }

        if (muzzleFlash != null)
        {
            muzzleFlash.Play();
        }

        if (gunshotSound != null)
        {
            gunshotSound.Play();
        }
    }

    public void SetFiring(bool shouldFire)
    {
        isFiring = shouldFire;
    }
}
