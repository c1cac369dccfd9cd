/*
 * Tracks elapsed time toward a throwing interval for an assigned GrenadeBehaviour. Awake throws
 * when no grenade is assigned. Update adds frame time to _elapsedTimeBetweenThrowing and compares
 * the total with _timeBetweenThrowing.
 */
using UnityEngine;

public class GrenadeThrowingBehaviour : MonoBehaviour
{
    [SerializeField]
    private float _timeBetweenThrowing;

    [SerializeField]
    private float _maxThrowingRange;

    [SerializeField]
    private Transform _source;

    [SerializeField]
    private Transform _target;

    [SerializeField]
    private GrenadeBehaviour _grenade;

    private float _elapsedTimeBetweenThrowing;

    // Use this for initialization
    void Awake()
    {
        // Prefab check



        if (_grenade == null)
        {

            throw new System.NullReferenceException("_grenade");
        }
    }

    // Update is called once per frame
    void Update()
    {
        _elapsedTimeBetweenThrowing += Time.deltaTime;
        if (_elapsedTimeBetweenThrowing > _timeBetweenThrowing)
        {
        }
    }
}
