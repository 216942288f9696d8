/*
 * Empty MonoBehaviour with an empty constructor, holding no state or behaviour.
 */
using UnityEngine;

public class DamageHandler : MonoBehaviour
{ 
    public DamageHandler()
    { }
}
