// Stand-in for the UnityScript runtime's Array: a list that hands on to ArrayList.
namespace UnityScript.Lang
{
    public class Array : System.Collections.ArrayList
    {
        public Array() { }

        public Array(System.Collections.ICollection items) : base(items) { }

        public int length => Count;

        public static explicit operator Array(System.Array items) => new Array(items);
    }
}
