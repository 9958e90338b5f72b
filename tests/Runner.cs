using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace DalviTra.Tests
{
    /// <summary>
    /// Runs every public method of the public classes named "...Tests" on this one UI thread, as
    /// Windows Forms needs, and ends with "N passed, N failed". An argument runs only the tests
    /// whose names hold it. The program's data goes to a new temporary folder.
    /// </summary>
    public static class Runner
    {
        [STAThread]
        public static int Main(string[] args)
        {
            string home = Path.Combine(Path.GetTempPath(), "dalvitra-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(home, ".config"));
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);

            int passed = 0, failed = 0;
            var tests = typeof(Runner).Assembly.GetTypes().Where(t => t.IsPublic && t.Name.EndsWith("Tests"))
                .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).OrderBy(m => m.MetadataToken));
            foreach (MethodInfo test in tests)
            {
                string name = test.DeclaringType.Name + "." + test.Name;
                if (args.Length > 0 && !name.Contains(args[0])) { continue; }

                try
                {
                    test.Invoke(Activator.CreateInstance(test.DeclaringType), null);
                    passed++;
                    Console.WriteLine("ok    " + name);
                }
                catch (Exception ex)
                {
                    failed++;
                    Console.WriteLine("FAIL  " + name + Environment.NewLine + (ex.InnerException ?? ex));
                }
                finally { App.Close(); }
            }

            Directory.Delete(home, true);
            Console.WriteLine($"{passed} passed, {failed} failed");
            return failed > 0 ? 1 : 0;
        }
    }
}
