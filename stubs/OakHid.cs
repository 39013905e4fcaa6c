// Stand-in for the Oak sensor on USB: a sensor is a text file at its device path, one Name=value a line.
using System.IO;
using System.Linq;

namespace Oak
{
	public static class OakHid
	{
		public static void Initialize() { }

		public static string Get(string devicePath, string name)
		{
			return File.Exists(devicePath) ? File.ReadLines(devicePath).Where(l => l.StartsWith(name + "=")).Select(l => l.Substring(name.Length + 1)).FirstOrDefault() : null;
		}

		public static bool Set(string devicePath, string name, string value)
		{
			if (!File.Exists(devicePath))
				return false;
			File.WriteAllLines(devicePath, File.ReadAllLines(devicePath).Where(l => !l.StartsWith(name + "=")).Concat(new[] { name + "=" + value }));
			return true;
		}
	}
}
