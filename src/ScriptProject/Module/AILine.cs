using System.Collections.Generic;

namespace ScriptProject.Module
{
	/// <summary>
	/// The line one AI car drives, for one start position of the map.
	/// </summary>
	public class AILine
	{
		public List<MapPoint> Waypoint { get; protected set; }

		public AILine()
		{
			Waypoint = new List<MapPoint>();
		}
	}
}
