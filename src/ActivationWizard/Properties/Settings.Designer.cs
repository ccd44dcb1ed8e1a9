namespace Neurotec.ActivationWizard.Properties
{
	[global::System.Runtime.CompilerServices.CompilerGenerated]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
	internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
	{
		private static global::Neurotec.ActivationWizard.Properties.Settings defaultInstance;

		static Settings()
		{
			global::Neurotec.ActivationWizard.Properties.Settings.defaultInstance = (global::Neurotec.ActivationWizard.Properties.Settings)global::System.Configuration.SettingsBase.Synchronized(new global::Neurotec.ActivationWizard.Properties.Settings());

		}

		public static global::Neurotec.ActivationWizard.Properties.Settings Default
		{
			get
			{
				return global::Neurotec.ActivationWizard.Properties.Settings.defaultInstance;
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("False")]
		public bool UseService
		{
			get
			{
				return ((bool)(this["UseService"]));
			}
			set
			{
				this["UseService"] = value;
			}
		}
	}
}
