using UnityEngine;

// The host's part, which Unity plays in a game: it builds the "test" scene in code in place of its scene file,
// adds the specs to an object of its own and runs frames until they turn themselves off.
public static class Program {

	public static void Main () {
		Run(typeof(Specs));
	}

	public static void Run (System.Type specs) {
		// Registered before LoadLevel, which builds the scene from it.
		Host.scenes["test"] = delegate () {
			add("player", new Vector3(1.6f, 0.5f, -13), typeof(player));
			add("box", new Vector3(5, 0.5f, 5), typeof(box));
			add("ball", new Vector3(-5, 0.5f, 5), typeof(ball));
			add("plane", new Vector3(0, 0, 0), typeof(plane));
			add("cylinder", new Vector3(0, 1.1f, 0), null);
		};
		Application.LoadLevel("test");
		// Added after loading, so the load keeps it; the loop stops once the runner disables
		// itself.
		var runner = (MonoBehaviour)new GameObject("gunpowder").AddComponent(specs);
		while (runner.enabled) Host.Frame();
	}

	static void add (string name, Vector3 position, System.Type script) {
		var added = new GameObject(name);
		added.transform.position = position;
		// Lets visibility and color expectations find a renderer.
		added.AddComponent(typeof(Renderer));
		if (script != null) added.AddComponent(script);
	}
}
