/*
 * Reads a numeric id from this object's name by dropping its first four characters.
 */
using UnityEngine;

public class RoleBt : MonoBehaviour 
{
	private int id;
	
	void Awake()
	{
		id = int.Parse(name.Remove(0, 4));
	}
}
