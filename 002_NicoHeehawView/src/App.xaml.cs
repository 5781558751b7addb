using System.Windows;
using NicoHeehaw.Framework.Manager;

namespace NicoHeehaw.View
{
	/// <summary>
	/// App.xaml の相互作用ロジック
	/// </summary>
	public partial class App : Application
	{
		/// <summary>
		/// A second start hands its command line to the running instance and quits at once.
		/// SettingManager starts first, since LiveManager reads the settings when first touched.
		/// </summary>
		private void Application_Startup(object sender, StartupEventArgs e)
		{
			StartUpManager.Start();
			if (StartUpManager.IsClient)
			{
				Shutdown();
				return;
			}

			SettingManager.Start();
			NetManager.Start();
			BbsManager.Start();
			ImageManager.Start();
			KakikoManager.Start();
			ResItemManager.Start();
			LiveManager.Start();
			TVManager.Start();

			MainView.Create().Show();
		}

		/// <summary>
		/// Quits in the reverse order; SettingManager saves, and StartUpManager frees the port last.
		/// </summary>
		private void Application_Exit(object sender, ExitEventArgs e)
		{
			if (!StartUpManager.IsClient)
			{
				TVManager.Quit();
				LiveManager.Quit();
				ResItemManager.Quit();
				KakikoManager.Quit();
				ImageManager.Quit();
				BbsManager.Quit();
				NetManager.Quit();
				SettingManager.Quit();
			}
			StartUpManager.Quit();
		}
	}
}
