/*
 * Plays its particle effect when enabled and destroys the object 0.5 seconds later.
 */
using UnityEngine;


public class DieSmoke : MonoBehaviour
{
    void OnEnable()
    {
        GetComponent<ParticleSystem>().Play();
        Destroy(this.gameObject, 0.5f);
    }
}
