/*
 * Loads every device descriptor once, at construction, from the embedded
 * DevTools.DeviceDescriptors.json resource, and answers all later lookups from that in-memory list
 * without rereading the resource.
 */
using Newtonsoft.Json.Linq;
using System.Net.Http;

namespace HTML11.DevTools
{
    //
    // DeviceDescriptors
    //
    // Handle retrieving device descriptors
    //
    internal class DeviceDescriptors
    {
        //
        // Construction
        //
        public DeviceDescriptors()
        {
            deviceDescriptors = Parser.ParseDeviceDescriptors(Utils.LoadResource("DevTools.DeviceDescriptors.json"));
        }

        //
        // Return the specified device descriptor
        //
        public DeviceDescriptor GetDescriptor(string name)
        {
            // List.Find compares names exactly and case-sensitively, and returns the first match
            // or null when no name matches, so with duplicate names the later entries are never
            // returned.
            return deviceDescriptors.Find(i => i.name == name);
        }

        //
        // Return list of device names
        //
        public System.Collections.Generic.List<string> GetNames()
        {
            // Names come back in the resource's order, duplicates included.
            var result = new System.Collections.Generic.List<string>();
            foreach (DeviceDescriptor dd in deviceDescriptors)
            {
                result.Add(dd.name);
            }
            return result;
        }

        // Locals
        System.Collections.Generic.List<DeviceDescriptor> deviceDescriptors;
    }
}
