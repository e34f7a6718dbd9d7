using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using MercuryEngine;
using Xunit;
using Assert = Xunit.Assert;

public class RunnerFixture
{
    public static string Trace = "";

    [SetUp] public void Before() => Trace += "S";
    [TearDown] public void After() => Trace += "T";

    [Test] public void Passes() => Trace += "p";
    [Test(Name = "Renamed failure")] public void FailsAnAssert() => MercuryEngine.Assert.AreEqual("left", "right");
    [Test] public void Throws() => throw new InvalidOperationException("broken\tstate");
}

public class TestRunnerTests
{
    // The engine's load context holds the engine and the script assemblies only; the test host's
    // holds many more, so the runner gets a context of its own here.
    private class ScriptContext : AssemblyLoadContext
    {
        protected override Assembly Load(AssemblyName name) =>
            name.Name == "MercuryEngine" ? LoadFromAssemblyPath(typeof(TestRunner).Assembly.Location) : null;
    }

    [Fact]
    public void RunsEachTestBetweenSetUpAndTearDownAndReportsFailures()
    {
        var context = new ScriptContext();
        Type fixture = context.LoadFromAssemblyPath(typeof(RunnerFixture).Assembly.Location).GetType(nameof(RunnerFixture));
        Type runner = context.LoadFromAssemblyName(new AssemblyName("MercuryEngine")).GetType(typeof(TestRunner).FullName);
        string output = (string)runner.GetMethod("RunAll").Invoke(null, null);
        string trace = (string)fixture.GetField("Trace").GetValue(null);
        string[][] rows = output.Split('\n', StringSplitOptions.RemoveEmptyEntries)
            .Select(r => r.Split('\t')).Where(r => r[1] == typeof(RunnerFixture).FullName).ToArray();

        Assert.Equal(3, rows.Length);
        Assert.Equal(new[] { "1", "" }, rows.Single(r => r[2] == "Passes").Where((_, i) => i == 0 || i == 4));
        string[] failed = rows.Single(r => r[2] == "Renamed failure");
        Assert.Equal("0", failed[0]);
        Assert.Equal("Expected <left>, was <right>.", failed[4]);
        string[] thrown = rows.Single(r => r[2] == "Throws");
        Assert.Equal("0", thrown[0]);
        Assert.Equal("broken state", thrown[4]);
        Assert.Equal(3, trace.Count(c => c == 'S'));
        Assert.Equal(3, trace.Count(c => c == 'T'));
        Assert.Contains("SpT", trace);
    }
}
