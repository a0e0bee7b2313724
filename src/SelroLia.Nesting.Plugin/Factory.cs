using System;
using SelroLia;

namespace SelroLia.Nesting.Plugin
{
	/// <summary>
	/// Фабрика подключаемого модуля
	/// </summary>
	public class Factory : PluginFactory
	{
		/// <summary>
		/// Инициализирует локализацию в момент загрузки класса
		/// </summary>
		static Factory()
		{
			// Set in the static constructor so resource strings use the host culture before any
			// plugin object is created.
			Properties.Resources.Culture = Application.Culture;
		}

		/// <summary>
		/// Возвращает новый объект подключаемого модуля или null
		/// </summary>
		/// <returns>Новый объект подключаемого модуля или null в случае ошибки</returns>
		public override SelroLia.Plugin CreateInstance()
		{
			// Construction failure yields null instead of an exception propagating into the host's
			// plugin loading.
			try
			{
				return new RenvoRoPlugin(this);
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Возвращает идентификатор подключаемого модуля
		/// </summary>
		public override Guid ID
		{
			get
			{
				// The plugin's identity in the host; changing it makes the host treat this as a
				// different plugin.
				return new Guid("{5CFACD35-790E-4C0F-821A-1CC911E90012}");
			}
		}

		/// <summary>
		/// Возвращает имя подключаемого модуля
		/// </summary>
		public override string Name
		{
			get
			{
				return "T-FLEX Nesting";
			}

		}
	}
}
