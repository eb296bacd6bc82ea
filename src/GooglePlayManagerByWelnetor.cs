/*
 * Wraps Google Play Games sign-in, leaderboards and achievements. Start registers the connection
 * and leaderboard callbacks, then connects, and a successful connection sets isConnected and loads
 * leaderboards. The UI and achievement methods act only when connected; otherwise they start a new
 * connection, so the caller must try again once it succeeds.
 */
using UnityEngine;

public class GooglePlayManagerByWelnetor : ManagerPersistent<GooglePlayManagerByWelnetor> {

        /// <summary>
        /// Leaderboard that SaveDistanceToLeaderboard submits to; it is meant to be set in the
        /// inspector.
        /// </summary>
        public string distanceLeaderboardID = "YOUR_LEADERBOARD_ID";

        bool areLeaderboardsLoaded;

        bool isConnected;

        #region standard methods

        public void ShowLeaderboards()
        {
                if (isConnected) {
                        GooglePlayManager.Instance.ShowLeaderBoardsUI();
                } else {
            GooglePlayConnection.Instance.Connect();
                }

        }

        public void ShowAchievements()
        {
                if (isConnected) {
                        GooglePlayManager.Instance.ShowAchievementsUI();
                } else {
            GooglePlayConnection.Instance.Connect();
                }
        }

        /// <summary>
        /// i indexes the achievements list in AndroidNativeSettings, so it must be within that
        /// list's range.
        /// </summary>
        public void UnlockAchievement(int i)
        {
                if (isConnected) {
                        GooglePlayManager.Instance.UnlockAchievementById(AndroidNativeSettings.Instance.Achievements[i].Id);
                } else {
            GooglePlayConnection.Instance.Connect();
                }
        }


        public void GetLeaderboards()
        {
            GooglePlayManager.Instance.LoadLeaderBoards();
        }

        /// <summary>
        /// Submits without checking isConnected.
        /// </summary>
        public void SaveDistanceToLeaderboard(int score)
        {
            GooglePlayManager.Instance.SubmitScoreById(distanceLeaderboardID, score);
            
            }

        #endregion

        #region unity methods
    void Start()
        {
        GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;

        GooglePlayManager.ActionLeaderboardsLoaded += OnLeaderBoardsLoaded;

        GooglePlayConnection.Instance.Connect();
        }


        /// <summary>
        /// isConnected is only ever set to true here. A failed attempt logs the result code and
        /// leaves the previous state unchanged.
        /// </summary>
        void ActionConnectionResultReceived(GooglePlayConnectionResult result)
        {
        if (result.IsSuccess)
                {
            isConnected = true;

                        GetLeaderboards();
                }
                else
                {
                    Debug.Log("Cnnection failed with code: " + result.code.ToString());
                }
        }


        #endregion

        /// <summary>
        /// The handler removes itself after the first response, so later leaderboard loads are not
        /// tracked; areLeaderboardsLoaded becomes true only on success.
        /// </summary>
        void OnLeaderBoardsLoaded(GooglePlayResult result)
        {
            GooglePlayManager.ActionLeaderboardsLoaded -= OnLeaderBoardsLoaded;
            if (result.IsSucceeded)
            {

                areLeaderboardsLoaded = true;
            }
        }
}
