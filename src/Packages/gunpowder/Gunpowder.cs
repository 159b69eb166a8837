/*
 * Runs behaviour specs as a Unity script: Start calls run (), whose describe and it calls build
 * nested suites and a flat list of specs, each tied to its innermost suite. Update takes the specs
 * in order, runs the before hooks and the spec's block, and keeps that spec current until every
 * step it queued has ended, then runs its after hooks. Steps from move, pressButton, pressKey and
 * waits run one after another; each holds an input in Input for its time, then calls its
 * expectation block. Failures under expect are counted and logged with the suite path, and the
 * runner logs a summary and disables itself when no specs remain.
 */
using System.Collections.Generic;
using UnityEngine;
using CompilerGenerated;

namespace CompilerGenerated {
	/// <summary>
	/// The runner wraps each block in an Action, so any value a block returns is discarded.
	/// </summary>
	public delegate void SpecBlock ();
	public delegate object ExpectationBlock ();
	public delegate object HookBlock ();
}

// The spec runner: a subclass defines its specs in run (), and Update runs one spec a frame.
public class Gunpowder : MonoBehaviour {

	/// <summary>
	/// Holds each failure message in the order it happened; failCount counts the same failures, and
	/// pendingCount counts the specs that have no block.
	/// </summary>
	public UnityScript.Lang.Array failedExpectations = new UnityScript.Lang.Array();
	public int failCount;
	public int pendingCount;

	class Suite {
		public Suite parent;
		public string path;
		public List<System.Action> before = new List<System.Action>();
		public List<System.Action> after = new List<System.Action>();
	}

	class Spec {
		public Suite suite;
		public string description;
		public System.Action block;
	}

	class Step {
		public float milliseconds;
		public ExpectationBlock block;
		public string input;
		public float direction;
	}

	Suite suite;
	readonly List<Spec> specs = new List<Spec>();
	readonly List<Step> steps = new List<Step>();
	Spec current;
	/// <summary>
	/// specCount counts every spec taken, pending ones included, so the summary's total equals
	/// specs.Count.
	/// </summary>
	int next;
	int specCount;
	float startTime;
	float stepEnd;

	public virtual void Start () {
		// This keeps the runner alive when a spec calls loadScene.
		DontDestroyOnLoad(gameObject);
		startTime = Time.time;
		run();
	}

	public virtual void run () {
	}

	public void describe (string description, SpecBlock block) {
		var outer = suite;
		// The path joins descriptions with " > ", so describe("a") around describe("b") gives "a >
		// b". The block runs now, so its it calls register under this suite.
		suite = new Suite { parent = outer, path = outer == null ? description : outer.path + " > " + description };
		block();
		suite = outer;
	}

	public void context (string description, SpecBlock block) {
		describe(description, block);
	}

	public void it (string description, SpecBlock block) {
		add(description, () => block());
	}

	public void it (string description, ExpectationBlock block) {
		add(description, () => block());
	}

	public void it (string description) {
		add(description, null);
	}

	// A spec with no block is pending.
	void add (string description, System.Action block) {
		specs.Add(new Spec { suite = suite, description = description, block = block });
	}

	public void xit (string description, System.Delegate block) {
		// The block is never stored, so an xit spec counts as pending.
		it(description);
	}

	public void beforeEach (SpecBlock block) {
		// Hooks go on the suite that is being described, so these must be called inside a describe
		// block.
		suite.before.Add(() => block());
	}

	public void beforeEach (HookBlock block) {
		suite.before.Add(() => block());
	}

	public void afterEach (SpecBlock block) {
		suite.after.Add(() => block());
	}

	public void afterEach (HookBlock block) {
		suite.after.Add(() => block());
	}

	public virtual void Update () {
		if (current == null) {
			// After the last spec, the runner logs the summary and turns itself off, which ends
			// the host's frame loop.
			if (next == specs.Count) {
				Debug.Log(specResults());
				enabled = false;
				return;
			}
			current = specs[next++];
			specCount++;
			if (current.block == null) {
				pendingCount++;
				current = null;
				return;
			}
			// Before hooks run outermost suite first. The block then runs and may queue steps, and
			// the first of these begins at once.
			runBeforeEach(current.suite);
			current.block();
		}
		// While steps remain, the spec stays current and later frames only advance its steps; a
		// spec that queued no steps finishes in this same frame.
		if (!stepsEnded()) return;
		// After hooks run from the innermost suite outward, the reverse of runBeforeEach.
		for (var outer = current.suite; outer != null; outer = outer.parent) outer.after.ForEach(hook => hook());
		current = null;
	}

	void runBeforeEach (Suite inner) {
		if (inner == null) return;
		runBeforeEach(inner.parent);
		inner.before.ForEach(hook => hook());
	}

	// Ends each step whose time has come, in turn: lets its input go, calls its block and starts the next.
	bool stepsEnded () {
		// The input is released before the block runs. For example, with 100 ms steps queued at
		// Time.time 2.0, the first ends on the first frame at or after 2.1, and the next one
		// begins then.
		while (steps.Count > 0 && Time.time >= stepEnd) {
			Input.held = null;
			var step = steps[0];
			steps.RemoveAt(0);
			step.block();
			if (steps.Count > 0) begin(steps[0]);
		}
		return steps.Count == 0;
	}

	void queue (Step step) {
		steps.Add(step);
		if (steps.Count == 1) begin(step);
	}

	void begin (Step step) {
		stepEnd = Time.time + step.milliseconds / 1000;
		Input.held = step.input;
		Input.direction = step.direction;
	}

	public string specResults () {
		return (failCount == 0 ? "PASS" : "FAIL") + ": " + specCount + " specs, " + failCount + " failures, " + pendingCount + " pending, " + (Time.time - startTime) + " secs.";
	}

