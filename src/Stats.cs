/*
 * Holds an object's health and reports damage. Health starts at maxHealth, multiplied by the
 * current difficulty when a DynamicDifficultyManager exists. Damage scales the incoming amount by
 * power-up levels, clamps health at zero, then fires the inspector events and the code
 * subscribers. Once health reaches zero, further damage is ignored.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.AI;

public class Stats : MonoBehaviour
{
    public delegate void OnDamage(float amount, Vector3 attackDirection, Vector3 attackPosition);
    private OnDamage _onDamage;


    [System.Serializable]
    public struct Events
    {
        public UnityEvent onDamageTaken, onNoMoreHealth;
    }
    public event OnDamage onDamage
    {
        add { _onDamage += value; }
        remove { _onDamage -= value; }
    }

    [SerializeField][ReadOnly]
    private float health, maxHealth;

    [SerializeField]
    private Events events;


    public bool Alive { get { return 0f != health; } }
    public float Health { get { return health; } }
    public float MaxHealth { get { return maxHealth; } set { maxHealth = value; } }

    public UnityEvent onDamageTaken { get { return events.onDamageTaken; } }
    public UnityEvent onNoMoreHealth { get { return events.onNoMoreHealth; } }



    void Start()
    {
        Set();
    }

    public void Set()
    {
        if(!DynamicDifficultyManager.Instance)
        {
            health = MaxHealth;
            return;
        }

        health = maxHealth * DynamicDifficultyManager.Instance.GetDifficulty();
    }

    public void Damage(float amount, Vector3 attackDirection, Vector3 attackPosition)
    {
        if(health == 0f)
        {
            return;
        }

        //add damage depending on powerup
        amount *= 1f + 0.25f * PowerUp.bullet + 0.5f * PowerUp.bulletRIP;

        health = Mathf.Max(health - amount, 0f);


        if (onDamageTaken != null)
            onDamageTaken.Invoke();

        if (health == 0f && onNoMoreHealth != null)
            onNoMoreHealth.Invoke();

        if (_onDamage != null)
        {
            // Tell everyone that has listened to this event
            _onDamage(amount, attackDirection, attackPosition);
        }
    }

    public void RecalculateDifficulty()
    {
        if (!DynamicDifficultyManager.Instance)
        {
            return;
        }

        // Dividing by the previous difficulty and multiplying by the new one keeps health in
        // proportion; for example, 60 health moving from difficulty 1.5 to 2 becomes 80.
        health /= DynamicDifficultyManager.Instance.GetPreviousDifficulty();
        health *= DynamicDifficultyManager.Instance.GetDifficulty();
    }


}
