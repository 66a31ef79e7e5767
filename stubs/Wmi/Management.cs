// Stands in for WMI, the System.Management classes that the system information page (073), the
// drives of the browser (033) and the settings manager (100) query; Mono's System.Management throws
// NotImplementedException. Compiled into each of those projects as internal classes, so their own
// types win over System.Management's (warning CS0436). The queried classes are answered from this
// machine: /proc/cpuinfo, /proc/meminfo, /etc/os-release, /sys/block, /sys/bus/pci, /sys/bus/usb,
// /proc/asound and the sizes of the file system a path lies on; a class it can't see answers no objects.
using System;
using System.Collections;
using System.IO;

namespace System.Management
{
	/// <summary>
	/// "SELECT * FROM Win32_Class": the objects of that class.
	/// </summary>
	internal class ManagementObjectSearcher
	{
		string _className;

		public ManagementObjectSearcher(string queryString)
		{
			string[] words = queryString.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			_className = words[words.Length - 1];
		}

		public ManagementObjectCollection Get()
		{
			return new ManagementObjectCollection(Machine.Objects(_className));
		}
	}

	internal class ManagementObjectCollection : IEnumerable
	{
		ArrayList _objects = new ArrayList();

		internal ManagementObjectCollection(ArrayList objects)
		{
			foreach (Hashtable values in objects)
				_objects.Add(new ManagementObject(values));
		}

		public IEnumerator GetEnumerator()
		{
			return _objects.GetEnumerator();
		}
	}

	/// <summary>
	/// One object of a query, or the one a path names ("Win32_LogicalDisk.DeviceID=\"C:\""), read at
	/// Get or at the first use of its properties.
	/// </summary>
	internal class ManagementObject : IDisposable
	{
		string _path;
		PropertyDataCollection _properties;

		public ManagementObject(string path)
		{
			_path = path;
		}

		internal ManagementObject(Hashtable values)
		{
			_properties = new PropertyDataCollection(values);
		}

		public void Get()
		{
			Hashtable values = Machine.Object(_path);
			if (values == null)
				throw new InvalidOperationException("Not found: " + _path);
			_properties = new PropertyDataCollection(values);
		}

		public PropertyDataCollection Properties
		{
			get
			{
				if (_properties == null)
					Get();
				return _properties;
			}
		}

		public object this[string propertyName]
		{
			get
			{
				PropertyData p = Properties[propertyName];
				return p == null ? null : p.Value;
			}
		}

		public void Dispose()
		{
		}
	}

	internal class PropertyDataCollection : IEnumerable
	{
		Hashtable _values;

		internal PropertyDataCollection(Hashtable values)
		{
			_values = values;
		}

		/// <summary>
		/// null for a property the object has not.
		/// </summary>
		public PropertyData this[string propertyName]
		{
			get { return _values.ContainsKey(propertyName) ? new PropertyData(propertyName, _values[propertyName]) : null; }
		}

		public IEnumerator GetEnumerator()
		{
			ArrayList properties = new ArrayList();
			foreach (DictionaryEntry e in _values)
				properties.Add(new PropertyData((string)e.Key, e.Value));
			return properties.GetEnumerator();
		}
	}

	internal class PropertyData
	{
		string _name;
		object _value;

		internal PropertyData(string name, object value)
		{
			_name = name;
			_value = value;
		}

		public string Name
		{
			get { return _name; }
		}

		public object Value
		{
			get { return _value; }
		}
	}

