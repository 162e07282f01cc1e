/*
 * Flies a rocket body. Left Shift and Left Control move a throttle between 0.1 and 1, and the
 * horizontal axis turns the body with torque. FixedUpdate pushes the body along its up direction
 * with a force proportional to the throttle. Update handles input and sets the particle emission
 * rate and the sound volume and pitch from the throttle. currentThrottle is the state that the
 * frame loop and the physics loop share.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class RocketEngineControl : MonoBehaviour
{
    [Header("Thrust Settings")]
    public float maxThrust = 10f;
    public float throttleSpeed = 2f;
    public float rotationSpeed = 100f;
    
    [Header("Effects")]
    public ParticleSystem engineParticles;
    public AudioSource engineSound;
    
    private Rigidbody2D rb;
    private float currentThrottle = 0.5f;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        
        if (engineParticles) 
        {
            var emission = engineParticles.emission;  // Correct way to set emission rate
            // At the starting throttle of 0.5, this gives 50 particles per second, a volume of 0.4
            // and a pitch of 1.05.
            emission.rateOverTime = currentThrottle * 100f;
            engineParticles.Play();
        }
        
        if (engineSound) 
        {
            engineSound.volume = currentThrottle * 0.8f;
            engineSound.pitch = 0.8f + (currentThrottle * 0.5f);
            engineSound.Play();
        }
    }

    void Update()
    {
        HandleInput();
        UpdateEngineEffects();
    }

    void FixedUpdate()
    {
        ApplyPhysics();
    }

    private void HandleInput()
    {
        // Throttle control (Left Shift/Left Ctrl)
        float throttleInput = Input.GetKey(KeyCode.LeftShift) ? 1 : 
                              Input.GetKey(KeyCode.LeftControl) ? -1 : 0;
        // Changes at throttleSpeed per second. At 2, holding Shift for 0.25 seconds adds 0.5, and
        // the clamp holds the result in 0.1..1.
        currentThrottle = Mathf.Clamp(
            currentThrottle + throttleInput * throttleSpeed * Time.deltaTime, 
            0.1f, 1f
        );

        // Rotation control (Left/Right arrows)
        float torqueInput = Input.GetAxis("Horizontal");
        // The sign is negated, so positive (right) input gives negative torque and turns the body
        // clockwise. The torque is sent from Update and scaled by deltaTime.
        rb.AddTorque(-torqueInput * rotationSpeed * Time.deltaTime);
    }

    private void ApplyPhysics()
    {
        // Apply thrust in the rocket's up direction
        Vector2 thrustDirection = transform.up;
        // With maxThrust 10 and throttle 0.5, the body gets a force of 5 on each physics step.
        rb.AddForce(thrustDirection * maxThrust * currentThrottle);
    }

    private void UpdateEngineEffects()
    {
        // The early return also skips the sound update, so the audio follows the throttle only
        // when particles are assigned.
        if (!engineParticles) return;

        // Correct way to set particle emission rate
        var emission = engineParticles.emission;
        emission.rateOverTime = currentThrottle * 100f;

        if (engineSound)
        {
            engineSound.volume = currentThrottle * 0.8f;
            engineSound.pitch = 0.8f + (currentThrottle * 0.5f);
        }
    }
}
