/*
 * Base types for stored values: SValueType holds a typed value with a fallback default, and
 * ValueBase lets a record write itself into a named table row.
 */
namespace ScriptProject.Player
{
	public abstract class SBaseValueType
	{
		private object baseInvariantValue;

		public object defaultValue;

		protected bool changed = true;

		protected SBaseValueType()
		{
		}

		public virtual object baseValue
		{
			get;
			set;
		}
	}
	public class SValueType<T> : SBaseValueType
	{
		private object _baseValue;

		public SValueType(object _defaultValue)
		{
			// The default must already be a T or the cast throws, and the value itself starts at
			// default(T), not at this default.
			defaultValue = _defaultValue == null ? default(T) : (T)_defaultValue;
			_baseValue = default(T);
		}

		public override object baseValue
		{
			get
			{
				return _baseValue;
			}
			set
			{
				// Setting null stores the default, so for SValueType<int>(5), baseValue = null
				// makes Value 5.
				Value = value == null ? (defaultValue == null ? default(T) : (T)defaultValue) : (T)value;
			}
		}
		public T Value
		{
			get
			{
				return (T)_baseValue;
			}
			set
			{
				_baseValue = value;
			}
		}
	}

	public abstract class ValueBase<T>
	{
		public abstract void SetData(LitEngine.Data.DataRow _row);
		public abstract void Mergerow(T other);
		public abstract void UpdateDate();

		/// <summary>
		/// Adds the row under _key in _table and fills it through the subclass's SetData.
		/// </summary>
		protected void UpdateDateByTable(string _table, string _key)
		{
			var table = LitEngine.Data.DataBase.Data.AddTable(_table);
			var row = table.AddRow(_key);
			SetData(row);
		}
	}
}