	/// <summary>
	/// The WMI classes asked for, as this machine shows them; each object is a table of its
	/// properties (sizes in bytes, memory in KB, clocks in MHz, as WMI gives them).
	/// </summary>
	internal static class Machine
	{
		public static ArrayList Objects(string className)
		{
			ArrayList objects = new ArrayList();
			switch (className.ToLower())
			{
				case "win32_processor": Processors(objects); break;
				case "win32_operatingsystem": objects.Add(OperatingSystem()); break;
				case "win32_diskdrive": DiskDrives(objects); break;
				case "win32_logicaldisk":
					foreach (DriveInfo d in DriveInfo.GetDrives())
						if (d.IsReady)
							objects.Add(LogicalDisk(d.Name));
					break;
				case "win32_videocontroller": VideoControllers(objects); break;
				case "win32_sounddevice": SoundDevices(objects); break;
				case "win32_usbcontroller": UsbControllers(objects); break;
			}
			return objects;
		}

		/// <summary>
		/// The object a path "Class.Key=\"value\"" names; null if there is none.
		/// </summary>
		public static Hashtable Object(string path)
		{
			int dot = path.IndexOf('.');
			string className = path.Substring(0, dot).ToLower();
			string key = path.Substring(path.IndexOf('=') + 1).Trim('"');
			if (className == "win32_logicaldisk")
				return LogicalDisk(key);
			return null;
		}

		/// <summary>
		/// A drive is a folder here: its sizes are those of the file system the path lies on.
		/// </summary>
		static Hashtable LogicalDisk(string deviceId)
		{
			DriveInfo drive = new DriveInfo(Path.GetFullPath(deviceId));
			Hashtable p = new Hashtable();
			p["DeviceID"] = deviceId;
			p["FreeSpace"] = (ulong)drive.AvailableFreeSpace;
			p["Size"] = (ulong)drive.TotalSize;
			p["FileSystem"] = drive.DriveFormat;
			if (drive.DriveType == DriveType.Network)
				foreach (string line in Lines("/proc/mounts"))
				{
					string[] f = line.Split(' ');
					if (f.Length > 1 && f[1] == drive.Name)
						p["ProviderName"] = f[0];
				}
			return p;
		}

		/// <summary>
		/// One processor a package ("physical id"), named by its model and clocked by cpufreq or
		/// the kernel's "cpu MHz".
		/// </summary>
		static void Processors(ArrayList objects)
		{
			ArrayList cpus = new ArrayList();
			foreach (string line in Lines("/proc/cpuinfo"))
			{
				int colon = line.IndexOf(':');
				if (colon < 0)
					continue;
				string name = line.Substring(0, colon).Trim(), value = line.Substring(colon + 1).Trim();
				if (name == "processor")
					cpus.Add(new Hashtable());
				if (cpus.Count > 0)
					((Hashtable)cpus[cpus.Count - 1])[name] = value;
			}
			Hashtable packages = new Hashtable();
			foreach (Hashtable cpu in cpus)
			{
				string package = (string)cpu["physical id"] ?? "0";
				if (packages.ContainsKey(package))
					continue;
				packages[package] = cpu;
				Hashtable p = new Hashtable();
				p["DeviceID"] = "CPU" + cpu["processor"];
				p["Name"] = cpu["model name"] ?? cpu["Processor"] ?? "CPU implementer " + cpu["CPU implementer"] + " part " + cpu["CPU part"];
				if (cpu.ContainsKey("cpu MHz"))
					p["MaxClockSpeed"] = p["CurrentClockSpeed"] = ((int)double.Parse((string)cpu["cpu MHz"], System.Globalization.CultureInfo.InvariantCulture)).ToString();
				string freq = "/sys/devices/system/cpu/cpu" + cpu["processor"] + "/cpufreq/";
				if (File.Exists(freq + "cpuinfo_max_freq"))
					p["MaxClockSpeed"] = (long.Parse(Text(freq + "cpuinfo_max_freq")) / 1000).ToString();
				if (File.Exists(freq + "scaling_cur_freq"))
					p["CurrentClockSpeed"] = (long.Parse(Text(freq + "scaling_cur_freq")) / 1000).ToString();
				objects.Add(p);
			}
		}

