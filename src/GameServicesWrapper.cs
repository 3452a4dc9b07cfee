/*
 * Static helpers connect the game to Google Play Games Services through Unity's Social API: they
 * sign the player in and out, open the achievements screen, unlock or add steps to achievements
 * chosen by small integer ids, and post leaderboard scores. Every achievement and leaderboard is
 * addressed by a fixed id string, and the integer-to-string mapping lives only in the if chains
 * below. PlayGamesPlatform.Activate in LogInUser installs Play Games as Social.Active, so the
 * methods that use Social or PlayGamesPlatform.Instance depend on it having run. UnlockAchievement
 * and IncrementAchievement do nothing while no user is authenticated, and unlocks feed
 * TryUnlockFinalAchievement, which reads achievement state through AchievementCheck. Platform
 * callbacks are ignored throughout, so no method reports whether a request succeeded.
 */
using System.Collections;

using GooglePlayGames;
using GooglePlayGames.BasicApi;

using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Has no fields, so every piece of state these methods depend on lives in Social and
/// PlayGamesPlatform.
/// </summary>
public class GameServicesWrapper
{
    #region public static methods
    /// <summary>
    /// Has no effect; every member is static, so an instance carries nothing.
    /// </summary>
    public GameServicesWrapper()
    {}

    // check if the user is logged in
    public static bool IsUserLoggedIn()
    {
        // Reads the user of whichever platform Social.Active currently is, so the answer concerns
        // Play Games only after PlayGamesPlatform.Activate has run.
        return Social.localUser.authenticated;
    }

    // log in the current user to Google Play Games Services
    public static void LogInUser()
    {
        // Activate runs on every log-in attempt, not only the first, so Play Games is installed as
        // Social.Active before the authentication below.
        PlayGamesPlatform.Activate();
        
        // Skipping Authenticate when already signed in avoids a second sign-in request;
        // authentication is asynchronous, so IsUserLoggedIn can still be false right after this
        // method returns.
        if (!IsUserLoggedIn())
        {
            // The success flag and info string are discarded, so a failed sign-in leaves no trace
            // here; callers learn the outcome only by polling IsUserLoggedIn.
            Social.localUser.Authenticate((bool success, string info) => {
                // nothing here
            });
        }
    }

    // log out of Google Play Games Services
    public static void LogOutUser()
    {
        // The guard ensures SignOut is requested only while a user is signed in.
        // PlayGamesPlatform.Instance is used directly because the Social API has no sign-out call.
        if (IsUserLoggedIn())
        {
            PlayGamesPlatform.Instance.SignOut();
        }
    }

    // show achievements
    public static void ShowAchievements(MonoBehaviour owner)
    {
        // The coroutine runs on owner, so owner must be an active MonoBehaviour; if it is disabled
        // or destroyed before sign-in finishes, the UI is never shown.
        owner.StartCoroutine(ShowAchievementsCoroutine());
    }
    /// <summary>
    /// Starts sign-in itself and waits for it before opening the UI, so a player who has not signed
    /// in yet can call it.
    /// </summary>
    private static IEnumerator ShowAchievementsCoroutine()
    {
        LogInUser();
        // WaitUntil re-checks IsUserLoggedIn once per frame and resumes only on the first frame it
        // returns true.
        yield return new WaitUntil(IsUserLoggedIn);
        // Because of the wait above, the UI request is made only while a user is authenticated.
        Social.Active.ShowAchievementsUI();
    }

