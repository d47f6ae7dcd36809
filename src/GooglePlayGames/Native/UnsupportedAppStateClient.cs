using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.OurUtils;

namespace GooglePlayGames.Native
{
    // A rejection of the AppState interfaces for platforms that don't support them.
    // Doesn't attempt to cache data. Any attempts to load data will immediately throw
    // an exception.
    internal class UnsupportedAppStateClient : AppStateClient
    {
        private readonly string mMessage;

        internal UnsupportedAppStateClient(string message)
        {
            // The message is checked once here, so both calls below can hand it straight to the
            // exception they throw.
            mMessage = Misc.CheckNotNull(message);
        }

        /// <summary>
        /// Every call throws, so the listener is never invoked.
        /// </summary>
        public void LoadState(int slot, OnStateLoadedListener listener)
        {
            throw new NotImplementedException(mMessage);
        }

        public void UpdateState(int slot, byte[] data, OnStateLoadedListener listener)
        {
            throw new NotImplementedException(mMessage);
        }
    }
} // namespace GooglePlayGames.Native
