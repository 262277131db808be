// Stand-in for the Unity engine's Java bridge (AndroidJavaClass, AndroidJavaObject, AndroidJavaProxy).
// There is no Java here: java.util.Locale.getDefault() answers with the machine's culture, and any other
// call is logged and answers the default value.
using System;
using System.Globalization;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;
        internal readonly object state;

        /// <summary>
        /// Unity builds the Java object from these arguments, but here the arguments are ignored
        /// and there is no object behind it.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) : this(className, (object)null) { }

        internal AndroidJavaObject(string className, object state)
        {
            this.className = className;
            this.state = state;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            if (state is CultureInfo culture)
            {
                if (methodName == "getLanguage") return (T)(object)culture.TwoLetterISOLanguageName;
                if (methodName == "getCountry") return (T)(object)Country(culture);
            }
            Debug.Log("AndroidJavaObject " + className + "." + methodName + " called");
            return default(T);
        }

        static string Country(CultureInfo culture)
        {
            try { return culture.IsNeutralCulture || culture.Name.Length == 0 ? "" : new RegionInfo(culture.Name).TwoLetterISORegionName; }
            catch (ArgumentException) { return ""; }
        }

        /// <summary>
        /// Does nothing here, while Unity releases the Java reference.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, (object)null) { }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (className == "java.util.Locale" && methodName == "getDefault")
                return (T)(object)new AndroidJavaObject(className, CultureInfo.CurrentCulture);
            Debug.Log("AndroidJavaClass " + className + "." + methodName + " called");
            return default(T);
        }
    }

    /// <summary>A Java interface implemented in C#.</summary>
    public class AndroidJavaProxy
    {
        public readonly string javaInterfaceName;

        public AndroidJavaProxy(string javaInterface) { javaInterfaceName = javaInterface; }
    }
}
