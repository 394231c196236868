/*
 * Exposes the last awakened instance and a flag that simulates iOS in tests.
 */
using UnityEngine;

public class TestIOS : MonoBehaviour
{
	private static TestIOS _instance;
	public static TestIOS instance
	{
		get{ return _instance; }
	}

	void Awake()
	{
		_instance = this;
	}

	//是否模拟IOS平台测试
	public bool isTestIOS = false;
}
