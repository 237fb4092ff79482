/*
 * Helpers that change a single component of a Transform's position, local position, local scale or
 * angles, of a Rigidbody's velocity, or of a Material's color alpha. Each one builds a new value
 * from the current one with that component replaced, because these properties hand back struct
 * copies that cannot be edited in place. Only SetLocalPositionX and SetLocalEulerAnglesZ are
 * extension methods; the rest take the target as a plain first argument.
 */
using UnityEngine;

public static class DateSetting
{
	public static void SetPositionX(Transform t, float x)
	{
		t.position = new Vector3(x, t.position.y, t.position.z);
	}

	public static void SetPositionY(Transform t, float y)
	{
		t.position = new Vector3(t.position.x, y, t.position.z);
	}

	public static void SetPositionZ(Transform t, float z)
	{
		t.position = new Vector3(t.position.x, t.position.y, z);
	}

	public static void SetLocalPositionX(this Transform t, float x)
	{
		t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z);
	}

	public static void SetLocalPositionY(Transform t, float y)
	{
		t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z);
	}

	public static void SetLocalPositionZ(Transform t, float z)
	{
		t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, z);
	}

	public static void SetLocalScaleX(Transform t, float x)
	{
		t.localScale = new Vector3(x, t.localScale.y, t.localScale.z);
	}

	public static void SetEulerAnglesZ(Transform t, float z)
	{
		t.eulerAngles = new Vector3(t.eulerAngles.x, t.eulerAngles.y, z);
	}

	public static void SetLocalEulerAnglesZ(this Transform t, float z)
	{
		t.localEulerAngles = new Vector3(t.localEulerAngles.x, t.localEulerAngles.y, z);
	}

	public static void SetVelocityX(Rigidbody r, float x)
	{
		r.velocity = new Vector3(x, r.velocity.y, r.velocity.z);
	}

	public static void SetVelocityY(Rigidbody r, float y)
	{
		r.velocity = new Vector3(r.velocity.x, y, r.velocity.z);
	}

	public static void AddVelocityX(Rigidbody r, float x)
	{
		// Adds rather than sets: a velocity of (3, 1, 0) with x 2 becomes (5, 1, 0).
		r.velocity = new Vector3(r.velocity.x + x, r.velocity.y, r.velocity.z);
	}

	public static void SetColorA(Material m, float a)
	{
		m.color = new Color(m.color.r, m.color.g, m.color.b, a);
	}
}
