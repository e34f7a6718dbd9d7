/*
 * Runs the engine's attribute-driven TestRunner and parses its tab-separated report, keeping only
 * the rows for RunnerFixture.
 */
using System;
using System.Linq;
using MercuryEngine;
using Xunit;
using Assert = Xunit.Assert;

/// <summary>
/// Fixture with one test of each outcome: a pass, a failed assert, a throw and a NaN comparison.
/// </summary>
public class RunnerFixture
{
    /// <summary>
    /// Static, so the xUnit test can read it after RunAll.
    /// </summary>
    public static string Trace = "";

    [SetUp] public void Before() => Trace += "S";
    [TearDown] public void After() => Trace += "T";

    [Test] public void Passes() => Trace += "p";
    [Test(Name = "Renamed failure")] public void FailsAnAssert() => MercuryEngine.Assert.AreEqual("left", "right");
    /// <summary>
    /// The tab in this message must not split the report's columns.
    /// </summary>
    [Test] public void Throws() => throw new InvalidOperationException("broken\tstate");
    /// <summary>
    /// NaN must not match 1 even within a tolerance of 1.
    /// </summary>
    [Test] public void NaNIsNoMatch() => MercuryEngine.Assert.AreEqual(float.NaN, 1f, 1f);
}

public class TestRunnerTests
{
    [Fact]
    public void RunsEachTestBetweenSetUpAndTearDownAndReportsFailures()
    {
        RunnerFixture.Trace = "";
        string output = TestRunner.RunAll();
        string trace = RunnerFixture.Trace;
        // Column 0 is the pass flag, 1 the fixture's full name, 2 the test name and 4 the message.
        string[][] rows = output.Split('\n', StringSplitOptions.RemoveEmptyEntries)
            .Select(r => r.Split('\t')).Where(r => r[1] == typeof(RunnerFixture).FullName).ToArray();

        Assert.Equal(4, rows.Length);
        Assert.Equal(new[] { "1", "" }, rows.Single(r => r[2] == "Passes").Where((_, i) => i == 0 || i == 4));
        string[] failed = rows.Single(r => r[2] == "Renamed failure");
        Assert.Equal("0", failed[0]);
        Assert.Equal("Expected <left>, was <right>.", failed[4]);
        string[] thrown = rows.Single(r => r[2] == "Throws");
        Assert.Equal("0", thrown[0]);
        // The tab in the message comes back as a space.
        Assert.Equal("broken state", thrown[4]);
        Assert.Equal("0", rows.Single(r => r[2] == "NaNIsNoMatch")[0]);
        // SetUp and TearDown run once per test, including the failing ones.
        Assert.Equal(4, trace.Count(c => c == 'S'));
        Assert.Equal(4, trace.Count(c => c == 'T'));
        Assert.Contains("SpT", trace);
    }
}
