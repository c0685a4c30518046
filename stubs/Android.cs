// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject): there is no device, so
// calls are printed, static fields are kept per class name, and the few calls the scripts rely on act here.
using System.Collections.Generic;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        protected readonly string className;
        readonly object[] args;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            this.args = args;
        }

        public void Call(string methodName, params object[] args)
        {
            Print(methodName, args);
            if (methodName == "runOnUiThread" && args.Length > 0 && args[0] is AndroidJavaRunnable runnable)
            {
                runnable();
            }
            else if (methodName == "show" && className == "android.widget.Toast" && this.args.Length > 1)
            {
                // makeText(context, text, duration): the text is a java.lang.String object.
                Debug.Log("Toast: " + ((this.args[1] as AndroidJavaObject)?.args[0] ?? this.args[1]));
            }
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Print(methodName, args);
            // Every call gives default(T) whatever the method, or for an AndroidJavaObject result
            // a new android.content.Context object holding the arguments. Unity instead returns
            // what the Java method returns.
            return Result<T>("android.content.Context", args);
        }

        protected void Print(string methodName, object[] args)
        {
            Debug.Log("Android call: " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        protected static T Result<T>(string className, object[] args)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className, args) : default(T);
        }

        public override string ToString()
        {
            return className;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        static readonly Dictionary<string, Dictionary<string, object>> statics = new Dictionary<string, Dictionary<string, object>>();

        public AndroidJavaClass(string className) : base(className)
        {
        }

        Dictionary<string, object> Fields
        {
            get
            {
                if (!statics.TryGetValue(className, out var fields))
                {
                    statics[className] = fields = new Dictionary<string, object>();
                }
                return fields;
            }
        }

        public void SetStatic<T>(string fieldName, T value)
        {
            Fields[fieldName] = value;
        }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && !Fields.ContainsKey(fieldName))
            {
                Fields[fieldName] = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
            }
            // A field never set gives default(T) here, whereas Unity's GetStatic reads the Java
            // field and throws if it does not exist.
            return Fields.TryGetValue(fieldName, out object value) && value is T t ? t : default(T);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Print(methodName, args);
            if (className == "org.roid.sharp.ILBridge" && methodName == "exit")
            {
                Application.Quit();
            }
        }

        // Gives an object of this class that keeps the call's arguments (Toast.makeText).
        public T CallStatic<T>(string methodName, params object[] args)
        {
            Print(methodName, args);
            return Result<T>(className, args);
        }
    }
}
