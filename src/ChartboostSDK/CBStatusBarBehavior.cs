namespace ChartboostSDK {
	/// <summary>
	/// Chartboost status bar behavior enum
	/// </summary>
	public enum CBStatusBarBehavior
	{
		/// <summary>
		/// Values are explicit; keep them unchanged when adding members.
		/// </summary>
		Ignore = 0,
		RespectButtons = 1,
		Respect = 2
	};
}
