/*
 * A plain list of device strings, held as GlobalState.devices and created empty.
 */
using System.Collections.Generic;

namespace BVModels
{
	public class DeviceList
	{
		public List<string> deviceList = new List<string>();
	}
}
