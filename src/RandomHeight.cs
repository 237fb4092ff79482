/*
 * On enable, sets its Y position to a random value within RangeHeight.
 */
using UnityEngine;

public class RandomHeight : MonoBehaviour
{
    public Vector2 RangeHeight;
    void OnEnable()
    {
        DateSetting.SetPositionY(transform, Random.Range(RangeHeight.x, RangeHeight.y));
    }
}
