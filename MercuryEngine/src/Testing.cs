using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Runtime.Loader;
using System.Text;

namespace MercuryEngine
{
	/// <summary>
	/// Marks a parameterless method as a test. A Name replaces the method name in the output.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class TestAttribute : Attribute
	{
		public string Name { get; set; }
	}

	/// <summary>
	/// Marks a method as the per-fixture setup, run before each [Test] method.
	/// One optional [SetUp] per class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class SetUpAttribute : Attribute { }

	/// <summary>
	/// Marks a method as the per-fixture teardown, run after each [Test] method.
	/// One optional [TearDown] per class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class TearDownAttribute : Attribute { }

	/// <summary>
	/// Thrown when an <see cref="Assert"/> check fails. The TestRunner catches it
	/// and reports the message.
	/// </summary>
	public class AssertionException : Exception
	{
		/// <summary>
		/// The message becomes the result message in the runner's output row.
		/// </summary>
		public AssertionException(string message) : base(message) { }
	}

	/// <summary>
	/// Assertion helpers for [Test] methods. Every Assert* throws
	/// <see cref="AssertionException"/> on failure — the TestRunner turns that into
	/// a failed result with the message.
	/// </summary>
	public static class Assert
	{
		public static void IsTrue(bool condition, string message = null)
		{
			if (!condition) throw new AssertionException(message ?? "Expected true, was false.");
		}

		public static void IsFalse(bool condition, string message = null)
		{
			if (condition) throw new AssertionException(message ?? "Expected false, was true.");
		}

		/// <summary>
		/// Uses object.Equals, so two nulls are equal and a boxed int never equals a boxed long of
		/// the same value.
		/// </summary>
		public static void AreEqual(object expected, object actual, string message = null)
		{
			if (!Equals(expected, actual))
				throw new AssertionException(message ?? $"Expected <{expected ?? "null"}>, was <{actual ?? "null"}>.");
		}

		public static void AreNotEqual(object expected, object actual, string message = null)
		{
			if (Equals(expected, actual))
				throw new AssertionException(message ?? $"Expected not <{expected ?? "null"}>, but they were equal.");
		}

		/// <summary>
		/// Absolute tolerance, default 0.0001; 1.0 against 1.00005 passes. A NaN difference fails.
		/// </summary>
		public static void AreEqual(float expected, float actual, float tolerance = 1e-4f, string message = null)
		{
			if (!(Math.Abs(expected - actual) <= tolerance))
				throw new AssertionException(message ?? $"Expected {expected} ± {tolerance}, was {actual}.");
		}

		public static void IsNull(object value, string message = null)
		{
			if (value != null) throw new AssertionException(message ?? "Expected null.");
		}

		public static void IsNotNull(object value, string message = null)
		{
			if (value == null) throw new AssertionException(message ?? "Expected non-null.");
		}

		public static void Fail(string message = null)
		{
			throw new AssertionException(message ?? "Assert.Fail");
		}
	}

