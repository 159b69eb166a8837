// Stand-in for UnityScript's runtime (UnityScript.Lang): only Array, with length, Push and Pop.
namespace UnityScript.Lang {
	public class Array {
		readonly System.Collections.Generic.List<object> items = new System.Collections.Generic.List<object>();

		public int length { get { return items.Count; } }

		public void Push (object value) {
			items.Add(value);
		}

		public object Pop () {
			var last = items[items.Count - 1];
			items.RemoveAt(items.Count - 1);
			return last;
		}
	}
}
