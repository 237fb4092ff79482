/*
 * Destroys its own GameObject when GameEventManager.CloseAll fires, listening only while enabled.
 */
using UnityEngine;

public class Destory : MonoBehaviour
{
    void OnEnable()
    {
        GameEventManager.CloseAll += ClearAll;
    }
    void OnDisable()
    {
        GameEventManager.CloseAll -= ClearAll;
    }
    void ClearAll()
    {
        Destroy(this.gameObject);
    }
}
