/*
 * On enable, it either deactivates itself (half the time) or moves to a random entry of Pos. It
 * stays where it is when Pos is empty.
 */
using UnityEngine;

public class RandomPos : MonoBehaviour
{
    public Vector3[] Pos;


    void OnEnable()
    {
        if (Random.Range(0, 2) == 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            if (Pos.Length != 0)
            {
                transform.localPosition = Pos[Random.Range(0, Pos.Length)];
            }
        }
    }
}
