/*
 * Declares shared delegates and enums: a progress-reporting delegate, an invitation delegate, and
 * enums for data source, video quality, capture state and mode, leaderboard options and popup
 * gravity.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames
{
	internal delegate void ReportProgress (string id, double progress, Action<bool> callback);
}

namespace GooglePlayGames.BasicApi
{
	public delegate void InvitationReceivedDelegate (Invitation invitation, bool shouldAutoAccept);
	
	/// <summary>
	/// ReadCacheOrNetwork is 0, so it is the default value of a DataSource.
	/// </summary>
	public enum DataSource
	{
		ReadCacheOrNetwork,
		ReadNetworkOnly
	}
	
	public enum VideoQualityLevel
	{
		Unknown = -1,
		SD = 0,
		HD = 1,
		XHD = 2,
		FullHD = 3
	}
	
	/// <summary>
	/// No member has the value 0, so default(VideoCaptureOverlayState) is an unnamed value.
	/// </summary>
	public enum VideoCaptureOverlayState
	{
		Unknown = -1,
		Shown = 1,
		Started = 2,
		Stopped = 3,
		Dismissed = 4
	}
	
	public enum VideoCaptureMode
	{
		Unknown = -1,
		/// <summary>
		/// File takes 0 and Stream takes 1, because implicit numbering continues after Unknown =
		/// -1.
		/// </summary>
		File,
		Stream
	}
	
	public enum LeaderboardStart
	{
		TopScores = 1,
		PlayerCentered = 2,
	}
	public enum LeaderboardTimeSpan
	{
		Daily = 1,
		Weekly = 2,
		AllTime = 3
	}
	public enum LeaderboardCollection
	{
		Public = 1,
		Social = 2
	}
    /// <summary>All possible Gravity values.</summary> 
    [System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames")] 
    public enum Gravity 
    { 
	    /// <summary>The top</summary> 
	    TOP = 48, 
	    /// <summary>The bottom</summary> 
	    BOTTOM = 80, 
	    /// <summary>The left</summary> 
	    LEFT = 3, 
	    /// <summary>The right</summary> 
	    RIGHT = 5, 
	    /// <summary>The center horizontal</summary> 
	    CENTER_HORIZONTAL = 1, 
	}
}
