using UnityEngine;

public class WheelControl : MonoBehaviour
{
    private WheelJoint2D wheelJoint;
    public float motorSpeed = -500f; // Скорость вращения колеса
    public float motorMaxTorque = 2000f; // Максимальный момент вращения

    void Start()
    {
        // Получаем компонент WheelJoint2D
        wheelJoint = GetComponent<WheelJoint2D>();

        if (wheelJoint == null)
        {
            Debug.LogError("WheelJoint2D отсутствует на объекте!");
            return;
        }

        // Автоматическое прикрепление к ближайшему объекту
        AttachToClosestBlock();

        // Устанавливаем параметры мотора
        JointMotor2D motor = new JointMotor2D
        {
            motorSpeed = motorSpeed,
            maxMotorTorque = motorMaxTorque
        };

        // Применяем параметры мотора
        wheelJoint.useMotor = true;
        // JointMotor2D is a struct, so the motor is built in full and assigned as a whole. Its
        // fields cannot be edited through the property.
        wheelJoint.motor = motor;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.I))
        {
            // Flips the sign on each press, so -500 becomes 500. The motor struct is then rebuilt
            // and assigned again.
            motorSpeed = -motorSpeed;
            JointMotor2D motor = new JointMotor2D
            {
                motorSpeed = motorSpeed,
                maxMotorTorque = motorMaxTorque
            };
            wheelJoint.useMotor = true;
            wheelJoint.motor = motor;
        }
    }

    void AttachToClosestBlock()
    {
        // Ищем все объекты с Rigidbody2D
        Rigidbody2D[] allRigidbodies = FindObjectsOfType<Rigidbody2D>();
        Rigidbody2D closestRigidbody = null;
        float closestDistance = Mathf.Infinity;

        foreach (var rb in allRigidbodies)
        {
            // When this object has no Rigidbody2D, GetComponent gives null, which matches no body,
            // so nothing is skipped.
            if (rb == GetComponent<Rigidbody2D>()) continue; // Пропускаем себя

            // Рассчитываем расстояние до объекта
            float distance = Vector2.Distance(transform.position, rb.position);
            // The comparison is strict, so on a tie the body found first is kept.
            if (distance < closestDistance)
            {
                closestDistance = distance;
                closestRigidbody = rb;
            }
        }

        // Если ближайший объект найден, прикрепляем к нему
        if (closestRigidbody != null)
        {
            // Only the connected body changes; the joint's anchors stay as configured.
            wheelJoint.connectedBody = closestRigidbody;
            Debug.Log($"Колесо прикреплено к объекту {closestRigidbody.name}");
        }
        else
        {
            Debug.LogWarning("Рядом нет объектов для прикрепления!");
        }
    }
}
