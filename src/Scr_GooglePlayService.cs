/*
 * Connects gameplay to Google Play Games. Start configures and activates the Play Games platform;
 * after that, the sign-in methods authenticate through Social.localUser, and the show methods open
 * the leaderboard or achievement screens, signing in first when needed. A successful sign-in hides
 * m_signInButton. A failed one sets m_canceledLogin and, except in StartupSignIn, fires
 * m_googlePlayError. Gameplay handlers feed counters and incremental achievements:
 * BlockAchievement keeps the running block total that ShowLeaderboard submits as the score, and
 * IncrementBlockPunchedAchievement keeps the fist-hit total.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using UnityEngine.Events;
using UnityEngine.UI;

public class Scr_GooglePlayService : MonoBehaviour
{
    public GameObject m_signInButton;
    public GooglePlayEvent m_googlePlayError;

    /// <summary>
    /// Batch counter for BlockAchievement, set back to zero each time it reaches 25.
    /// </summary>
    int m_blockDestoryCount;
    /// <summary>
    /// Total count of BlockAchievement calls, never reset in this class; ShowLeaderboard reports it
    /// as the leaderboard score.
    /// </summary>
    int m_runningBlockDestoryedCount;

    int m_fistHitCount;
    /// <summary>
    /// Set by a failed sign-in attempt; once true, StartupSignIn stops trying, while SignIn and the
    /// show methods still attempt authentication.
    /// </summary>
    bool m_canceledLogin;

    public bool CanceledLogin
    {
        get { return m_canceledLogin; }
        set { m_canceledLogin = value; }
    }

    public int FistHitCount
    {
        get { return m_fistHitCount; }
        set { m_fistHitCount = value; }
    }

    public int RunningBlockDestoryedCount
    {
        get { return m_runningBlockDestoryedCount; }
        set { m_runningBlockDestoryedCount = value; }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Activate makes Play Games the active Social platform, so the Social.localUser and
        // Social.Report calls in this class go through it; it runs after InitializeInstance so the
        // default configuration is already in place.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .Build();
        PlayGamesPlatform.InitializeInstance(config);

        // Enables debug logs in the build
        PlayGamesPlatform.DebugLogEnabled = true;

        PlayGamesPlatform.Activate();
    }

    /// <summary>
    /// Quiet sign-in attempt: it is skipped once m_canceledLogin is set, and a failure only sets
    /// that flag, with no error event, so later calls do nothing.
    /// </summary>
    public void StartupSignIn()
    {
        if(!m_canceledLogin)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if(success)
                {
                    m_signInButton.SetActive(false);
                }
                else
                {
                    m_canceledLogin = true;
                }
            });
        }

    }

    /// <summary>
    /// Explicit sign-in: unlike StartupSignIn it ignores m_canceledLogin and reports failure
    /// through m_googlePlayError.
    /// </summary>
    public void SignIn()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if(success)
            {
                m_signInButton.SetActive(false);
            }
            else
            {
                m_canceledLogin = true;
                m_googlePlayError.Invoke();
            }
        });
    }

    /// <summary>
    /// Shows the sign-in button exactly when Social.localUser is not authenticated, and hides it
    /// otherwise.
    /// </summary>
    public void CheckAuthenticated()
    {
        if(!Social.localUser.authenticated)
        {
            m_signInButton.SetActive(true);
        }
        else
        {
            m_signInButton.SetActive(false);
        }
    }

    /// <summary>
    /// Submits m_runningBlockDestoryedCount as the score, then opens the same leaderboard. When
    /// signed out, it authenticates first and, only on success, does both and hides the sign-in
    /// button; on failure it fires m_googlePlayError without setting m_canceledLogin.
    /// </summary>
    public void ShowLeaderboard()
    {
        if(Social.localUser.authenticated)
        {
            Social.ReportScore(m_runningBlockDestoryedCount, "LEADERBOARD_ID_MINERALS_LEVELS",(bool success) =>
            {
            });

            PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_MINERALS_LEVELS");

        }
        else
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if(success)
                {
                    Social.ReportScore(m_runningBlockDestoryedCount, "LEADERBOARD_ID_MINERALS_LEVELS", null);
                    PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_MINERALS_LEVELS");
                    m_signInButton.SetActive(false);
                }
                else
                {
                   m_googlePlayError.Invoke();
                }
            });
        }
    }

    /// <summary>
    /// Opens the achievements screen, authenticating first when signed out; a failed sign-in fires
    /// m_googlePlayError and leaves m_canceledLogin unchanged.
    /// </summary>
    public void ShowAchievements()
    {
        if(Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if(success)
                {
                    Social.ShowAchievementsUI();
                    m_signInButton.SetActive(false);
                }
                else
                {
                    m_googlePlayError.Invoke();
                }
            });
        }
    }

    /// <summary>
    /// Every call adds 1 to the pioneer achievement, then at most one achievement chosen by
    /// m_toolType and at most one chosen by m_toolSpec; types or specs not listed add nothing
    /// extra. For example, a stone pickaxe adds 1 each to pioneer, miner and amateur.
    /// </summary>
    public void ToolAchievement(Scr_ToolCraftBlueprint toolBlueprint)
    {
        PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_PIONEER", 1, (bool success) => { });
        var tool = toolBlueprint.GetComponent<Scr_Tool>();

        if(toolBlueprint.m_toolType == ToolType.Axe)
        {
            PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_LUMBERJACK", 1, (bool success) => { });
        }
        else if(toolBlueprint.m_toolType == ToolType.Spade)
        {
            PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_BUILDER", 1, (bool success) => { });
        }
        else if(toolBlueprint.m_toolType == ToolType.Pickaxe)
        {
            PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_MINER", 1, (bool success) => { });
        }

        if(toolBlueprint.m_toolSpec == ToolSpec.WOOD_TOOL)
        {
            PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_ROOKIE", 1, (bool success) => { });
        }
        else if(toolBlueprint.m_toolSpec == ToolSpec.STONE_TOOL)
        {
            PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_AMATEUR", 1, (bool success) => { });

        }
        else if(toolBlueprint.m_toolSpec == ToolSpec.COPPER_TOOL)
        {
            PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_JOURNEYMAN", 1, (bool success) => { });
        }
        else if(toolBlueprint.m_toolSpec == ToolSpec.IRON_TOOL)
        {
            PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_EXPERT", 1, (bool success) => { });
        }
        else if(toolBlueprint.m_toolSpec == ToolSpec.STEEL_TOOL)
        {
            PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_STEELY", 1, (bool success) => { });
        }
        else if(toolBlueprint.m_toolSpec == ToolSpec.GOLD_TOOL)
        {
            PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_GOLDIE", 1, (bool success) => { });
        }
        else if(toolBlueprint.m_toolSpec == ToolSpec.JADE_ENCRUSTED_TOOL)
        {
            PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_JADE_ASSEMBLAGE", 1, (bool success) => { });
        }
        else if(toolBlueprint.m_toolSpec == ToolSpec.SAPPHIRE_ENCRUSTED_TOOL)
        {
            PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_SAPPHIRE_ASSEMBLAGE", 1, (bool success) => { });
        }
        else if(toolBlueprint.m_toolSpec == ToolSpec.RUBY_ENCRUSTED_TOOL)
        {
            PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_RUBY_ASSEMBLAGE", 1, (bool success) => { });
        }
        else if(toolBlueprint.m_toolSpec == ToolSpec.DIAMOND_ENCRUSTED_TOOL)
        {
            PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_DIAMOND_ASSEMBLAGE", 1, (bool success) => { });
        }
        else if(toolBlueprint.m_toolSpec == ToolSpec.JADE_TOOL)
        {
            PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_JADE_JOCKEY", 1, (bool success) => { });
        }
        else if(toolBlueprint.m_toolSpec == ToolSpec.SAPPHIRE_TOOL)
        {
            PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_SAPPHIRE_SOJOURNER", 1, (bool success) => { });
        }
        else if(toolBlueprint.m_toolSpec == ToolSpec.RUBY_TOOL)
        {
            PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_RUBY_RIDER", 1, (bool success) => { });
        }
        else if(toolBlueprint.m_toolSpec == ToolSpec.DIAMOND_TOOL)
        {
            PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_DIAMOND_HUSTLE", 1, (bool success) => { });
        }
        else if(toolBlueprint.m_toolSpec == ToolSpec.TERRA_TOOL)
        {
            PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_TERRABLEE", 1, (bool success) => { });
        }
    }

    /// <summary>
    /// Each call raises both counters. On every 25th call of a batch it adds 1 to five incremental
    /// achievements and restarts the batch. Sixty calls give increments at the 25th and 50th calls,
    /// leaving the batch at 10 and the running total at 60.
    /// </summary>
    public void BlockAchievement(Scr_Block block, int amount)
    {
        ++m_runningBlockDestoryedCount;
        ++m_blockDestoryCount;

        if(m_blockDestoryCount >= 25)
        {
            PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_GOING_PLACES", 1, (bool success) => { });

            PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_DEPARTMENTAL_STORE", 1, (bool success) => { });

            PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_CENTURY_SEEKER", 1, (bool success) => { });

            PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_TWO_CENTURY_DRIVER", 1, (bool success) => { });

            PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_MINER_MAYHEM", 1, (bool success) => { });

            m_blockDestoryCount = 0;
        }
    }

    /// <summary>
    /// Each call adds 1 to the skywatcher achievement, whatever block or amount is passed.
    /// </summary>
    public void CloudAchievement(Scr_Block block, int amount)
    {
        PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_SKYWATCHER", 1, (bool success) => { });
    }

    public void OreAchievement(Scr_OreInventory oreInventory)
    {
    }

    public void ThankyouAchievement()
    {
        // Reporting progress 100 completes the achievement in a single report.
        Social.ReportProgress("ACHIEVEMENT_ID_THANKS", 100.0f, (bool success) => { });
    }

    /// <summary>
    /// Counts one fist hit per call; from the 10000th call on, every call reports 100 percent
    /// progress, since the count is never reset here.
    /// </summary>
    public void IncrementBlockPunchedAchievement()
    {
        ++m_fistHitCount;

        if(m_fistHitCount >= 10000)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_PICK_DREAMS", 100.0f, (bool success) => { });
        }
    }
}