    // unlock the given achievement
    public static void UnlockAchievement(int achId)
    {
        // Without a signed-in user the call does nothing, including the final-achievement check,
        // and the unlock is not stored for later.
        if (IsUserLoggedIn())
        {
            // Each id is tested by its own if, so at most one branch can match. The handled ids
            // are 0 to 3, 12 to 17, 21, 23 and 24; any other id reports nothing. Reporting 100.0
            // unlocks the achievement outright.
            if (achId == 0)
            {
                Social.ReportProgress("CgkIn8Tlg7wYEAIQAg", 100.0, (bool success) => {
                    // nothing here
                });
            }
            if (achId == 1) 
            {
                Social.ReportProgress("CgkIn8Tlg7wYEAIQAw", 100.0, (bool success) => {
                    // nothing here
                });
            }
            if (achId == 2)
            {
                Social.ReportProgress("CgkIn8Tlg7wYEAIQBA", 100.0, (bool success) => {
                    // nothing here
                });
            }
            if (achId == 3)
            {
                Social.ReportProgress("CgkIn8Tlg7wYEAIQBQ", 100.0, (bool success) => {
                    // nothing here
                });
            }

            if (achId == 12)
            {
                Social.ReportProgress("CgkIn8Tlg7wYEAIQEQ", 100.0, (bool success) => {
                    // nothing here
                });
            }
            if (achId == 13) 
            {
                Social.ReportProgress("CgkIn8Tlg7wYEAIQEg", 100.0, (bool success) => {
                    // nothing here
                });
            }
            if (achId == 14)
            {
                Social.ReportProgress("CgkIn8Tlg7wYEAIQEw", 100.0, (bool success) => {
                    // nothing here
                });
            }
            if (achId == 15)
            {
                Social.ReportProgress("CgkIn8Tlg7wYEAIQFA", 100.0, (bool success) => {
                    // nothing here
                });
            }
            if (achId == 16)
            {
                Social.ReportProgress("CgkIn8Tlg7wYEAIQFQ", 100.0, (bool success) => {
                    // nothing here
                });
            }
            if (achId == 17) 
            {
                Social.ReportProgress("CgkIn8Tlg7wYEAIQFg", 100.0, (bool success) => {
                    // nothing here
                });
            }
            if (achId == 21)
            {
                Social.ReportProgress("CgkIn8Tlg7wYEAIQHw", 100.0, (bool success) => {
                    // nothing here
                });
            }
            if (achId == 23)
            {
                Social.ReportProgress("CgkIn8Tlg7wYEAIQJA", 100.0, (bool success) => {
                    // nothing here
                });
            }
            if (achId == 24)
            {
                Social.ReportProgress("CgkIn8Tlg7wYEAIQJQ", 100.0, (bool success) => {
                    // nothing here
                });
            }
            
            // Runs on every signed-in call, even when achId matched no branch, so any unlock gives
            // the combined achievement another chance to be granted.
            TryUnlockFinalAchievement();
        }
    }

