
/*
 * Pairs a car's talent settings from CarTalentConfig with the player's stored properties for that
 * car, both looked up by car id once at construction and fixed afterwards.
 */
namespace ScriptProject.Talent
{
	/// <summary>
	/// 某辆赛车的天赋属性设定
	/// </summary>
	public class CarTalent
	{
		public CarTalent(int _carid)
		{
			TalentCfg = AppMain.Get<ConfigManager>().Get<Config.CarTalentConfig>()[_carid];
			carPropertie = ScriptProject.Player.PlayerData.CarsData[_carid];
		}

		/// <summary>
		/// 天赋配置
		/// </summary>
		public ScriptProject.Config.CarTalentConfig.ConfigData TalentCfg
		{
			get;
			private set;
		}
		/// <summary>
		/// 赛车属性
		/// </summary>
		public ScriptProject.Player.CarPropertie carPropertie
		{
			get;
			private set;
		}
	}
}
