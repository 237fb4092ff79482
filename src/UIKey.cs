/*
 * Hides this object at start until the UITeach preference key exists.
 */
using UnityEngine;

public class UIKey : MonoBehaviour 
{
    void Start () 
    {
        if (! PlayerPrefs.HasKey("UITeach"))
        {
            gameObject.SetActive(false);
        }
    }
}
