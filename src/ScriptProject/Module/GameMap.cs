using System.Collections.Generic;
using LitEngine;
using LitEngine.IO;
using ScriptProject.Config;

namespace ScriptProject.Module
{
	/// <summary>
	/// A map row and the points of its waypoint file. The file holds three parts, each a count
	/// then the MapPoints: the looped centre line, the start positions, then the AI lines (a count
	/// of lines, each a count then its points), one AI line per start position.
	/// </summary>
	public class GameMap
	{
		public int MapId { get; protected set; }
		public MapConfig.ConfigData Mapcfg { get; protected set; }

		/// <summary>
		/// One point per start position; CarPlayer.PlayerPos indexes it.
		/// </summary>
		public List<MapPoint> Startpoint { get; protected set; }

		/// <summary>
		/// The looped centre line: ids are list positions and the last point links back to 0.
		/// </summary>
		public List<MapPoint> Waypoint { get; protected set; }

		/// <summary>
		/// Indexed by start position.
		/// </summary>
		public List<AILine> AIline { get; protected set; }

		public GameMap(int _mapid)
		{
			MapId = _mapid;
			Mapcfg = AppMain.Get<ConfigManager>().Get<MapConfig>()[_mapid];
			Startpoint = new List<MapPoint>();
			Waypoint = new List<MapPoint>();
			AIline = new List<AILine>();

			byte[] bytes = LoaderManager.LoadConfigFile(Mapcfg.waypointfile);
			if (bytes == null)
			{
				DLog.LogError("GameMap: no waypoint file " + Mapcfg.waypointfile);
				return;
			}

			AESReader reader = new AESReader(bytes);
			ReadPoints(reader, Waypoint);
			ReadPoints(reader, Startpoint);
			int max = reader.ReadInt32();
			for (int i = 0; i < max; i++)
			{
				AILine line = new AILine();
				ReadPoints(reader, line.Waypoint);
				AIline.Add(line);
			}
			reader.Close();
		}

		protected static void ReadPoints(AESReader _reader, List<MapPoint> _list)
		{
			int max = _reader.ReadInt32();
			for (int i = 0; i < max; i++)
			{
				MapPoint point = new MapPoint();
				point.Read(_reader);
				_list.Add(point);
			}
		}
	}
}
