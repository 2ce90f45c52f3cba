// Stand-in for Unity's Android JNI bridge and its platform enums: there is no Java side, so calls do nothing.
namespace UnityEngine
{
	public enum SystemLanguage { English = 10, Unknown = 42 }
	public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, LinuxPlayer = 13 }

	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public void Call(string methodName, params object[] args) { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
		// A Java object field comes back as a blank stand-in object, so calls on it do nothing; anything else as default.
		public T GetStatic<T>(string fieldName)
		{
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(fieldName) : default(T);
		}
	}
}
