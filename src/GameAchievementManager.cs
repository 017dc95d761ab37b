/*
 * Supplies the four achievement objects assigned in the scene by adding them, in order, to the
 * list SetupAchievements is handed: click count, hits in a row, monsters killed, time played.
 */
using System.Collections.Generic;

/// <summary>
/// The game's achievements, each set up in the scene.
/// </summary>
public class GameAchievementManager : AchievementManager
{
    public ClickCountAchievement _clickCount;
    public EnemyHitInRowAchievement _enemyHitInRow;
    public MonstersKilledAchievement _monstersKilled;
    public TimePlayedAchievement _timePlayed;

    public override void SetupAchievements(List<Achievement> achievements)
    {
        achievements.Add(_clickCount);
        achievements.Add(_enemyHitInRow);
        achievements.Add(_monstersKilled);
        achievements.Add(_timePlayed);
    }
}