	public Expectation expect (object actual) {
		return new Expectation(this, actual);
	}

	public Expectation match (object actual) {
		// With no runner, a failing match only returns false: nothing is counted or logged.
		return new Expectation(null, actual);
	}

	void fail (string failure) {
		// This needs a current spec. For example, spec "fail" in describe "steps" gives "steps >
		// fail > expected ...".
		var message = (current.suite == null ? "" : current.suite.path + " > ") + current.description + " > " + failure;
		failedExpectations.Push(message);
		failCount++;
		Debug.Log(message);
	}

	public GunpowderObject find (string name) {
		return new GunpowderObject(GameObject.Find(name));
	}

	public void loadScene (string name) {
		Application.LoadLevel(name);
	}

	public void move (string direction, float milliseconds, ExpectationBlock block) {
		// forward and backward drive Vertical and anything else drives Horizontal; forward and
		// right give +1, so left, backward or an unknown word give -1.
		var vertical = direction == "forward" || direction == "backward";
		var forward = direction == "forward" || direction == "right";
		queue(new Step { milliseconds = milliseconds, block = block, input = vertical ? "Vertical" : "Horizontal", direction = forward ? 1 : -1 });
	}

	public void pressButton (string name, float milliseconds, ExpectationBlock block) {
		// A button or key step holds its name with direction 0, so GetAxis on that name returns 0.
		queue(new Step { milliseconds = milliseconds, block = block, input = name });
	}

	public void pressKey (string name, float milliseconds, ExpectationBlock block) {
		queue(new Step { milliseconds = milliseconds, block = block, input = name });
	}

	public void waits (float milliseconds, ExpectationBlock block) {
		queue(new Step { milliseconds = milliseconds, block = block });
	}

	// Read by the scene's scripts in place of UnityEngine.Input: what the running step holds.
	public static class Input {
		internal static string held;
		internal static float direction;

		public static float GetAxis (string name) {
			// At a deltaTime of 0.02, a held axis gives 5 × 0.02 = 0.1 per frame in its direction,
			// for example -0.1 for left.
			return name == held ? direction * 5 * Time.deltaTime : 0;
		}

		public static bool GetButton (string name) {
			return name == held;
		}

		public static bool GetKey (string name) {
			return name == held;
		}
	}

	public class Expectation {
		readonly Gunpowder runner;
		readonly object actual;
		bool negated;

		public Expectation (Gunpowder runner, object actual) {
			this.runner = runner;
			// A found object is checked as its GameObject, which is null when find found nothing.
			this.actual = actual is GunpowderObject found ? found.gameObject() : actual;
		}

		public Expectation not () {
			// Each call flips the sense, so not().not() cancels out.
			negated = !negated;
			return this;
		}

		public bool toEqual (object expected) {
			// Two numbers compare by value across types, so expect(5).toEqual(5.0f) passes;
			// anything else uses object Equals.
			return check(number(actual) && number(expected) ? System.Convert.ToDouble(actual) == System.Convert.ToDouble(expected) : Equals(actual, expected), "to equal " + expected);
		}

		public bool toBeTruthy () {
			return check(truthy(actual), "to be truthy");
		}

		public bool toBeFalsy () {
			return check(!truthy(actual), "to be falsy");
		}

		public bool toExist () {
			return check(actual != null, "to exist");
		}

		public bool toHavePosition (float x, float y, float z, float tolerance = 0) {
			var position = ((GameObject)actual).transform.position;
			// Each axis is checked on its own. For example, x 1.7 against 1.6 with tolerance 0.15
			// passes, and the default tolerance of 0 needs an exact match.
			var near = System.Math.Abs(position.x - x) <= tolerance && System.Math.Abs(position.y - y) <= tolerance && System.Math.Abs(position.z - z) <= tolerance;
			return check(near, "to have position " + x + ", " + y + ", " + z);
		}

		public bool toBeVisible () {
			return check(((GameObject)actual).renderer.enabled, "to be visible");
		}

		public bool toBeHidden () {
			return check(!((GameObject)actual).renderer.enabled, "to be hidden");
		}

		public bool toHaveColor (Color color) {
			return check(((GameObject)actual).renderer.material.color.Equals(color), "to have color " + color);
		}

		public bool toPass () {
			// actual must be a bool, such as the result of a match expectation; the cast throws
			// otherwise.
			return check((bool)actual, "to pass");
		}

		public bool toFail () {
			return check(!(bool)actual, "to fail");
		}

		// A bool is itself, null is false, anything else true.
		static bool truthy (object value) {
			return value is bool truth ? truth : value != null;
		}

		static bool number (object value) {
			return value is sbyte or byte or short or ushort or int or uint or long or ulong or float or double or decimal;
		}

		// Under expect, a failure is counted and logged with its spec's path.
		bool check (bool passed, string description) {
			// The check passes when passed differs from negated. A null actual prints as nothing,
			// which gives "expected  to exist".
			if (passed != negated) return true;
			if (runner != null) runner.fail("expected " + actual + (negated ? " not " : " ") + description);
			return false;
		}
	}
}

// What find () gives: the object of that name, or null.
public class GunpowderObject {
	readonly GameObject found;

	public GunpowderObject (GameObject found) {
		this.found = found;
	}

	public GameObject gameObject () {
		return found;
	}

	public void moveTo (float x, float y, float z) {
		found.transform.position = new Vector3(x, y, z);
	}

	public void mouseEnter (string name) {
		// mouseEnter and mouseExit look up their target by name instead of using the wrapped
		// object, then send the message to that target's scripts.
		GameObject.Find(name).SendMessage("OnMouseEnter");
	}

	public void mouseExit (string name) {
		GameObject.Find(name).SendMessage("OnMouseExit");
	}
}
