// Stand-in for Boo's runtime (Boo.Lang), which the scripts converted from UnityScript call: only RuntimeServices.ToBool.
namespace Boo.Lang.Runtime {
	public static class RuntimeServices {
		// Boo's truth of a value: a bool is itself, null is false.
		public static bool ToBool (object value) {
			return value is bool truth ? truth : value != null;
		}
	}
}
