namespace ChartboostSDK {
	/// <summary>
	/// Chartboost level-type enum
	/// </summary>
	public enum CBLevelType
	{
		/// <summary>
		/// Values are explicit and start at 1; don't renumber them.
		/// </summary>
		HIGHEST_LEVEL_REACHED = 1,
		CURRENT_AREA = 2,
		CHARACTER_LEVEL = 3,
		OTHER_SEQUENTIAL = 4,
		OTHER_NONSEQUENTIAL = 5
	};
}
