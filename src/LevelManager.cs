/*
 * Turns experience changes into level-ups and keeps the level-up GUI in step. It sets itself as
 * the static Instance on Awake, subscribes to PlayerInfo.ExpChanged on Start and unsubscribes on
 * destroy.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
public class LevelManager : MonoBehaviour
{
    PlayerInfo playerInfo;

    [SerializeField]
    List<UserLevel> levels = new List<UserLevel>();

	public static LevelManager Instance
	{ 
		get;
		private set;
	}

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        playerInfo = DataModel.PlayerInfo;
        playerInfo.ExpChanged += OnPlayerExpChanged;
    }

    void OnDestroy()
    {
        if (playerInfo == null)
            return;
        playerInfo.ExpChanged -= OnPlayerExpChanged;
    }

    /// <summary>
    /// Indices are level numbers. Any out-of-range value, negative ones included, falls back to the
    /// last level.
    /// </summary>
    public UserLevel GetLevel(int level)
    {
        if (level >= 0 && level < levels.Count)
            return levels[level];

        return levels.Last();
    }

    void OnPlayerExpChanged(PlayerInfo playerInfo)
    {
        UserLevel currentLevel = GetLevel(playerInfo.Level);
        UserLevel nextLevel = GetLevel(playerInfo.Level + 1);
        UserLevel nextNextLevel = GetLevel(playerInfo.Level + 2);
        LevelUpGUI levelUpGui = LevelUpGUI.instance;
        // The level rises by at most one per change. If exp also passes the following threshold,
        // it is set silently to the midpoint: with thresholds 100 and 300 and exp 350, the player
        // levels up and exp becomes 200.
        if (playerInfo.Exp >= nextLevel.exp)
        {
            if (playerInfo.Exp >= nextNextLevel.exp)
                playerInfo.SetExpSilent(nextLevel.exp + (nextNextLevel.exp - nextLevel.exp) / 2);

            ChangeLevel(nextLevel.level);
            if (levelUpGui != null)
                levelUpGui.SetLevel(nextLevel.level, nextLevel.exp, playerInfo.Exp, nextNextLevel.exp, true, true);
        }
        else if (levelUpGui != null)
            levelUpGui.SetLevel(currentLevel.level, currentLevel.exp, playerInfo.Exp, nextLevel.exp, false);
    }

	void ChangeLevel(int level)
    {
        playerInfo.Level = level;
    }
}