	/// <summary>
	/// In-engine unit-test runner. Discovers every parameterless [Test]-marked method
	/// in the loaded assemblies and runs them all, wrapped in SetUp / TearDown for
	/// their class when those exist.
	/// </summary>
	/// <remarks>
	/// Returns a tab-delimited string, one row per test:
	///
	///   <c>passed &lt;TAB&gt; class &lt;TAB&gt; name &lt;TAB&gt; milliseconds &lt;TAB&gt; message-or-empty NL</c>
	///
	/// <c>passed</c> is "1" / "0"; <c>milliseconds</c> is the wall time for that
	/// test (SetUp + test + TearDown). Tabs/newlines inside <c>message</c> are
	/// replaced with spaces so the row format stays parseable.
	///
	/// Each test gets a fresh fixture via the parameterless public ctor when an
	/// instance is needed. An exception thrown outside of an Assert is reported
	/// as a failure with its message too.
	/// </remarks>
	public static class TestRunner
	{
		/// <summary>
		/// Runs every discovered test once and returns all rows in the tab-separated format
		/// described above; empty when no tests are found.
		/// </summary>
		public static string RunAll()
		{
			var sb = new StringBuilder();

			// Use the assemblies of this type's load context, or the app domain's if there is none.
			var asmContext = AssemblyLoadContext.GetLoadContext(typeof(TestRunner).Assembly);
			var assemblies = asmContext != null ? (IEnumerable<Assembly>)asmContext.Assemblies : AppDomain.CurrentDomain.GetAssemblies();

			foreach (var asm in assemblies)
			{
				Type[] types;
				// GetTypes throws when some types cannot load; the whole assembly is then skipped
				// rather than aborting the run.
				try { types = asm.GetTypes(); }
				catch { continue; }   // partially loadable assembly — skip

				foreach (var type in types)
				{
					MethodInfo[] methods;
					try
					{
						methods = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic
							| BindingFlags.Instance | BindingFlags.Static);
					}
					catch { continue; }

					MethodInfo setUp = null, tearDown = null;
					var tests = new List<MethodInfo>();
					foreach (var m in methods)
					{
						// A method with both [Test] and [SetUp] counts only as a test. Tests with
						// parameters are silently ignored.
						if (m.GetCustomAttribute<TestAttribute>() != null && m.GetParameters().Length == 0)
							tests.Add(m);
						else if (setUp == null && m.GetCustomAttribute<SetUpAttribute>() != null)
							setUp = m;
						else if (tearDown == null && m.GetCustomAttribute<TearDownAttribute>() != null)
							tearDown = m;
					}
					// Classes without tests never get a fixture created, even if they declare
					// SetUp or TearDown.
					if (tests.Count == 0) continue;

					// Each test gets its own fixture instance (created only if the test,
					// its SetUp or its TearDown is an instance method).
					foreach (var test in tests)
						RunOne(sb, type, test, setUp, tearDown);
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Appends exactly one row for the test, whatever fails along the way.
		/// </summary>
		private static void RunOne(StringBuilder sb, Type type, MethodInfo test, MethodInfo setUp, MethodInfo tearDown)
		{
			var testAttr = test.GetCustomAttribute<TestAttribute>();
			// A Name on the attribute replaces the method name in the output.
			var name = testAttr.Name ?? test.Name;
			var passed = true;
			var message = "";
			var sw = Stopwatch.StartNew();

			object fixture = null;
			try
			{
				// Instantiate a fixture if the test (or its setup/teardown) is an
				// instance method; otherwise everything can run against a null target.
				var needsInstance = (!test.IsStatic) || (setUp != null && !setUp.IsStatic) || (tearDown != null && !tearDown.IsStatic);
				// Needs a public parameterless constructor; if it throws, the test is reported as
				// failed and TearDown still runs, with a null fixture.
				if (needsInstance)
					fixture = Activator.CreateInstance(type);

				setUp?.Invoke(setUp.IsStatic ? null : fixture, null);
				// Skipped when SetUp throws, since the catch below takes over.
				test.Invoke(test.IsStatic ? null : fixture, null);
			}
			catch (TargetInvocationException tie)
			{
				passed = false;
				// Invoke wraps exceptions from the called method; the inner message is the useful
				// one, including Assert failures.
				message = tie.InnerException != null ? tie.InnerException.Message : tie.Message;
			}
			catch (Exception ex)
			{
				passed = false;
				message = ex.Message;
			}
			finally
			{
				// Runs even when SetUp or the test failed. A TearDown error only replaces the
				// message when nothing failed earlier, so the first cause is kept.
				try { tearDown?.Invoke(tearDown.IsStatic ? null : fixture, null); }
				catch (Exception ex)
				{
					// A failing TearDown after a passing test is itself a failure worth reporting.
					if (passed)
					{
						passed = false;
						message = "TearDown failed: " + (ex.InnerException ?? ex).Message;
					}
				}
				// Timing covers fixture creation, SetUp, test and TearDown.
				sw.Stop();
			}

			sb.Append(passed ? '1' : '0').Append('\t')
			  .Append(type.FullName).Append('\t')
			  .Append(name).Append('\t')
			  .Append(((float)sw.Elapsed.TotalMilliseconds).ToString("0.###", CultureInfo.InvariantCulture)).Append('\t')
			  .Append(Sanitize(message)).Append('\n');
		}

		/// <summary>
		/// Null becomes empty, so a passing row ends with a tab then the newline.
		/// </summary>
		private static string Sanitize(string s)
		{
			if (string.IsNullOrEmpty(s)) return "";
			return s.Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
		}
	}
}