    // increment the steps in the given achievement
    public static void IncrementAchievement(int achId, int value)
    {
        // Steps sent while nobody is signed in are dropped. Any achId other than 10, 11, 18, 19,
        // 20 or 22 changes nothing.
        if (IsUserLoggedIn())
        {
            // Id 10 drives a group of tiered achievements. The same value is added to all eight
            // tiers at once, so every tier counts the same running total and unlocks when that
            // total reaches its own step target. For example, value 5 adds five steps to each
            // tier.
            if (achId == 10)
            {
                PlayGamesPlatform.Instance.IncrementAchievement("CgkIn8Tlg7wYEAIQBg", value, (bool success) => {
                });
                PlayGamesPlatform.Instance.IncrementAchievement("CgkIn8Tlg7wYEAIQBw", value, (bool success) => {
                });
                PlayGamesPlatform.Instance.IncrementAchievement("CgkIn8Tlg7wYEAIQCA", value, (bool success) => {
                });
                PlayGamesPlatform.Instance.IncrementAchievement("CgkIn8Tlg7wYEAIQCQ", value, (bool success) => {
                });
                PlayGamesPlatform.Instance.IncrementAchievement("CgkIn8Tlg7wYEAIQCg", value, (bool success) => {
                });
                PlayGamesPlatform.Instance.IncrementAchievement("CgkIn8Tlg7wYEAIQKg", value, (bool success) => {
                });
                PlayGamesPlatform.Instance.IncrementAchievement("CgkIn8Tlg7wYEAIQKw", value, (bool success) => {
                });
                PlayGamesPlatform.Instance.IncrementAchievement("CgkIn8Tlg7wYEAIQLA", value, (bool success) => {
                });

                // Reveal chain: each tier that reads as unlocked triggers a 0.0 progress report on
                // the next tier, which reveals it without adding progress. For example, once the
                // first tier is unlocked the second becomes visible, and the second tier's own
                // check decides whether the third is revealed. Tiers whose GetAchievement result
                // is null are skipped.
                Achievement ach;
                ach = PlayGamesPlatform.Instance.GetAchievement("CgkIn8Tlg7wYEAIQBg");
                if (ach != null && ach.IsUnlocked)
                {
                    Social.ReportProgress("CgkIn8Tlg7wYEAIQBw", 0.0, (bool success) => {
                    });
                }
                ach = PlayGamesPlatform.Instance.GetAchievement("CgkIn8Tlg7wYEAIQBw");
                if (ach != null && ach.IsUnlocked)
                {
                    Social.ReportProgress("CgkIn8Tlg7wYEAIQCA", 0.0, (bool success) => {
                    });
                }
                ach = PlayGamesPlatform.Instance.GetAchievement("CgkIn8Tlg7wYEAIQCA");
                if (ach != null && ach.IsUnlocked)
                {
                    Social.ReportProgress("CgkIn8Tlg7wYEAIQCQ", 0.0, (bool success) => {
                    });
                }
                ach = PlayGamesPlatform.Instance.GetAchievement("CgkIn8Tlg7wYEAIQCQ");
                if (ach != null && ach.IsUnlocked)
                {
                    Social.ReportProgress("CgkIn8Tlg7wYEAIQCg", 0.0, (bool success) => {
                    });
                }
                ach = PlayGamesPlatform.Instance.GetAchievement("CgkIn8Tlg7wYEAIQCg");
                if (ach != null && ach.IsUnlocked)
                {
                    Social.ReportProgress("CgkIn8Tlg7wYEAIQKg", 0.0, (bool success) => {
                    });
                }
                ach = PlayGamesPlatform.Instance.GetAchievement("CgkIn8Tlg7wYEAIQKg");
                if (ach != null && ach.IsUnlocked)
                {
                    Social.ReportProgress("CgkIn8Tlg7wYEAIQKw", 0.0, (bool success) => {
                    });
                }
                ach = PlayGamesPlatform.Instance.GetAchievement("CgkIn8Tlg7wYEAIQKw");
                if (ach != null && ach.IsUnlocked)
                {
                    Social.ReportProgress("CgkIn8Tlg7wYEAIQLA", 0.0, (bool success) => {
                    });
                }
            }
            // Id 11 follows the same pattern as id 10 with its own nine tiers: equal increments to
            // every tier, then the reveal chain.
            if (achId == 11)
            {
                PlayGamesPlatform.Instance.IncrementAchievement("CgkIn8Tlg7wYEAIQCw", value, (bool success) => {
                });
                PlayGamesPlatform.Instance.IncrementAchievement("CgkIn8Tlg7wYEAIQDA", value, (bool success) => {
                });
                PlayGamesPlatform.Instance.IncrementAchievement("CgkIn8Tlg7wYEAIQDQ", value, (bool success) => {
                });
                PlayGamesPlatform.Instance.IncrementAchievement("CgkIn8Tlg7wYEAIQDg", value, (bool success) => {
                });
                PlayGamesPlatform.Instance.IncrementAchievement("CgkIn8Tlg7wYEAIQDw", value, (bool success) => {
                });
                PlayGamesPlatform.Instance.IncrementAchievement("CgkIn8Tlg7wYEAIQEA", value, (bool success) => {
                });
                PlayGamesPlatform.Instance.IncrementAchievement("CgkIn8Tlg7wYEAIQLQ", value, (bool success) => {
                });
                PlayGamesPlatform.Instance.IncrementAchievement("CgkIn8Tlg7wYEAIQLg", value, (bool success) => {
                });
                PlayGamesPlatform.Instance.IncrementAchievement("CgkIn8Tlg7wYEAIQLw", value, (bool success) => {
                });
                
                // Same pairing as for id 10: each tier is checked, and the tier listed after it is
                // revealed.
                Achievement ach;
                ach = PlayGamesPlatform.Instance.GetAchievement("CgkIn8Tlg7wYEAIQCw");
                if (ach != null && ach.IsUnlocked)
                {
                    Social.ReportProgress("CgkIn8Tlg7wYEAIQDA", 0.0, (bool success) => {
                    });
                }
                ach = PlayGamesPlatform.Instance.GetAchievement("CgkIn8Tlg7wYEAIQDA");
                if (ach != null && ach.IsUnlocked)
                {
                    Social.ReportProgress("CgkIn8Tlg7wYEAIQDQ", 0.0, (bool success) => {
                    });
                }
                ach = PlayGamesPlatform.Instance.GetAchievement("CgkIn8Tlg7wYEAIQDQ");
                if (ach != null && ach.IsUnlocked)
                {
                    Social.ReportProgress("CgkIn8Tlg7wYEAIQDg", 0.0, (bool success) => {
                    });
                }
                ach = PlayGamesPlatform.Instance.GetAchievement("CgkIn8Tlg7wYEAIQDg");
                if (ach != null && ach.IsUnlocked)
                {
                    Social.ReportProgress("CgkIn8Tlg7wYEAIQDw", 0.0, (bool success) => {
                    });
                }
                ach = PlayGamesPlatform.Instance.GetAchievement("CgkIn8Tlg7wYEAIQDw");
                if (ach != null && ach.IsUnlocked)
                {
                    Social.ReportProgress("CgkIn8Tlg7wYEAIQEA", 0.0, (bool success) => {
                    });
                }
                ach = PlayGamesPlatform.Instance.GetAchievement("CgkIn8Tlg7wYEAIQEA");
                if (ach != null && ach.IsUnlocked)
                {
                    Social.ReportProgress("CgkIn8Tlg7wYEAIQLQ", 0.0, (bool success) => {
                    });
                }
                ach = PlayGamesPlatform.Instance.GetAchievement("CgkIn8Tlg7wYEAIQLQ");
                if (ach != null && ach.IsUnlocked)
                {
                    Social.ReportProgress("CgkIn8Tlg7wYEAIQLg", 0.0, (bool success) => {
                    });
                }
                ach = PlayGamesPlatform.Instance.GetAchievement("CgkIn8Tlg7wYEAIQLg");
                if (ach != null && ach.IsUnlocked)
                {
                    Social.ReportProgress("CgkIn8Tlg7wYEAIQLw", 0.0, (bool success) => {
                    });
                }
            }
            // Id 19 has four tiers and follows the same increment-then-reveal pattern.
            if (achId == 19)
            {
                PlayGamesPlatform.Instance.IncrementAchievement("CgkIn8Tlg7wYEAIQGg", value, (bool success) => {
                });
                PlayGamesPlatform.Instance.IncrementAchievement("CgkIn8Tlg7wYEAIQGw", value, (bool success) => {
                });
                PlayGamesPlatform.Instance.IncrementAchievement("CgkIn8Tlg7wYEAIQHA", value, (bool success) => {
                });
                PlayGamesPlatform.Instance.IncrementAchievement("CgkIn8Tlg7wYEAIQHQ", value, (bool success) => {
                });
                
                Achievement ach;
                ach = PlayGamesPlatform.Instance.GetAchievement("CgkIn8Tlg7wYEAIQGg");
                if (ach != null && ach.IsUnlocked)
                {
                    Social.ReportProgress("CgkIn8Tlg7wYEAIQGw", 0.0, (bool success) => {
                    });
                }
                ach = PlayGamesPlatform.Instance.GetAchievement("CgkIn8Tlg7wYEAIQGw");
                if (ach != null && ach.IsUnlocked)
                {
                    Social.ReportProgress("CgkIn8Tlg7wYEAIQHA", 0.0, (bool success) => {
                    });
                }
                ach = PlayGamesPlatform.Instance.GetAchievement("CgkIn8Tlg7wYEAIQHA");
                if (ach != null && ach.IsUnlocked)
                {
                    Social.ReportProgress("CgkIn8Tlg7wYEAIQHQ", 0.0, (bool success) => {
                    });
                }
            }
            
            // Integer division turns value into whole steps. For example, value 35 adds 3 steps,
            // and any value below 10 adds nothing. This single achievement has no reveal chain.
            if (achId == 20)
            {
                PlayGamesPlatform.Instance.IncrementAchievement("CgkIn8Tlg7wYEAIQHg", value/10, (bool success) => {
                });
            }
            
            // Id 22 adds the full value to four tiers and then runs the reveal chain.
            if (achId == 22)
            {
                PlayGamesPlatform.Instance.IncrementAchievement("CgkIn8Tlg7wYEAIQIA", value, (bool success) => {
                });
                PlayGamesPlatform.Instance.IncrementAchievement("CgkIn8Tlg7wYEAIQIQ", value, (bool success) => {
                });
                PlayGamesPlatform.Instance.IncrementAchievement("CgkIn8Tlg7wYEAIQIg", value, (bool success) => {
                });
                PlayGamesPlatform.Instance.IncrementAchievement("CgkIn8Tlg7wYEAIQIw", value, (bool success) => {
                });

                Achievement ach;
                ach = PlayGamesPlatform.Instance.GetAchievement("CgkIn8Tlg7wYEAIQIA");
                if (ach != null && ach.IsUnlocked)
                {
                    Social.ReportProgress("CgkIn8Tlg7wYEAIQIQ", 0.0, (bool success) => {
                    });
                }
                ach = PlayGamesPlatform.Instance.GetAchievement("CgkIn8Tlg7wYEAIQIQ");
                if (ach != null && ach.IsUnlocked)
                {
                    Social.ReportProgress("CgkIn8Tlg7wYEAIQIg", 0.0, (bool success) => {
                    });
                }
                ach = PlayGamesPlatform.Instance.GetAchievement("CgkIn8Tlg7wYEAIQIg");
                if (ach != null && ach.IsUnlocked)
                {
                    Social.ReportProgress("CgkIn8Tlg7wYEAIQIw", 0.0, (bool success) => {
                    });
                }
            }
            
            // Id 18 also divides by ten before incrementing. For example, value 120 adds 12 steps
            // to each of the three tiers, and each tier that reads as unlocked reveals the next
            // one.
            if (achId == 18)
            {
                PlayGamesPlatform.Instance.IncrementAchievement("CgkIn8Tlg7wYEAIQFw", value/10, (bool success) => {
                });
                PlayGamesPlatform.Instance.IncrementAchievement("CgkIn8Tlg7wYEAIQGA", value/10, (bool success) => {
                });
                PlayGamesPlatform.Instance.IncrementAchievement("CgkIn8Tlg7wYEAIQGQ", value/10, (bool success) => {
                });


                Achievement ach;
                ach = PlayGamesPlatform.Instance.GetAchievement("CgkIn8Tlg7wYEAIQFw");
                if (ach != null && ach.IsUnlocked)
                {
                    Social.ReportProgress("CgkIn8Tlg7wYEAIQGA", 0.0, (bool success) => {
                    });
                }
                ach = PlayGamesPlatform.Instance.GetAchievement("CgkIn8Tlg7wYEAIQGA");
                if (ach != null && ach.IsUnlocked)
                {
                    Social.ReportProgress("CgkIn8Tlg7wYEAIQGQ", 0.0, (bool success) => {
                    });
                }
            }
        }
    }

