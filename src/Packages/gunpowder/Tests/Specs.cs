/*
 * Runs a self-test of the gunpowder framework. It checks result reporting, each matcher, the input
 * and scene helpers, scene resetting, and the beforeEach and afterEach hooks. run registers one
 * top-level describe whose beforeEach loads the "test" scene, then hands each group to a Define
 * method that registers its own nested specs. The specs need that scene to contain objects named
 * box, ball, player, cylinder and plane, with scripts that react to input and mouse events.
 * Several groups depend on specs running in declaration order, because they read shared counters
 * or results produced by earlier specs.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using CompilerGenerated;

public class Specs : Gunpowder {

	public override void run () {

		describe("gunpowder", new SpecBlock(delegate () {

			beforeEach(new SpecBlock(delegate () {
				// Reloading the scene before every spec is what lets position and visibility
				// changes in one spec stay out of the next one.
				loadScene("test");
			}));

			describe("test results", new SpecBlock(DefineTestResultsSpecs));
			describe("matchers", new SpecBlock(DefineMatcherSpecs));
			describe("helpers", new SpecBlock(DefineHelperSpecs));
			describe("resetting the scene", new SpecBlock(DefineResetSceneSpecs));
			describe("beforeEach", new SpecBlock(DefineBeforeEachSpecs));
			describe("afterEach", new SpecBlock(DefineAfterEachSpecs));
		}));
	}

	internal void DefineTestResultsSpecs () {

		describe("passing specs", new SpecBlock(delegate () {
			it("passes", new SpecBlock(delegate() {
				expect(1).toEqual(1);
				// Checks that the passing expectation above recorded no failure message.
				expect(failedExpectations.length).toEqual(0);
			}));

			it("shows the right output", new SpecBlock(delegate() {
				// The summary line must report zero failures, so this spec relies on no earlier
				// spec having left an unreversed failure in the counts.
				var match = Regex.Match(specResults(), "PASS: (.+) specs, 0 failures, (.+) pending, (.+) secs.");
				expect(match.Success).toBeTruthy();
			}));
		}));

		describe("failing specs", new SpecBlock(delegate () {

			it("fails", new SpecBlock(delegate() {
				expect(5).toEqual(1);
				// Pop removes the message this spec just produced and checks it. The message is
				// the chain of describe, context and it names joined by " > ", followed by the
				// matcher text.
				expect(failedExpectations.Pop()).toEqual("gunpowder > test results > failing specs > fails > expected 5 to equal 1");
			}));

			context("another failure", new SpecBlock(delegate () {
				it("fails again", new SpecBlock(delegate() {
					expect(true).toBeFalsy();
					// The bool is printed as "True" because that is how C# formats true, so the
					// expected text must match that casing.
					expect(failedExpectations.Pop()).toEqual("gunpowder > test results > failing specs > another failure > fails again > expected True to be falsy");
				}));
			}));

			it("shows the right output", new SpecBlock(delegate() {
				// The 2 failures are the two deliberate ones from the specs above. Their messages
				// were popped, but they still count toward the failure total.
				var match = Regex.Match(specResults(), "FAIL: (.+) specs, 2 failures, (.+) pending, (.+) secs.");
				expect(match.Success).toBeTruthy();

				// subtracting the failures from these specs so we dont have them reported as failures
				failCount -= 2;
			}));

		}));

		describe("pending specs", new SpecBlock(delegate () {

			// An it with no block is counted as pending.
			it("will test something");

			// The xit spec is also counted as pending, so its expectation of 1 equal to 5 never
			// produces a failure.
			xit("is failing", new ExpectationBlock(delegate() {
				return expect(1).toEqual(5);
			}));

			it("shows the right output", new SpecBlock(delegate() {
				// "0 failures" holds only because the failing group already took back its two
				// failures. The two pending specs are the two just above.
				var match = Regex.Match(specResults(), "PASS: (.+) specs, 0 failures, 2 pending, (.+) secs.");
				expect(match.Success).toBeTruthy();

				// subtracting the pendings from these specs so we dont have them reported as failures
				pendingCount -= 2;
			}));
		}));
	}

	internal void DefineMatcherSpecs () {

		describe("toBeTruthy", new SpecBlock(delegate () {
			it("is true", new SpecBlock(delegate () {
				// match evaluates a matcher, and toPass or toFail assert on the outcome. Each
				// matcher is therefore checked both ways, plain and negated with not().
				expect (match(true).toBeTruthy()).toPass();
				expect (match(false).toBeTruthy()).toFail();
			}));

			it("is not true", new SpecBlock(delegate () {
				expect (match(false).not().toBeTruthy()).toPass();
				expect (match(true).not().toBeTruthy()).toFail();
			}));
		}));

		describe("toBeFalsy", new SpecBlock(delegate () {
			it("is false", new SpecBlock(delegate () {
				expect (match(false).toBeFalsy()).toPass();
				expect (match(true).toBeFalsy()).toFail();
			}));

			it("is not false", new SpecBlock(delegate () {
				expect (match(true).not().toBeFalsy()).toPass();
				expect (match(false).not().toBeFalsy()).toFail();
			}));

		}));

		describe("toExist", new SpecBlock(delegate () {
			it("is null", new SpecBlock(delegate () {
				expect (match(null).not().toExist()).toPass();
				expect (match(null).toExist()).toFail();
			}));

			it("exists in scene", new SpecBlock(delegate () {
				expect (match(find("box")).toExist()).toPass();
				expect (match(find("box")).not().toExist()).toFail();
			}));
		}));

		describe("toEqual", new SpecBlock(delegate () {
			it("equals", new SpecBlock(delegate () {
				expect (match(1).toEqual(1)).toPass();
				expect (match(1).toEqual(3)).toFail();
			}));

			it("does not equal", new SpecBlock(delegate () {
				expect (match(3).not().toEqual(1)).toPass();
				expect (match(1).not().toEqual(1)).toFail();
			}));
		}));

		describe("toHavePosition", new SpecBlock(delegate () {
			it("has the correct position", new SpecBlock(delegate () {
				// The position is set here, not taken from the scene, so the expected coordinates
				// are known. The beforeEach reload puts the box back afterwards.
				find("box").gameObject().transform.position = new Vector3 (1, 2, 3);
				expect (match(find("box")).toHavePosition(1, 2, 3)).toPass();
				expect (match(find("box")).toHavePosition(3, 2, 1)).toFail();
			}));

			it("does not have the correct position", new SpecBlock(delegate () {
				find("box").gameObject().transform.position = new Vector3 (1, 2, 3);
				expect (match(find("box")).not().toHavePosition(3, 2, 1)).toPass();
				expect (match(find("box")).not().toHavePosition(1, 2, 3)).toFail();
			}));
		}));
		describe("toBeVisible", new SpecBlock(delegate () {
			it("is visible", new SpecBlock(delegate () {
				// Visibility is driven by toggling the renderer's enabled flag. Both states are
				// checked within one spec.
				find("ball").gameObject().renderer.enabled = true;
				expect (match(find("ball")).toBeVisible()).toPass();
				find("ball").gameObject().renderer.enabled = false;
				expect (match(find("ball")).toBeVisible()).toFail();
			}));

			it("is not visible", new SpecBlock(delegate () {
				find("ball").gameObject().renderer.enabled = false;
				expect (match(find("ball")).not().toBeVisible()).toPass();
				find("ball").gameObject().renderer.enabled = true;
				expect (match(find("ball")).not().toBeVisible()).toFail();
			}));
		}));

		describe("toBeHidden", new SpecBlock(delegate () {
			it("is hidden", new SpecBlock(delegate () {
				find("box").gameObject().renderer.enabled = false;
				expect (match(find("box")).toBeHidden()).toPass();
				find("box").gameObject().renderer.enabled = true;
				expect (match(find("box")).toBeHidden()).toFail();
			}));

			it("is not hidden", new SpecBlock(delegate () {
				find("box").gameObject().renderer.enabled = true;
				expect (match(find("box")).not().toBeHidden()).toPass();
				find("box").gameObject().renderer.enabled = false;
				expect (match(find("box")).not().toBeHidden()).toFail();
			}));
		}));

		describe("toHaveColor", new SpecBlock(delegate () {
			it("has the correct color", new SpecBlock(delegate () {
				var obj = find("box");
				// The color is set on the material, and toHaveColor is then compared against it.
				obj.gameObject().renderer.material.color = Color.red;
				expect (match(obj).toHaveColor(Color.red)).toPass();
			}));

			it("does not have the correct color", new SpecBlock(delegate () {
				var obj = find("box");
				obj.gameObject().renderer.material.color = Color.red;
				expect (match(obj).toHaveColor(Color.blue)).toFail();
			}));
		}));
	}

	internal void DefineHelperSpecs () {
		describe("find", new SpecBlock(delegate () {
			it("can find the game object", new SpecBlock(delegate () {
				// find must resolve to the same object that GameObject.Find returns for that name,
				// and to a different one for another name.
				expect (match(find ("box")).toEqual (GameObject.Find ("box"))).toPass();
				expect (match(find ("box")).toEqual (GameObject.Find ("ball"))).toFail();
			}));
		}));

		describe("move", new SpecBlock(delegate () {
			it("moves forward", new SpecBlock(delegate () {
				move ("forward", 100, new ExpectationBlock(delegate () {
					// Forward and backward expect x of 2.1 and 1.1, half a unit either side of the
					// 1.6 that right and left keep. Right and left expect z of -12.5 and -13.5,
					// either side of the -13 that forward and backward keep.
					return expect (find("player")).toHavePosition (2.1f, 0.5f, -13f, 0.5f);
				}));
			}));

			it("moves backwards", new SpecBlock(delegate () {
				move ("backward", 100, new ExpectationBlock(delegate () {
					return expect (find("player")).toHavePosition (1.1f, 0.5f, -13f, 0.5f);
				}));
			}));

			it("moves right", new SpecBlock(delegate () {
				move ("right", 100, new ExpectationBlock(delegate () {
					return expect (find("player")).toHavePosition (1.6f, 0.5f, -12.5f, 0.5f);
				}));
			}));

			it("moves left", new SpecBlock(delegate () {
				move ("left", 100, new ExpectationBlock(delegate () {
					return expect (find("player")).toHavePosition (1.6f, 0.5f, -13.5f, 0.5f);
				}));
			}));

			it("can run multiple movements in a single spec", new SpecBlock(delegate () {
				move ("backward", 100, new ExpectationBlock(delegate () {
					// Each move's expectation is relative to where the previous move left the
					// player. Backward brings z to -13 at x 1.1, and left then shifts z by a
					// further unit to -14.
					return expect (find("player")).toHavePosition (1.1f, 0.5f, -13f, 0.8f);
				}));
				move ("left", 100, new ExpectationBlock(delegate () {
					return expect (find("player")).toHavePosition (1.1f, 0.5f, -14f, 0.8f);
				}));
			}));
		}));

		describe("pressButton", new SpecBlock(delegate () {
			it("presses the \"control\" button", new SpecBlock(delegate () {
				expect (find("ball")).toBeVisible();
				// Passes only if a scene script hides the ball in response to the Fire1 button
				// within the 500 given to the helper.
				pressButton ("Fire1", 500, new ExpectationBlock(delegate () {
					return expect (find("ball")).toBeHidden();
				}));
			}));
		}));

		describe("pressKey", new SpecBlock(delegate () {
			it("presses the \"control\" key", new SpecBlock(delegate () {
				expect (find("box")).toBeVisible();
				// Same pattern as pressButton, but relies on the scene hiding the box when the "h"
				// key is pressed.
				pressKey ("h", 500, new ExpectationBlock(delegate () {
					return expect (find("box")).toBeHidden();
				}));
			}));
		}));

		describe("moveTo", new SpecBlock(delegate () {
			it("moves the object to the correct location", new SpecBlock(delegate () {
				// Each axis is checked separately against the exact values passed to moveTo.
				find("ball").moveTo(0, 3, 2);
				expect(find("ball").gameObject().transform.position.x).toEqual(0);
				expect(find("ball").gameObject().transform.position.y).toEqual(3);
				expect(find("ball").gameObject().transform.position.z).toEqual(2);
			}));
		}));

		describe("waits", new SpecBlock(delegate () {
			it("waits the specified time then runs the callback", new SpecBlock(delegate () {
				find("cylinder").gameObject().AddComponent(typeof(Rigidbody)); // make it fall through the floor
				// The plane is confirmed visible first, so the callback's hidden check shows a
				// change that happened during the wait.
				expect(find("plane")).toBeVisible();

				waits(300, new ExpectationBlock(delegate () {
					return expect(find("plane")).toBeHidden();
				}));
			}));
		}));

		describe("mouseEnter", new SpecBlock(delegate () {
			it("triggers the OnMouseEnter on the object", new SpecBlock(delegate () {

				var obj = find("ball");
				// Relies on the ball's own OnMouseEnter handler setting its color to green.
				obj.mouseEnter("ball");

				expect(obj).toHaveColor(Color.green);
			}));
		}));

		describe("mouseExit", new SpecBlock(delegate () {
			it("triggers the OnMouseExit on the object", new SpecBlock(delegate () {

				var obj = find("ball");
				// Relies on the ball's OnMouseExit handler setting its color to yellow.
				obj.mouseExit("ball");

				expect(obj).toHaveColor(Color.yellow);
			}));
		}));
	}

	internal void DefineResetSceneSpecs () {
		context("a spec finishes", new SpecBlock(delegate () {
			// These positions are captured while the context block runs, before either spec inside
			// it runs, so they hold the scene's starting positions.
			var origBoxPos = find("box").gameObject().transform.position;
			var origBallPos = find("ball").gameObject().transform.position;

			it("moves the objects", new SpecBlock(delegate () {
				find("box").moveTo(5, 5, 5);
				find("ball").moveTo(3, 3, 3);
			}));

			// Passes only if the scene was reloaded between specs. Without that, box and ball
			// would still sit at the coordinates set by the spec above.
			it("resets the objects", new SpecBlock(delegate () {
				expect(find("box")).toHavePosition(origBoxPos.x, origBoxPos.y, origBoxPos.z);
				expect(find("ball")).toHavePosition(origBallPos.x, origBallPos.y, origBallPos.z);
			}));
		}));
	}

	internal void DefineBeforeEachSpecs () {
		// The counter is a local captured by every hook and spec below, so its value carries over
		// from spec to spec. The expected numbers only hold when hooks run outer first and the
		// specs run in the order written.
		var i = 0;

		beforeEach(new HookBlock(delegate () {
			return i++;
		}));

		it("increments the number", new ExpectationBlock(delegate () {
			return expect(i).toEqual(1);
		}));

		describe("nested beforeEach", new SpecBlock(delegate () {
			beforeEach(new HookBlock(delegate () {
				return i--;
			}));

			// Trace: i is 1 after the first spec, the outer hook raises it to 2, and the nested
			// hook lowers it to 1.
			it("increments and decrements the number", new ExpectationBlock(delegate () {
				return expect(i).toEqual(1);
			}));
		}));

		it("increments the number again", new ExpectationBlock(delegate () {
			// The nested hook does not apply here, so only the outer increment runs, taking i from
			// 1 to 2.
			return expect(i).toEqual(2);
		}));

		it("increments the number yet again", new ExpectationBlock(delegate () {
			return expect(i).toEqual(3);
		}));
	}

	internal void DefineAfterEachSpecs () {
		// Hooks run after each spec, so each expectation sees the value before that spec's own
		// afterEach.
		var i = 3;

		afterEach(new HookBlock(delegate () {
			return i--;
		}));

		it("does not change the number", new ExpectationBlock(delegate () {
			// i is still 3 here; the outer hook then lowers it to 2.
			return expect(i).toEqual(3);
		}));

		describe("nested afterEach", new SpecBlock(delegate () {
			afterEach(new HookBlock(delegate () {
				return i++;
			}));

			it("decrements the number", new ExpectationBlock(delegate () {
				// i is 2 on entry. Afterwards the nested hook adds one and the outer hook
				// subtracts one, leaving 2 for the next spec whichever order they run in.
				return expect(i).toEqual(2);
			}));

			it("increments and decrements the number", new ExpectationBlock(delegate () {
				return expect(i).toEqual(2);
			}));
		}));

		it("decrements the number again", new ExpectationBlock(delegate () {
			// Only the outer hook runs after this spec, taking i from 2 to 1 for the last one.
			return expect(i).toEqual(2);
		}));

		it("decrements the number yet again", new ExpectationBlock(delegate () {
			return expect(i).toEqual(1);
		}));
	}
}