		static Hashtable OperatingSystem()
		{
			Hashtable p = new Hashtable();
			foreach (string line in Lines("/proc/meminfo"))
			{
				string[] f = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (f[0] == "MemTotal:")
					p["TotalVisibleMemorySize"] = f[1];
				else if (f[0] == "MemAvailable:")
					p["FreePhysicalMemory"] = f[1];
			}
			foreach (string line in Lines("/etc/os-release"))
				if (line.StartsWith("PRETTY_NAME="))
					p["Caption"] = line.Substring(12).Trim('"');
			p["Version"] = Text("/proc/sys/kernel/osrelease");
			return p;
		}

		/// <summary>
		/// The block devices that sit on a device (no loop or RAM disks).
		/// </summary>
		static void DiskDrives(ArrayList objects)
		{
			if (!Directory.Exists("/sys/block"))
				return;
			foreach (string dir in Directory.GetDirectories("/sys/block"))
			{
				if (!Directory.Exists(Path.Combine(dir, "device")))
					continue;
				Hashtable p = new Hashtable();
				string vendor = Text(Path.Combine(dir, "device/vendor")), model = Text(Path.Combine(dir, "device/model"));
				p["DeviceID"] = Path.GetFileName(dir);
				p["Model"] = model != null ? (vendor != null && !vendor.StartsWith("0x") ? vendor + " " + model : model) : Path.GetFileName(dir);
				p["Size"] = (ulong.Parse(Text(Path.Combine(dir, "size"))) * 512).ToString();
				objects.Add(p);
			}
		}

		/// <summary>
		/// The PCI display controllers (class 03), by their ids and driver.
		/// </summary>
		static void VideoControllers(ArrayList objects)
		{
			if (!Directory.Exists("/sys/bus/pci/devices"))
				return;
			foreach (string dir in Directory.GetDirectories("/sys/bus/pci/devices"))
			{
				string cls = Text(Path.Combine(dir, "class"));
				if (cls == null || !cls.StartsWith("0x03"))
					continue;
				Hashtable p = new Hashtable();
				p["Description"] = "PCI " + Text(Path.Combine(dir, "vendor")) + ":" + Text(Path.Combine(dir, "device"));
				foreach (string driver in Directory.GetDirectories("/sys/bus/pci/drivers"))
					if (Directory.Exists(Path.Combine(driver, Path.GetFileName(dir))))
					{
						p["InstalledDisplayDrivers"] = Path.GetFileName(driver);
						p["DriverVersion"] = Text("/proc/sys/kernel/osrelease");
					}
				objects.Add(p);
			}
		}

		/// <summary>
		/// The ALSA cards: " 0 [PCH            ]: HDA-Intel - HDA Intel PCH".
		/// </summary>
		static void SoundDevices(ArrayList objects)
		{
			foreach (string line in Lines("/proc/asound/cards"))
			{
				int colon = line.IndexOf("]: ");
				if (colon < 0)
					continue;
				string[] f = line.Substring(colon + 3).Split(new string[] { " - " }, 2, StringSplitOptions.None);
				Hashtable p = new Hashtable();
				p["Manufacturer"] = f[0].Trim();
				p["Description"] = f.Length > 1 ? f[1].Trim() : f[0].Trim();
				p["Status"] = "OK";
				objects.Add(p);
			}
		}

		/// <summary>
		/// The USB host controllers (root hubs usbN); 16 is WMI's protocol number of USB.
		/// </summary>
		static void UsbControllers(ArrayList objects)
		{
			if (!Directory.Exists("/sys/bus/usb/devices"))
				return;
			foreach (string dir in Directory.GetDirectories("/sys/bus/usb/devices", "usb*"))
			{
				Hashtable p = new Hashtable();
				p["Description"] = Text(Path.Combine(dir, "product"));
				p["ProtocolSupported"] = "16";
				objects.Add(p);
			}
		}

		static string[] Lines(string file)
		{
			return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
		}

		static string Text(string file)
		{
			return File.Exists(file) ? File.ReadAllText(file).Trim() : null;
		}
	}
}
