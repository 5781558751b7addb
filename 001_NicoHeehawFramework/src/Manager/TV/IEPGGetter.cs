namespace NicoHeehaw.Framework.Manager.TV {
	/// <summary>
	/// 番組表の取得
	/// </summary>
	interface IEPGGetter {
	}
}
