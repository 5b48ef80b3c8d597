// Stands in for Unity's Android bridge (AndroidJNI, AndroidJavaObject/Class): it answers as if the Java side were absent (zero, false, null), never throwing.
#pragma warning disable CS8981
using System;

namespace UnityEngine
{
	public struct jvalue
	{
		public int i;
		public IntPtr l;
	}

	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { return 0; }
		public static IntPtr FindClass(string name) { return IntPtr.Zero; }
		public static IntPtr GetMethodID(IntPtr clazz, string name, string sig) { return IntPtr.Zero; }
		public static IntPtr GetStaticFieldID(IntPtr clazz, string name, string sig) { return IntPtr.Zero; }
		public static IntPtr GetStaticObjectField(IntPtr clazz, IntPtr fieldID) { return IntPtr.Zero; }
		public static void CallVoidMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { }
		public static bool CallBooleanMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return false; }
		public static int CallIntMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return 0; }
		public static string CallStringMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return null; }
	}

	public static class AndroidJNIHelper
	{
		/// <summary>
		/// Gives one default jvalue per argument, whatever the arguments hold; Unity fills each
		/// jvalue from its argument's value.
		/// </summary>
		public static jvalue[] CreateJNIArgArray(object[] args) { return new jvalue[args == null ? 0 : args.Length]; }
	}

	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }

		public void Call(string methodName, params object[] args) { }
		public ReturnType Call<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }
		public void CallStatic(string methodName, params object[] args) { }
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }
		public FieldType GetStatic<FieldType>(string fieldName) { return default(FieldType); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
