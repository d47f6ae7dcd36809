namespace GooglePlayGames
{
    using System;

    /// <summary>
    /// Sets progress.
    /// </summary>
    /// <param name="id">Id.</param>
    /// <param name="progress">Progress.</param>
    /// <param name="callback">Callback.</param>
    internal delegate void ReportProgress(
        string id,
        double progress,
        Action<bool> callback);
}
