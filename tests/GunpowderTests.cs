using System;
using System.IO;
using CompilerGenerated;
using Xunit;

// One class: the Unity stand-in's state is static, so these must not run at once.
public class GunpowderTests {

	// Runs a Gunpowder subclass through the example's host and gives the lines it logged.
	static string[] run (Type specs) {
		var log = new StringWriter();
		var console = Console.Out;
		Console.SetOut(log);
		// Restored in finally so a throwing run does not leave the console redirected for later
		// tests.
		try {
			Program.Run(specs);
		} finally {
			Console.SetOut(console);
		}
		return log.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
	}

	[Fact]
	public void SpecsPass () {
		// The summary is the last line logged.
		Assert.StartsWith("PASS: 47 specs, 0 failures, 0 pending", run(typeof(Specs))[^1]);
	}

	public class FailingSteps : Gunpowder {
		public override void run () {
			describe("steps", new SpecBlock(delegate () {
				it("fail", new SpecBlock(delegate () {
					move("left", 100, new ExpectationBlock(delegate () {
						return expect(find("player")).not().toHavePosition(1.6f, 0.5f, -13.5f, 0.15f);
					}));
					pressKey("h", 100, new ExpectationBlock(delegate () {
						return expect(find("box")).not().toBeHidden();
					}));
					waits(100, new ExpectationBlock(delegate () {
						return expect(null).toExist();
					}));
				}));
			}));
			it("fails outside any describe", new ExpectationBlock(delegate () {
				return expect(null).toExist();
			}));
		}
	}

	// Each step's block fails, the move's only when the player moved half a unit and the pressKey's only when h hid the box;
	// a spec outside any describe logs its failure without a path.
	[Fact]
	public void FailuresInsideStepsAndOutsideAnyDescribeAreCountedAndLogged () {
		var lines = run(typeof(FailingSteps));
		// A null actual prints as nothing, hence the two spaces before "to exist".
		Assert.Equal(new[] {
			"steps > fail > expected UnityEngine.GameObject not to have position 1.6, 0.5, -13.5",
			"steps > fail > expected UnityEngine.GameObject not to be hidden",
			"steps > fail > expected  to exist",
			"fails outside any describe > expected  to exist",
		}, lines[..4]);
		// One spec failing in three steps adds three failures but counts as one spec.
		Assert.StartsWith("FAIL: 2 specs, 4 failures, 0 pending", lines[4]);
	}
}
