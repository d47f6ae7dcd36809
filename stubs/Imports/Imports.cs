// Stand-ins for GameAnalytics (GameAnalyticsSDK) and Soomla Profile (Soomla.Profile): the game
// imports their namespaces and calls nothing of them.
namespace GameAnalyticsSDK { }

namespace Soomla.Profile { }
