// Stand-in for TJSDK's TJSingleton<T>: one T, made on first use.
public class TJSingleton<T> where T : class, new()
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new T();
			}
			return instance;
		}
	}

	// For tests: the next Instance is a fresh T.
	public static void Reset()
	{
		instance = null;
	}
}