    /// <summary>
    /// Grants the final achievement with 100.0 once every listed achievement reads as unlocked. The
    /// &amp;&amp; chain short-circuits, so checking stops at the first locked or missing entry, and
    /// only that entry is logged. It checks for no sign-in itself; within this class it is reached
    /// only from UnlockAchievement, after that method's signed-in guard.
    /// </summary>
    public static void TryUnlockFinalAchievement()
    {
        if (AchievementCheck("CgkIn8Tlg7wYEAIQHw")
            && AchievementCheck("CgkIn8Tlg7wYEAIQFw")
            && AchievementCheck("CgkIn8Tlg7wYEAIQGA")
            && AchievementCheck("CgkIn8Tlg7wYEAIQGQ")
            && AchievementCheck("CgkIn8Tlg7wYEAIQEg")
            && AchievementCheck("CgkIn8Tlg7wYEAIQBA")
            && AchievementCheck("CgkIn8Tlg7wYEAIQEQ")
            && AchievementCheck("CgkIn8Tlg7wYEAIQBg")
            && AchievementCheck("CgkIn8Tlg7wYEAIQBw")
            && AchievementCheck("CgkIn8Tlg7wYEAIQCA")
            && AchievementCheck("CgkIn8Tlg7wYEAIQCQ")
            && AchievementCheck("CgkIn8Tlg7wYEAIQCg")
            && AchievementCheck("CgkIn8Tlg7wYEAIQKg")
            && AchievementCheck("CgkIn8Tlg7wYEAIQKw")
            && AchievementCheck("CgkIn8Tlg7wYEAIQLA")
            && AchievementCheck("CgkIn8Tlg7wYEAIQFA")
            && AchievementCheck("CgkIn8Tlg7wYEAIQBQ")
            && AchievementCheck("CgkIn8Tlg7wYEAIQHg")
            && AchievementCheck("CgkIn8Tlg7wYEAIQCw")
            && AchievementCheck("CgkIn8Tlg7wYEAIQDA")
            && AchievementCheck("CgkIn8Tlg7wYEAIQDQ")
            && AchievementCheck("CgkIn8Tlg7wYEAIQDg")
            && AchievementCheck("CgkIn8Tlg7wYEAIQDw")
            && AchievementCheck("CgkIn8Tlg7wYEAIQEA")
            && AchievementCheck("CgkIn8Tlg7wYEAIQLQ")
            && AchievementCheck("CgkIn8Tlg7wYEAIQLg")
            && AchievementCheck("CgkIn8Tlg7wYEAIQLw")
            && AchievementCheck("CgkIn8Tlg7wYEAIQJQ")
            && AchievementCheck("CgkIn8Tlg7wYEAIQFg")
            && AchievementCheck("CgkIn8Tlg7wYEAIQAg")
            && AchievementCheck("CgkIn8Tlg7wYEAIQEw")
            && AchievementCheck("CgkIn8Tlg7wYEAIQFQ")
            && AchievementCheck("CgkIn8Tlg7wYEAIQGg")
            && AchievementCheck("CgkIn8Tlg7wYEAIQGw")
            && AchievementCheck("CgkIn8Tlg7wYEAIQHA")
            && AchievementCheck("CgkIn8Tlg7wYEAIQHQ")
            && AchievementCheck("CgkIn8Tlg7wYEAIQIA")
            && AchievementCheck("CgkIn8Tlg7wYEAIQIQ")
            && AchievementCheck("CgkIn8Tlg7wYEAIQIg")
            && AchievementCheck("CgkIn8Tlg7wYEAIQIw")
            && AchievementCheck("CgkIn8Tlg7wYEAIQJA")
            && AchievementCheck("CgkIn8Tlg7wYEAIQAw")
            )
        {
            // Nothing here remembers that the achievement was granted, so later calls that pass
            // every check report 100.0 again.
            Social.ReportProgress("CgkIn8Tlg7wYEAIQJg", 100.0, (bool success) => {
            });
        }
    }

