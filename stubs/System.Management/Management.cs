/*
 * Stand-in for the WMI query classes of System.Management (Mono's throw NotImplementedException),
 * with only what Photo's slow-CPU check calls. It answers "Select * from Win32_Processor" with one
 * object per processor listed in /proc/cpuinfo, whose CurrentClockSpeed is that processor's
 * "cpu MHz" rounded to whole MHz; a processor without "cpu MHz" gives no object. Other classes
 * give no objects.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;

namespace System.Management
{
	/// <summary>
	/// A WQL query text.
	/// </summary>
	public class ObjectQuery
	{
		public string QueryString;

		public ObjectQuery(string query)
		{
			QueryString = query;
		}
	}

	/// <summary>
	/// One answered object: its properties by name.
	/// </summary>
	public class ManagementObject
	{
		private Hashtable properties;

		public ManagementObject(Hashtable properties)
		{
			this.properties = properties;
		}

		public object GetPropertyValue(string propertyName)
		{
			return properties[propertyName];
		}
	}

	/// <summary>
	/// The objects a query answered.
	/// </summary>
	public class ManagementObjectCollection : IEnumerable
	{
		private ArrayList objects;

		public ManagementObjectCollection(ArrayList objects)
		{
			this.objects = objects;
		}

		public IEnumerator GetEnumerator()
		{
			return objects.GetEnumerator();
		}
	}

	/// <summary>
	/// Runs a query against what the machine tells in /proc.
	/// </summary>
	public class ManagementObjectSearcher
	{
		private ObjectQuery query;

		public ManagementObjectSearcher(ObjectQuery query)
		{
			this.query = query;
		}

		public ManagementObjectCollection Get()
		{
			ArrayList objects = new ArrayList();
			// The class is the word after "from".
			string[] words = query.QueryString.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			string className = "";
			for (int i = 0; i + 1 < words.Length; i++)
			{
				if (words[i].ToLower() == "from")
					className = words[i + 1];
			}
			if (className.ToLower() == "win32_processor" && File.Exists("/proc/cpuinfo"))
			{
				// Each processor's block has one "cpu MHz" line.
				foreach (string line in File.ReadAllLines("/proc/cpuinfo"))
				{
					int colon = line.IndexOf(':');
					if (colon < 0)
						continue;
					string name = line.Substring(0, colon).Trim();
					if (name == "cpu MHz")
					{
						double mhz = Double.Parse(line.Substring(colon + 1).Trim(), CultureInfo.InvariantCulture);
						Hashtable properties = new Hashtable();
						properties["CurrentClockSpeed"] = (uint)Math.Round(mhz);
						objects.Add(new ManagementObject(properties));
					}
				}
			}
			return new ManagementObjectCollection(objects);
		}
	}
}
