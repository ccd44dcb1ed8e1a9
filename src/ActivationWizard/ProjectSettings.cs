/*
 * Holds the application's saved list of product names in a settings file named after the running
 * application. The constructor loads the file once, and Save writes it back only after a load.
 */
using System;
using System.Text;
using Neurotec.Licensing.Domain.Misc;
using Neurotec.Licensing.Domain.Patterns;

namespace Neurotec.ActivationWizard
{
	public sealed class ProjectSettings : Singleton<ProjectSettings>
	{
		#region Constructors

		public ProjectSettings()
		{
			_props = new AppSettingsWriter(string.Format("{0}.Settings.xml", Utilities.GetCurrentApplicationName()));
			Load();
		}

		#endregion

		#region Load/Save

		private bool _isLoaded;

		public void Load()
		{
			if(_isLoaded)return;
			_props.Load();
			string products = _props.GetProperty("Products", string.Empty);
			// Empty entries are dropped, so "A;;B" gives two names and an empty setting gives an
			// empty array.
			Products = products.Split(new[] {';'}, StringSplitOptions.RemoveEmptyEntries);
			_isLoaded = true;
		}

		public void Save()
		{
			if (!_isLoaded) return;
			if (Products != null)
			{
				var builder = new StringBuilder();
				// Each name is followed by ';', so A and B become "A;B;"; Load drops the trailing
				// separator again.
				Array.ForEach(Products, x => builder.AppendFormat("{0};", x));
				_props.SetProperty("Products", builder.ToString());
			}
			else
			{
				// A null list is saved as empty, which loads back as an empty array rather than
				// null.
				_props.SetProperty("Products", string.Empty);
			}

			_props.Save();
		}

		#endregion

		#region Fields

		private readonly AppSettingsWriter _props;
		private string[] _products;

		public string[] Products
		{
			get { return _products; }
			set { _products = value; }
		}

		#endregion Fields
	}
}
