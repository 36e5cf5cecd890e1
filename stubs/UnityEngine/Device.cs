// Stand-in for the parts of the Unity engine that reach the phone: Texture2D (screen capture and PNG
// encoding) and the Android bridge (AndroidJavaClass, AndroidJavaObject). There is no renderer, so a
// captured screen is blank; PNGs are real, written by StbImageWriteSharp. Java calls are logged.
using System.IO;
using System.Linq;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3 }

    public class Texture2D : Object
    {
        readonly int width, height;
        readonly byte[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        /// <summary>No renderer: the pixels stay blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            using (var stream = new MemoryStream())
            {
                new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, stream);
                return stream.ToArray();
            }
        }
    }

    /// <summary>A Java object on the device; every call is logged to Player.log with its arguments.</summary>
    public class AndroidJavaObject
    {
        internal readonly string description;

        public AndroidJavaObject(string className, params object[] args)
        {
            description = className;
            Debug.Log("Android: new " + className + "(" + Join(args) + ")");
        }

        internal AndroidJavaObject(string description, bool quiet) { this.description = description; }

        internal static string Join(object[] args) { return string.Join(", ", args.Select(a => a is AndroidJavaObject o ? o.description : a)); }

        public override string ToString() { return description; }

        public T Call<T>(string methodName, params object[] args)
        {
            Debug.Log("Android: " + description + "." + methodName + "(" + Join(args) + ")");
            return this is T self ? self : default(T);
        }

        public void Call(string methodName, params object[] args) { Call<object>(methodName, args); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }

        /// <summary>A static string field answers its own name; an object field is a new object.</summary>
        public T GetStatic<T>(string fieldName)
        {
            object value = typeof(T) == typeof(string) ? fieldName : (object)new AndroidJavaObject(description + "." + fieldName, true);
            return (T)value;
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Debug.Log("Android: " + description + "." + methodName + "(" + Join(args) + ")");
            return (T)(object)new AndroidJavaObject(methodName + "(" + Join(args) + ")", true);
        }
    }
}