    /// <summary>
    /// Returns true only for an achievement that is found in PlayGamesPlatform.Instance's data and
    /// is unlocked. A null platform or an unknown key logs an error and counts as locked, which
    /// keeps TryUnlockFinalAchievement from granting anything.
    /// </summary>
    private static bool AchievementCheck(string key)
    {
        if (PlayGamesPlatform.Instance == null)
        {
            Debug.LogError("GameServicesWrapper-Achievements PlayGamesPlatform.Instance = null Key: " + key);
            return false;
        }
        Achievement achievement = PlayGamesPlatform.Instance.GetAchievement(key);
        // Logging does not return early; the null case falls through to the ternary below, which
        // yields false.
        if (achievement == null)
        {
            Debug.LogError("GameServicesWrapper-Achievements achievement = null Key: " + key);
        }
        return achievement == null? false : achievement.IsUnlocked;
    }
    
    /// <summary>
    /// arena is passed as the leaderboard id, such as a string from GetArenaStringFromId. There is
    /// no sign-in check, and because the callback is ignored a failed submission goes unnoticed.
    /// </summary>
    public static void ReportScoreToLeaderboard(int score, string arena)
    {
        Social.ReportScore(score, arena, (bool success) => {
            // nothing here
        });
    }
    
    /// <summary>
    /// Maps arena 0, 1 or 2 to a leaderboard id, and any other number leaves result as
    /// string.Empty. The ifs are independent, and at most one of them assigns.
    /// </summary>
    public static string GetArenaStringFromId(int arenaId)
    {
        string result = string.Empty;
        if (arenaId == 0)
        {
            result = "CgkIn8Tlg7wYEAIQJw";
        }
        if (arenaId == 1)
        {
            result = "CgkIn8Tlg7wYEAIQKA";
        }
        if (arenaId == 2)
        {
            result = "CgkIn8Tlg7wYEAIQKQ";
        }
        return result;
    }
    #endregion
}
