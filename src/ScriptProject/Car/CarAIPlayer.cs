/*
 * Builds and runs a computer-driven racer on top of the shared racer base. The constructor picks
 * this racer's AI config row through the map's AI list and passes that row's car id to Init.
 * CreatPlayer loads the car prefab, adds an AI driving component and a collision component, and
 * ends with Rest. Rest rebuilds the scripted event runner whenever the config row lists events,
 * and Update ticks that runner before the base update.
 */
using UnityEngine;
using ScriptProject;
using ScriptProject.Config;
using ScriptProject.AI;

namespace ScriptProject.Car
{
    /// <summary>
    /// ai玩家
    /// </summary>
    public class CarAIPlayer : CarPlayer
    {
        public CarAIPlayer(int _playerid, int _pos, ScriptProject.Module.GameMapBaseModule _map)
        {
            mKeystring = "AI";
            // The map config's ailist is indexed by _playerid, so the player id must be a valid
            // index; the indexer returns null for an unknown id, and the next line would then fail
            // on AIcfg.carid.
            AIcfg = AppMain.Get<ConfigManager>().Get<AiCarConfig>()[_map.Map.Mapcfg.ailist[_playerid]];
            Init(_playerid, AIcfg.carid, _pos, _map);
        }

        public AiCarConfig.ConfigData AIcfg { get; protected set; }

        public AIRuningCar AIRuning { get; protected set; }

        public override void CreatPlayer()
        {
            if (!LoadPrefab())
            {
                return;
            }

            AiDriverCtl driverctl = MeshObject.gameObject.AddComponent<AiDriverCtl>();
            // The AI follows the waypoint line picked by its start slot, together with the map's
            // shared waypoint list.
            driverctl.InitAI(Playerid, AIcfg.maxsp, AIcfg.addsp, Mapdata.Map.AIline[PlayerPos].Waypoint, Mapdata.Map.Waypoint);
            _carctl = driverctl;
            _carctl.MaxCircleNum = Mapdata.Map.Mapcfg.maxcircle;
            driverctl.Rig.mass = AIcfg.mass;

            AICarCollision aiCollision = PhysicsBody.gameObject.AddComponent<AICarCollision>();
            aiCollision.mCarctl = driverctl;

            SetCarLayer(gameObject.transform);
            MeshObject.Find("body").GetComponent<Renderer>().receiveShadows = true;

            // Rest needs _carctl, because the base Rest calls ChoseValue and _carctl.Rest; it must
            // therefore run after the controller is assigned above.
            Rest();
        }

        public override void Rest()
        {
            base.Rest();
            Buffctr.mMainPlayer = false;

            //初始化ai事件
            if (AIRuning != null)
            {
                // The previous runner is disposed before a new one is built, so a restart does not
                // leave two runners tied to this car.
                AIRuning.Dispose();
            }
            // A runner is only created when the config row lists at least one event id.
            if (AIcfg.events.Length > 0)
            {
                AIRuning = new AIRuningCar(AIcfg.events, this, Mapdata.Self);
            }
        }

        protected override void GameOver()
        {
            base.GameOver();
        }


        public override void Dispose()
        {
            //销毁AI驾驶副本
            if (AIRuning != null)
            {
                AIRuning.Dispose();
            }

            AIcfg = null;
            base.Dispose();
        }

        public override void Update()
        {
            // Once the runner reports IsDone it is no longer ticked, but the base update still
            // runs every frame.
            if (AIRuning != null && !AIRuning.IsDone)
            {
                AIRuning.Update();
            }

            base.Update();
        }
    }
}
