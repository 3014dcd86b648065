// Stand-in for WMI (System.Management), a Windows service. The machine's devices are a text file
// named by WMI_DEVICES (default devices.txt), one device a line, tab-separated: ClassGuid,
// HardwareID (several separated by commas), Name, Manufacturer. A change to the file stands for
// a device arrival or removal.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class WqlEventQuery
    {
        /// <summary>
        /// This stub ignores the query, whereas System.Management parses it as WQL.
        /// </summary>
        public WqlEventQuery(string queryOrEventClassName)
        {
        }
    }

    public class EventArrivedEventArgs : EventArgs
    {
    }

    public delegate void EventArrivedEventHandler(object sender, EventArrivedEventArgs e);

    public class ManagementEventWatcher : Component
    {
        // WMI keeps a started watcher alive after its caller drops its reference, until Stop.
        private static readonly List<FileSystemWatcher> started = new List<FileSystemWatcher>();
        private FileSystemWatcher fileWatcher;

        /// <summary>
        /// This stub ignores the query and raises EventArrived for any change to the device file,
        /// whereas WMI raises it only for events that match the query.
        /// </summary>
        public ManagementEventWatcher(WqlEventQuery query)
        {
        }

        public event EventArrivedEventHandler EventArrived;

        public void Start()
        {
            var path = Path.GetFullPath(ManagementObjectSearcher.DevicesFile());
            var fileWatcher = new FileSystemWatcher(Path.GetDirectoryName(path), Path.GetFileName(path));
            fileWatcher.Changed += this.Raise;
            fileWatcher.Created += this.Raise;
            fileWatcher.Deleted += this.Raise;
            fileWatcher.Renamed += this.Raise;
            fileWatcher.EnableRaisingEvents = true;
            this.fileWatcher = fileWatcher;
            lock (started)
            {
                started.Add(fileWatcher);
            }
        }

        public void Stop()
        {
            if (this.fileWatcher == null) return;
            lock (started)
            {
                started.Remove(this.fileWatcher);
            }
            this.fileWatcher.Dispose();
            this.fileWatcher = null;
        }

        private void Raise(object sender, FileSystemEventArgs e)
        {
            this.EventArrived?.Invoke(this, new EventArrivedEventArgs());
        }
    }

    public class ManagementObjectSearcher : Component
    {
        private readonly string queryString;

        /// <summary>
        /// This stub ignores the scope. It applies only conditions of the form Name = "value" from
        /// the query, as case-insensitive equality, whereas WMI evaluates the whole WQL query in
        /// the given namespace.
        /// </summary>
        public ManagementObjectSearcher(string scope, string queryString)
        {
            this.queryString = queryString;
        }

        internal static string DevicesFile()
        {
            return Environment.GetEnvironmentVariable("WMI_DEVICES") ?? "devices.txt";
        }

        public ManagementObjectCollection Get()
        {
            var path = DevicesFile();
            var lines = File.Exists(path) ? File.ReadAllLines(path) : new string[0];
            var conditions = Regex.Matches(this.queryString, "(\\w+)\\s*=\\s*\"([^\"]*)\"").Cast<Match>();
            return new ManagementObjectCollection(lines
                .Where(line => line.Trim().Length > 0)
                .Select(line => new ManagementObject(line.Split('\t')))
                .Where(device => conditions.All(c => string.Equals(device[c.Groups[1].Value] as string, c.Groups[2].Value, StringComparison.OrdinalIgnoreCase)))
                .ToList());
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public int Count => this.objects.Count;

        public IEnumerator GetEnumerator()
        {
            return this.objects.GetEnumerator();
        }

        public void Dispose()
        {
            this.objects.Clear();
        }
    }

    public class ManagementObject : Component
    {
        // WMI property names are case-insensitive.
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        internal ManagementObject(string[] fields)
        {
            Array.Resize(ref fields, 4);
            this.properties["ClassGuid"] = fields[0];
            this.properties["HardwareID"] = fields[1]?.Split(',');
            this.properties["Name"] = fields[2];
            this.properties["Manufacturer"] = fields[3];
        }

        public object this[string propertyName] => this.properties[propertyName];
    }
}
